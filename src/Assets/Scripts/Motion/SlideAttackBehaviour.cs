/*
 * Runs a slide attack: damage, slide visual effects, sound and voice all start on state entry.
 * Damage and effects stop once normalized time passes 0.6 or the state exits, and exit also tells
 * the locomotion controller the slide attack ended.
 */
using UnityEngine;


public class SlideAttackBehaviour : StateMachineBehaviour {

    const float DAMAGE_END_NORMTIME = 0.6f;

    private bool initialized;
    private bool damaging;

    private AudioManager audioManager;
    private CharacterEffectsController characterEffects;
    private LocomotionController locomotion;
    private MeleeController meleeController;
    private Transform modelTransform;
    private VoiceController voiceController;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        StartDamage();
    }

    public override void OnStateUpdate (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        // The damaging flag makes this fire at most once per play; the exit call still runs
        // afterwards.
        if (damaging && stateInfo.normalizedTime > DAMAGE_END_NORMTIME) {
            EndDamage();
        }
    }

    public override void OnStateExit (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        // Called unconditionally, so effects and flag are cleared again even if the 0.6 threshold
        // already ended them.
        EndDamage();

        locomotion.SlideAttackEnd();

    }


    void StartDamage () {
        damaging = true;
        characterEffects.EnableSlideVFX();
        meleeController.isSlideAttackDamage = true;
        audioManager.PlaySfx(Assets.fx.slideAttack, modelTransform.position);
        voiceController.PlaySlideAttack();
    }

    void EndDamage () {
        damaging = false;
        characterEffects.DisableSlideVFX();
        meleeController.isSlideAttackDamage = false;
    }


    /// <summary>
    /// Lazy setup on first entry; needs PlayerController on the animator's parent.
    /// </summary>
    void Initialize (Animator animator) {
        initialized            = true;
        audioManager           = GameManager.instance.audioManager;        

        var playerController   = animator.transform.parent.GetComponent<PlayerController>();
        modelTransform         = playerController.model;
        locomotion             = playerController.locomotionController;
        voiceController        = playerController.voiceController;
        meleeController        = playerController.meleeController;
        characterEffects       = playerController.characterEffects;
    }
}
