using UnityEngine;

public class DieBehaviour : StateMachineBehaviour {

    /// <summary>
    /// The ragdoll takes over 65% of the way through the death clip.
    /// </summary>
    private const float RAGDOLL_NORM_TIME = 0.65f;

    // VARIABLES

    private bool ragdolled;

    private bool initialized;
    private PlayerController playerController;

    // LIFE CYCLE

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!initialized) {
            Initialize(animator);
        }

        // Reset on every entry so each death ragdolls exactly once.
        ragdolled = false;

        // I don't know exactly what's going on, but my death animation speed is reducing after a few times, it should be 1f always.
        animator.speed = 1f;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Fires on the first update at or past the threshold. A slow frame can pass a
        // normalizedTime higher than 0.65.
        if (!ragdolled && stateInfo.normalizedTime >= RAGDOLL_NORM_TIME) {
            ragdolled = true;
            playerController.DoRagdoll(RagdollPose.SwordDeath, stateInfo.normalizedTime);
        }
    }

    // CLASS METHODS

    private void Initialize(Animator animator) {
        initialized = true;

        playerController = animator.transform.parent.GetComponent<PlayerController>();
    }
}
