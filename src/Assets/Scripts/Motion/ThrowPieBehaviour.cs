/*
 * Uses the player's held item once per play of the throw state, at the first update where
 * normalized time reaches 0.05.
 */
using UnityEngine;

public class ThrowPieBehaviour : StateMachineBehaviour {

    private bool initialized;
    private bool hasUsed;

    const float THROW_TIME = 0.05f;

    private UseItem useItem;


    // ======================================================
    // STATE MACHINE BEHAVIOURS
    // ======================================================

    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        // Cleared on every entry so each throw gets its own single use.
        hasUsed = false;
    }

    public override void OnStateUpdate (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        // Uses >= unlike the other thresholds, so exactly 0.05 counts; if the state exits before
        // 0.05, Use is never called for that play.
        if (!hasUsed && stateInfo.normalizedTime >= THROW_TIME) {
            useItem.Use();
            hasUsed = true;
        }
    }


    // ------------------------------------------------------
    // INITIALIZATION
    // ------------------------------------------------------

    void Initialize (Animator animator) {
        initialized         = true;
        var playerController= animator.transform.parent.GetComponent<PlayerController>();
        this.useItem        = playerController.useItem;
    }

}
