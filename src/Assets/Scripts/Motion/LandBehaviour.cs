/*
 * Plays the player's landing effects when the land state begins and switches the physics
 * controller to its ground state when it ends, so grounded physics takes over only after the
 * landing animation.
 */
using UnityEngine;

public class LandBehaviour : StateMachineBehaviour {
    private bool initialized;
    private PlayerController playerController;
    private PhysController physController;
    private LayerMask groundCheckLayers;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        playerController.PlayLandEffects();
    }

    public override void OnStateExit (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        physController.ChangeToGround();
    }

    /// <summary>
    /// Caches references on first entry from the animator's parent.
    /// </summary>
    void Initialize (Animator animator) {
        initialized            = true;
        playerController       = animator.transform.parent.GetComponent<PlayerController>();
        physController         = playerController.physController;
    }
}
