/*
 * Drives a sword slash from the animation's normalized time: the weapon trail shows between 0.3
 * and 0.8, and the melee controller's slash damage flag is on between 0.375 and 0.75. Voice and
 * sound play on entry. On exit, any trail or damage still active is switched off and slash
 * blocking ends on the locomotion controller.
 */
using UnityEngine;


public class SlashAttackBehaviour : StateMachineBehaviour {

    const float TRAIL_START_NORMTIME = 0.3f;
    const float TRAIL_END_NORMTIME   = 0.8f;

    const float DAMAGE_START_NORMTIME = 0.375f;
    const float DAMAGE_END_NORMTIME   = 0.75f;

    private bool initialized;
    private bool showingTrails;
    private bool damaging;

    private AudioManager audioManager;
    private LocomotionController locomotion;
    private MeleeController meleeController;
    private Transform modelTransform;
    private PlayerController playerController;
    private VoiceController voiceController;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        voiceController.PlaySlashAttack();
        audioManager.PlaySfx(
            Assets.fx.slashAttack, modelTransform.position
        );
    }

    public override void OnStateUpdate (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        var normVal = stateInfo.normalizedTime;

        // update trails
        if (normVal > TRAIL_START_NORMTIME && normVal < TRAIL_END_NORMTIME && !showingTrails) {
            ShowSwordTrail();
        }
        if (normVal > TRAIL_END_NORMTIME && showingTrails) {
            HideSwordTrail();
        }

        // update damage
        if (normVal > DAMAGE_START_NORMTIME && normVal < DAMAGE_END_NORMTIME && !damaging) {
            StartDamage();
        }
        if (normVal > DAMAGE_END_NORMTIME && damaging) {
            EndDamage();
        }
    }

    public override void OnStateExit (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        // Covers leaving the state before the end thresholds are passed, so neither the trail nor
        // the damage flag stays on into the next state.
        if (showingTrails) {
            HideSwordTrail();
        }

        if (damaging) {
            EndDamage();
        }

        locomotion.EndSlashBlocking();
    }



    void Initialize (Animator animator) {
        initialized            = true;
        audioManager           = GameManager.instance.audioManager;

        playerController       = animator.transform.parent.GetComponent<PlayerController>();
        locomotion             = playerController.locomotionController;
        meleeController        = playerController.meleeController;
        modelTransform         = playerController.model;
        voiceController        = playerController.voiceController;
    }



    void HideSwordTrail () {
        playerController.DestroyWeaponTrail();
        showingTrails = false;
    }

    void ShowSwordTrail () {
        playerController.ShowWeaponTrail();
        showingTrails = true;
    }


    void StartDamage () {
        damaging = true; 
        meleeController.isSlashAttackDamage = true;
    }

    void EndDamage () {
        damaging = false;
        meleeController.isSlashAttackDamage = false;
    }

}
