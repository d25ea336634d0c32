/*
 * Drives dodge feedback from the animator: entering the state plays sound, voice and vibration,
 * grants invincibility and turns on dodge effects; exiting turns the effects off and plays a
 * landing sound and impact. Components are cached on first entry from the PlayerController on the
 * animator's parent.
 */
using UnityEngine;

public class DodgeBehaviour : StateMachineBehaviour {

    // PRIVATE VARIABLES

    private bool initialized;

    private AudioManager audioManager;
    private EffectManager effectManager;

    private CharacterEffectsController characterEffects;
    private PlayerController playerController;
    private VoiceController voiceController;

    private Transform modelTransform;

    // LIFE CYCLE

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!initialized) {
            Initialize(animator);
        }

        audioManager.PlaySfx(Assets.fx.dodge, modelTransform.position);
        voiceController.PlayDodge();
        playerController.SetTimedVibration(Assets.vibration.dodge);

        // Speed 10 with a single fade gives a short window; CharacterHealth returns to normal when
        // the fade finishes, not when this state exits.
        playerController.characterHealth.StartInvincibilityTime(10f, 1);

        characterEffects.EnableDodgeVFX();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        characterEffects.DisableDodgeVFX();

        audioManager.PlaySfx(Assets.fx.jumpLand, modelTransform.position);
        effectManager.SpawnDodgeLandingImpact(modelTransform.position);
    }

    // CLASS METHODS

    private void Initialize(Animator animator) {
        initialized = true;

        audioManager = GameManager.instance.audioManager;

        playerController = animator.transform.parent.GetComponent<PlayerController>();
        modelTransform = playerController.model;
        voiceController = playerController.voiceController;
        characterEffects = playerController.characterEffects;

        MatchController matchController = SceneController.instance.matchController;
        effectManager = matchController.effectManager;
    }
}
