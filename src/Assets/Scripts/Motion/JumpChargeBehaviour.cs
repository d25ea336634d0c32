/*
 * Sets the jump-charge state's animator speed by whether the player holds a head, and plays the
 * jump voice on entry.
 */
using UnityEngine;

public class JumpChargeBehaviour : StateMachineBehaviour {
    private bool initialized;
    private PlayerAnimatorParameters animParams;
    private VoiceController voiceController;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        // 0.75 slows the charge while holding a head; 2 doubles it otherwise.
        if (animParams.holdingHead) {
            animator.speed = 0.75f;
        } else {
            animator.speed = 2f;
        }

        voiceController.PlayJumpVoice();
    }

    public override void OnStateExit (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        // Restores normal speed on exit, since animator.speed applies to the whole animator and
        // would otherwise carry into later states.
        animator.speed = 1f;
    }


    void Initialize (Animator animator) {
        initialized            = true;
        var playerController   = animator.transform.parent.GetComponent<PlayerController>();
        this.voiceController   = playerController.voiceController;
        this.animParams        = playerController.animParams;
    }
}
