/*
 * Entering the celebrate animation state freezes the player's rigidbody and hides the player's
 * effects and UI. References are looked up once, on the first entry, from the PlayerController on
 * the animator's parent.
 */
using UnityEngine;

public class CelebrateBehaviour : StateMachineBehaviour
{
    // PRIVATE VARIABLES

    private bool initialized;

    private Rigidbody modelRigidbody;

    private CharacterEffectsController characterEffects;
    private CharacterUIController characterUI;

    // LIFE CYCLE

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!initialized) {
            Initialize(animator);
        }

        // FreezeAll locks every position and rotation axis, so physics cannot move the player
        // while celebrating.
        modelRigidbody.constraints = RigidbodyConstraints.FreezeAll;

        characterEffects.HideVFX();
        characterUI.HideUI();
    }

    // CLASS METHODS

    private void Initialize(Animator animator) {
        initialized = true;

        PlayerController playerController = animator.transform.parent.GetComponent<PlayerController>();
        modelRigidbody = playerController.rigidbody;
        characterEffects = playerController.characterEffects;
        characterUI = playerController.characterUI;
    }
}
