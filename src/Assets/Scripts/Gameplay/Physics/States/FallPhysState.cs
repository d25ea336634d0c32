/*
 * Handles an unsupported drop. On entry it turns on gravity, drops root motion and sets velocity
 * to the stick direction times 5 across and -6 down; each step then steers through
 * PhysHelper.SimAirMove. The fall animation fires once, 0.2 s after entry and only if the animator
 * allows it, and jumping stays allowed for 0.5 s after entry.
 */
using UnityEngine;

public class FallPhysState : PhysicsState
{
    private const float FALL_AIR_SPEED = 5f;
    private const float FALL_GRAVITY_MULT = 27f;
    private const float FALL_VELOCITY = -6f;
    private const float HIGH_FALL_TIME = 0.2f;

    private const float JUMP_ALLOWED_AIR_TIME = 0.5f;

    private Rigidbody rigidbody;
    private PlayerAnimatorParameters animParams;
    private PlayerAnimatorState animState;
    private LocomotionController locomotion;

    private float allowedJumpTime;
    private Vector3 extraFallGravity;
    private float timeToHighFall;
    internal bool fallingHigh;

    public FallPhysState() { }

    internal void Init(PlayerController player)
    {
        rigidbody = player.rigidbody;
        animState = player.animState;
        animParams = player.animParams;
        locomotion = player.locomotionController;
        // About (0, -264.9, 0) with Unity's default gravity of -9.81.
        extraFallGravity = Physics.gravity * FALL_GRAVITY_MULT;
    }

    internal override void Start()
    {
        base.Start();
        timeToHighFall = Time.time + HIGH_FALL_TIME;
        allowedJumpTime = Time.time + JUMP_ALLOWED_AIR_TIME;
        fallingHigh = false;
        StartPhysicFall();
    }

    internal override void End()
    {
        base.End();
        animParams.ResetFall();
    }

    internal override void Run()
    {
        var direction = locomotion.GetDirection();
        PhysHelper.SimAirMove(FALL_AIR_SPEED, extraFallGravity, direction, rigidbody);

        if (animState.CanHighFall() &&
            Time.time >= timeToHighFall &&
            !fallingHigh)
        {
            // fallingHigh stops the trigger repeating; PhysController checks the animator's fall
            // state to choose land over ground.
            fallingHigh = true;
            animParams.Fall();
        }
    }

    private void StartPhysicFall()
    {
        rigidbody.useGravity = true;
        animState.rootMotion = false;

        var speed = locomotion.GetDirection();
        rigidbody.velocity = new Vector3(speed.x * FALL_AIR_SPEED, FALL_VELOCITY, speed.z * FALL_AIR_SPEED);
        // Applied once here; each Run also passes it to SimAirMove.
        rigidbody.AddForce(extraFallGravity);
    }

    internal override bool CanJump()
    {
        return Time.time <= allowedJumpTime;
    }
}
