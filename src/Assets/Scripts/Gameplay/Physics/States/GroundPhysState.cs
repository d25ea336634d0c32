/*
 * Keeps the grounded body under root motion with gravity off, and each step uses
 * PhysHelper.AttachToGround to snap it to the ground height from PhysController's capsule cast.
 * Jumping is always allowed.
 */
using UnityEngine;

public class GroundPhysState : PhysicsState
{
    private Rigidbody rigidbody;
    private Transform model;
    private PlayerAnimatorState animState;
    private PhysController physController;

    private float allowedJumpTime;

    public GroundPhysState() { }

    internal void Init(PlayerController player)
    {
        rigidbody = player.rigidbody;
        animState = player.animState;
        model = player.model;
        physController = player.physController;
    }

    internal override void Start()
    {
        base.Start();
        SetGroundPhysics();
    }

    internal override void Run()
    {
        // Only run on steps where the cast hit, so hit.point is current.
        PhysHelper.AttachToGround(physController.hit.point.y, model, rigidbody);
    }

    private void SetGroundPhysics()
    {
        animState.rootMotion = true;
        rigidbody.useGravity = false;
    }

    internal override bool CanJump()
    {
        return true;
    }
}
