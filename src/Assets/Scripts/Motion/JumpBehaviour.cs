/*
 * When the animator enters the jump state, flags the player's physics controller to perform a
 * scheduled jump and plays the jump sound at the model's position.
 */
using UnityEngine;

public class JumpBehaviour : StateMachineBehaviour {
    private bool initialized;
    private AudioManager audioManager;
    private PhysController physController;
    private Transform modelTransform;


    public override void OnStateEnter (
        Animator animator, AnimatorStateInfo stateInfo, int layerIndex
    ) {
        if (!initialized) {
            Initialize(animator);
        }

        physController.jumpScheduled = true;

        audioManager.PlaySfx(Assets.fx.jump, modelTransform.position);
    }


    /// <summary>
    /// Runs once, on first entry; the animator must sit on a direct child of the object holding
    /// PlayerController.
    /// </summary>
    void Initialize (Animator animator) {
        initialized   = true;
        audioManager  = GameManager.instance.audioManager;        

        var playerController   = animator.transform.parent.GetComponent<PlayerController>();
        this.modelTransform    = playerController.model;
        this.physController    = playerController.physController;
    }
}
