/*
 * When the stumble state begins, switches the player's physics to the ground state and starts a
 * timed controller vibration with the throwHeadRelease pattern. References are resolved from the
 * animator's parent on first entry.
 */
using UnityEngine;

public class StumbleBehaviour : StateMachineBehaviour {
    private PhysController physController;
    private PlayerController playerController;
    private bool initialized;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        physController.ChangeToGround();
        playerController.SetTimedVibration(Assets.vibration.throwHeadRelease);
    }


    void Initialize (Animator animator) {
        initialized            = true;
        playerController       = animator.transform.parent.GetComponent<PlayerController>();
        physController         = playerController.physController;
    }
}
