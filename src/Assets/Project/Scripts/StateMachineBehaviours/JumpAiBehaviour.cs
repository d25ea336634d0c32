/*
 * Plays the jump voice and jump sound at the model's position each time the animator enters this
 * state. The voice controller, model and audio manager are cached once, on first entry, from the
 * PlayerController on the animator's parent.
 */
using UnityEngine;

public class JumpAiBehaviour : StateMachineBehaviour {

    // PRIVATE VARIABLES

    private bool initialized;

    private Transform modelTransform;
    private VoiceController voiceController;

    private AudioManager audioManager;

    // LIFE CYCLE

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (!initialized) {
            Initialize(animator);
        }

        voiceController.PlayJumpVoice();
        audioManager.PlaySfx(Assets.fx.jump, modelTransform.position);
    }

    // CLASS METHODS

    private void Initialize(Animator animator)
    {
        initialized = true;

        PlayerController playerController = animator.transform.parent.GetComponent<PlayerController>();
        modelTransform = playerController.model;
        voiceController = playerController.voiceController;
        audioManager = GameManager.instance.audioManager;
    }
}
