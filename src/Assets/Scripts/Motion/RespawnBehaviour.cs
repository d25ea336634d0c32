/*
 * On entering the respawn state, resets the player's animator parameters and animator state, both
 * fetched once from the PlayerController on the animator's parent.
 */
using UnityEngine;

public class RespawnBehaviour : StateMachineBehaviour {

    private bool initialized;
    private PlayerAnimatorParameters animParams;
    private PlayerAnimatorState animState;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        // Runs on every entry, so each respawn starts from reset values.
        animParams.Reset();
        animState.Reset();
    }


    void Initialize (Animator animator) {
        initialized            = true;
        var playerController   = animator.transform.parent.GetComponent<PlayerController>();
        this.animParams        = playerController.animParams;
        this.animState         = playerController.animState;
    }
}
