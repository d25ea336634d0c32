/*
 * Drives the player's rigidbody through a state machine stepped in FixedUpdate, which is skipped
 * during respawn and dodge. Each step casts a capsule down to set isNearGround, turns the body,
 * then either switches state or runs the current one, so a newly entered state first runs on the
 * following step. UpdateFSM only handles exits from jump, ground and fall. It never leaves land,
 * AI-jump or jump-attack; those need ChangeToGround or another outside call. Restart restores
 * ground settings, while the SetMode methods hand the body to plain gravity and disable this
 * component.
 */
using UnityEngine;

public class PhysController : PlayerMono
{
    /// <summary>
    /// Lerp rate per second; in FixedUpdate Time.deltaTime is the fixed step, so at 0.02 s each
    /// step closes 30% of the gap.
    /// </summary>
    internal const float ROTATION_SMOOTH = 15f;
    internal const float LIGHT_MASS = 2f;
    internal const float GROUND_CHECK_RADIUS = 0.04f;
    internal const float GROUND_CHECK_DIST = 0.6f;

    /// <summary>
    /// Written by every ground cast and read by GroundPhysState as hit.point.y; ground Run only
    /// happens on steps where the cast succeeded.
    /// </summary>
    internal RaycastHit hit;
    internal PhysicsState currState;
    internal bool jumpScheduled;
    internal bool jumpAttackScheduled;
    internal AIJumpPhysState aiJumpPhysState = new AIJumpPhysState();
    internal LandPhysState landPhysState = new LandPhysState();
    public JumpPhysState jumpPhysState = new JumpPhysState();
    internal GroundPhysState groundPhysState = new GroundPhysState();
    internal FallPhysState fallPhysState = new FallPhysState();
    internal JumpAttackPhysState jumpAttackPhysState = new JumpAttackPhysState();

    private PlayerAnimatorState animState;
    private LayerMask groundCheckLayers;
    private LocomotionController locomotion;
    new private CapsuleCollider collider;
    new private Rigidbody rigidbody;
    private Transform modelTransform;
    private Transform groundCheck1;
    private Transform groundCheck2;
    private SoftTargetController targetController;

    private PhysicMaterial zeroFriction;
    private PhysicMaterial maxFriction;

    private int playerLayer;
    private int corpseLayer;
    private float originalMass;

    internal bool isNearGround = true;

    protected override void Awake()
    {
        base.Awake();
        maxFriction = Assets.physMaterial.maxFriction;
        zeroFriction = Assets.physMaterial.zeroFriction;
        // Layer indices are cached once; SetMode_Dead and Restart move the collider between them.
        corpseLayer = LayerMask.NameToLayer("PlayerCorpse");
        playerLayer = LayerMask.NameToLayer("Player");
    }

    public void Start()
    {
        groundPhysState.Init(playerController);
        fallPhysState.Init(playerController);
        jumpPhysState.Init(playerController);
        landPhysState.Init(playerController);
        jumpAttackPhysState.Init(playerController);
        aiJumpPhysState.Init(playerController);
        currState = groundPhysState;
    }
    
    public void FixedUpdate()
    {
        if (animState.IsRespawn())
            return;

        if (animState.IsDodge())
            return;

        UpdateNearGround();
        UpdateBodyRotation();
        UpdateFSM();
        UpdatePhysicMaterial();
    }

    public void UpdateFSM()
    {
        PhysicsState nextState = null;

        if (currState == jumpPhysState)
        {
            // Landing needs both downward motion and a ground hit, so the ground contact at
            // take-off does not end the jump.
            if (jumpPhysState.IsGoingDown() && isNearGround)
            {
                nextState = landPhysState;
            }
        }
        else if (currState == groundPhysState)
        {
            // A scheduled jump wins over falling; otherwise losing the ground hit switches to
            // falling.
            if (jumpScheduled && CanJump())
            {
                nextState = jumpPhysState;
            }
            else if (!isNearGround)
            {
                nextState = fallPhysState;
            }
        }
        else if (currState == fallPhysState)
        {
            if (jumpScheduled && CanJump())
            {
                nextState = jumpPhysState;
            }
            else if (isNearGround)
            {
                // If the fall animation is playing or queued, the player goes through the land
                // state; a short drop goes straight to ground.
                if(animState.IsFall() || animState.IsNextFall())
                {
                    nextState = landPhysState;
                }
                else
                {
                    nextState = groundPhysState;
                }
            }
        }

        if (nextState != null)
        {
            ChangeTo(nextState);
        }
        else
        {
            currState.Run();
        }
    }

    private void ChangeTo(PhysicsState nextState)
    {
        // End runs before Start, so the old state can undo its settings before the new one applies
        // its own.
        currState.End();
        currState = nextState;
        currState.Start();
    }

    protected override void OnPlayerInitialized()
    {
        animState = playerController.animState;
        groundCheckLayers = playerController.groundCheckLayers;
        groundCheck1 = playerController.groundCheck1;
        groundCheck2 = playerController.groundCheck2;
        locomotion = playerController.locomotionController;
        rigidbody = playerController.rigidbody;
        collider = playerController.collider;
        modelTransform = playerController.model;
        targetController = playerController.softTargetController;
        originalMass = rigidbody.mass;
    }

    internal bool CanJump()
    {
        return currState.CanJump();
    }

    internal bool CanJumpAttack()
    {
        return currState.CanJumpAttack();
    }

    internal void RequestJumpAttack()
    {
        currState.RequestJumpAttack();
    }

    internal void ChangeToAiJump()
    {
        ChangeTo(aiJumpPhysState);
    }

    internal void ChangeToGround()
    {
        ChangeTo(groundPhysState);
    }

    internal void ChangeToJumpAttack()
    {
        ChangeTo(jumpAttackPhysState);
    }

    internal bool IsOnJumpState()
    {
        return currState == jumpPhysState;
    }

    internal void Restart()
    {
        enabled = true;
        isNearGround = true;
        jumpScheduled = false;
        jumpAttackScheduled = false;
        // Set directly without End or Start; the settings below match what GroundPhysState.Start
        // applies, gravity off and root motion on.
        currState = groundPhysState;

        rigidbody.mass = originalMass;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.useGravity = false;
        // Ends with only rotation frozen, undoing the FreezeAll or None left by jump attack or
        // explode.
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        collider.material = zeroFriction;
        collider.enabled = true;
        collider.gameObject.layer = playerLayer;

        animState.rootMotion = true;
    }

    internal void SetMode_Dead()
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        // The corpse falls under Unity gravity with high friction on its own layer; root motion is
        // cut so animation no longer moves it.
        rigidbody.useGravity = true;
        collider.gameObject.layer = corpseLayer;
        collider.material = maxFriction;
        playerController.animState.rootMotion = false;
        enabled = false;
    }

    internal void SetMode_Explode()
    {
        enabled = false;
        rigidbody.useGravity = true;
        // All constraints are lifted so the lighter body can tumble and spin.
        rigidbody.mass = LIGHT_MASS;
        rigidbody.constraints = RigidbodyConstraints.None;
    }

    internal void SetMode_Roll()
    {
        enabled = false;
        rigidbody.useGravity = true;
        rigidbody.AddForce(Vector3.down);
    }

    private void UpdateNearGround()
    {
        // Sweeps a 0.04-radius capsule between the two check points down by up to 0.6 units. A hit
        // on groundCheckLayers sets isNearGround and fills hit.
        isNearGround = Physics.CapsuleCast(
            groundCheck1.position,
            groundCheck2.position,
            PhysController.GROUND_CHECK_RADIUS,
            Vector3.down,
            out hit,
            PhysController.GROUND_CHECK_DIST,
            groundCheckLayers.value);
    }

    private void UpdateBodyRotation()
    {
        if (!animState.CanChangeOrientation())
        {
            return;
        }

        var direction = locomotion.moveDirection;
        Quaternion targetRotation;
        // During a slash with a target, the body snaps to face it without smoothing. With no
        // target it turns toward the stick as usual, and a zero direction keeps the current
        // facing.
        if (animState.IsSlashAttack() || animState.IsNextSlashAttack())
        {
            var target = targetController.GetSlashTarget();
            if (target)
            {
                targetRotation = GetTargettedRotation(direction, target);
                rigidbody.MoveRotation(targetRotation);
            }
            else if (direction != Vector3.zero)
            {
                targetRotation = GetRotation(direction);
                rigidbody.MoveRotation(targetRotation);
            }
        }
        else if (direction != Vector3.zero)
        {
            targetRotation = GetRotation(direction);
            rigidbody.MoveRotation(targetRotation);
        }
    }

    private void UpdatePhysicMaterial()
    {
    }

    private Quaternion GetRotation(Vector3 direction)
    {
        var targetRotation = Quaternion.LookRotation(direction, Vector3.up);
        // Returns a partial turn from the current rotation, so facing converges over several steps
        // rather than snapping.
        return Quaternion.Lerp
        (
            rigidbody.rotation,
            targetRotation,
            ROTATION_SMOOTH * Time.deltaTime
        );
    }

    private Quaternion GetTargettedRotation(Vector3 direction, PlayerController target)
    {
        // The incoming direction is replaced by the flattened line to the target; LookRotation
        // does not need it to be unit length after y is dropped.
        direction = (target.model.position - modelTransform.position).normalized;
        direction.y = 0f;
        return Quaternion.LookRotation(direction, Vector3.up);
    }
}
