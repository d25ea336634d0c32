/*
 * Decides, frame by frame, which single player action (stumble, grab head, dodge, jump, attacks,
 * throw, item use, celebrate) runs, and drives the animator's speed parameter. Update first
 * expires the timed control reversal and any delayed full-control switch, then stops if the player
 * is dead, the animator blocks actions or movement is NoControl. Otherwise it lets the derived
 * class refresh input through UpdateData and walks a fixed priority chain that stops at the first
 * action that fires. Request flags set by other components live only until LateUpdate clears them,
 * and the float.MaxValue timestamps mean no timer is pending.
 */
using UnityEngine;

public class LocomotionController : PlayerMono
{
    private const float SPEED_LOCOMOTION_DAMP_TIME = 0.1f;
    private const float SPEED_IDLE_DAMP_TIME = 0.05f;
    private const float SPEED_WITHHEAD_DAMP_TIME = 0.05f;
    private const float STUMBLE_COOLDOWN_TIME = 0.75f;

    internal Vector3 moveDirection = Vector3.zero;
    internal bool reverseControls = false;
    internal float speed = 0f;
    internal MoveConstraints constraints;
    internal Head head;
    internal Vector3 stumbleSource;
    internal bool faceStumbleOrigin;
    internal ActionData actionData = new ActionData();
    internal SpeedCapSetup speedCap = new SpeedCapSetup();
    internal bool grabHeadRequested;
    internal bool stumbleRequested;
    internal PlayerController stumbleRequester;

    /// <summary>
    /// Time at which Update switches constraints to FullControl; float.MaxValue means no delayed
    /// switch is pending.
    /// </summary>
    private float fullControlTime = float.MaxValue;
    /// <summary>
    /// Time at which a timed control reversal ends; float.MaxValue means the reversal has no timer.
    /// </summary>
    private float timeToRestoreControls = float.MaxValue;
    /// <summary>
    /// Starts at the lowest float so the first stumble is never blocked by the cooldown.
    /// </summary>
    private float stumbleCooldownEndTime = -float.MaxValue;

    protected MatchController matchController;
    protected MatchController_Points pointsController;
    protected CharacterHealth playerHealth;
    private PlayerManager playerManager;
    private StatsManager statsManager;
    protected Transform modelTransform;
    protected PhysController physController;

    private PlayerAnimatorState animState;
    private PlayerAnimatorParameters animParams;
    private UseHead useHead;
    private UseItem useItem;
    private UseDodge useDodge;

    internal virtual bool IsTraversing()
    {
        return false;
    }

    internal virtual void ResyncNavMeshAgent() { }

    internal virtual void EndJumpBlocking() { }
    internal virtual void EndSlashBlocking() { }
    internal virtual void SlideAttackEnd() { }

    internal virtual void StartTraversing() { }
    internal virtual void StopTraversing() { }
    internal virtual void UpdateTraversing() { }

    internal virtual void OnPhysJumpStart() { }

    internal virtual void OnGameUnpaused() { }

    /// <summary>
    /// Caches the player's components that the Can* checks and Process* steps below call every
    /// frame.
    /// </summary>
    protected override void OnPlayerInitialized()
    {
        animState = playerController.animState;
        animParams = playerController.animParams;
        modelTransform = playerController.model;
        physController = playerController.physController;
        playerHealth = playerController.characterHealth;
        useDodge = playerController.useDodge;
        useHead = playerController.useHead;
        useItem = playerController.useItem;
    }

    protected override void Awake()
    {
        base.Awake();
        statsManager = GameManager.instance.statsManager;
        matchController = SceneController.instance.matchController;
        // pointsController stays null outside points matches, which makes CanCelebrate always
        // false there.
        if (matchController is MatchController_Points)
        {
            pointsController = (MatchController_Points)matchController;
        }
        playerManager = matchController.playerManager;
    }

    protected virtual void Start()
    {
        // Clears any control reversal left over, then picks the starting constraints: FullControl
        // when there is no match controller or the match is CLS, PivotControl for every other
        // match type.
        RestoreControls();
        if(matchController == null || matchController.matchType == MatchType.CLS)
        {
            constraints = MoveConstraints.FullControl;
        }
        else
        {
            constraints = MoveConstraints.PivotControl;
        }

    }

    /// <summary>
    /// Clears the attack and slide-attack animator triggers, but only while a head is held.
    /// </summary>
    private void ResetTriggers()
    {
        if (useHead.holding)
        {
            animParams.ResetAttack();
            animParams.ResetSlideAttack();
        }
    }

    protected virtual void Update()
    {
        // Timers are handled before the early returns so reversal and delayed full control still
        // expire while the player is dead or locked in an animation.
        RestoreControlsIfApplies();
        UpdateMovementConstraints();
        if (!CanDoActions())
        {
            return;
        }
        if (constraints == MoveConstraints.NoControl)
        {
            return;
        }

        speedCap.Update(Time.deltaTime);
        UpdateData();

        // Checked again because UpdateData is virtual and runs between the two checks.
        if (constraints == MoveConstraints.NoControl)
        {
            return;
        }
        UpdateSpeed();
        // Stumble is tried first, so it takes priority over every other action in the same frame.
        if (stumbleRequested)
        {
            if (ProcessStumble())
            {
                return;
            }
        }
        if (ProcessGrabHead())
        {
            return;
        }
        if (ProcessDodge())
        {
            return;
        }
        if (ProcessJump())
        {
            return;
        }
        if (ProcessSlashAttack())
        {
            return;
        }
        if (ProcessSlideAttack())
        {
            return;
        }
        if (ProcessJumpAttack())
        {
            return;
        }
        if (ProcessThrowHead())
        {
            return;
        }
        if (ProcessUseItem())
        {
            return;
        }
        if (ProcessCelebrate())
        {
            return;
        }
    }

    /// <summary>
    /// Requests last a single frame: one set after this component's Update has run is dropped here
    /// without being processed.
    /// </summary>
    private void LateUpdate()
    {
        grabHeadRequested = false;
        stumbleRequested = false;
    }

    public bool CanCelebrate()
    {
        return pointsController != null &&
            pointsController.CanCelebrate(playerController) &&
            animState.CanCelebrate() &&
            playerManager.AreAllRivalsDead(playerController);
    }

    public bool CanDodge()
    {
        if (IsTraversing())
        {
            return false;
        }
        return useDodge.HasCooledDown() &&
            animState.CanDodge();
    }

    public bool CanJump()
    {
        return animState.CanJumpCharge() &&
            !IsTraversing() &&
            physController.CanJump();
    }

    public bool CanJumpAttack()
    {
        return animState.CanJumpAttack() &&
            physController.CanJumpAttack();
    }

    private bool CanGrabHead()
    {
        return animState.CanGrabHead() &&
            useHead.CanGrabHead();
    }

    public bool CanSlashAttack()
    {
        return animState.CanSlashAttack() &&
            !IsTraversing() &&
            useHead.HasCooledDownToAttack();
    }

    public bool CanSlideAttack()
    {
        return animState.CanSlideAttack() &&
            !IsTraversing() &&
            useHead.HasCooledDownToAttack();
    }

    public bool CanStumble()
    {
        // Example: a stumble at time 5.0 sets the end time to 5.75, so no new stumble is accepted
        // before then.
        return animState.CanStumble() && Time.time >= stumbleCooldownEndTime;
    }

    public bool CanThrowHead()
    {
        return animState.CanThrowHead() && useHead.CanThrow();
    }

    public bool CanUseItem()
    {
        return animState.CanUseItem() && useItem.CanUse();
    }

    /// <summary>
    /// Puts the controller back to a neutral state for a new round and cancels any pending Invoke
    /// calls; constraints, the delayed full-control time and the stumble cooldown are left as they
    /// are.
    /// </summary>
    public virtual void Restart()
    {
        enabled = true;
        CancelInvoke();
        speed = 0f;
        moveDirection = Vector3.zero;
        speedCap.RemoveCap();
        RestoreControls();
        grabHeadRequested = false;
        stumbleRequested = false;
        head = null;
    }

    internal void RestoreControls()
    {
        if (!reverseControls)
        {
            return;
        }
        reverseControls = false;
        timeToRestoreControls = float.MaxValue;
    }

    /// <summary>
    /// Only Human players are affected, and timeToRestoreControls is not changed, so after a plain
    /// RestoreControls the reversal lasts until RestoreControls is called again.
    /// </summary>
    internal void ReverseControls()
    {
        if (playerController.playerType != PlayerType.Human)
        {
            return;
        }
        reverseControls = true;
    }

    /// <summary>
    /// Ignored while already reversed, so a second call does not extend the time. Example: called
    /// at time 10 with 3 seconds, RestoreControlsIfApplies ends it on the first Update at or after
    /// time 13.
    /// </summary>
    internal void ReverseControls(float seconds)
    {
        if (reverseControls)
        {
            return;
        }
        reverseControls = true;
        timeToRestoreControls = Time.time + seconds;
    }

    /// <summary>
    /// With enabled false Unity stops calling Update and LateUpdate until Restart sets it back.
    /// </summary>
    internal void SetDisabledControl()
    {
        enabled = false;
        animParams.Reset();
    }

    internal void SetFullControl()
    {
        SetMoveConstraints(MoveConstraints.FullControl);
    }

    internal void SetNoControl()
    {
        SetMoveConstraints(MoveConstraints.NoControl);
    }

    internal void SetPivotOnlyControl()
    {
        SetMoveConstraints(MoveConstraints.PivotControl);
    }

    /// <summary>
    /// Setting constraints directly cancels any delayed switch scheduled by SetFullControl(float).
    /// </summary>
    internal void SetMoveConstraints(MoveConstraints constraints)
    {
        this.constraints = constraints;
        fullControlTime = float.MaxValue;
    }

    /// <summary>
    /// Only schedules the switch; the current constraints stay in force until
    /// UpdateMovementConstraints sees the time pass.
    /// </summary>
    internal void SetFullControl(float delay)
    {
        fullControlTime = Time.time + delay;
    }

    // ================================================================================
    // Action Request
    // ================================================================================

    public void RequestGrabHead(Head head)
    {
        this.head = head;
        grabHeadRequested = true;
    }

    /// <summary>
    /// Runs the stumble at once instead of waiting for Update, so it skips the dead, CanDoActions
    /// and NoControl gates but still respects CanStumble and its cooldown; the result is discarded.
    /// </summary>
    public void ForceStumble(Vector3 source, PlayerController stumbleRequester = null)
    {
        this.stumbleSource = source;
        this.stumbleRequester = stumbleRequester;
        faceStumbleOrigin = true;
        ProcessStumble();
    }

    public void RequestStumble(Vector3 source, PlayerController stumbleRequester = null)
    {
        this.stumbleSource = source;
        this.stumbleRequester = stumbleRequester;
        stumbleRequested = true;
        faceStumbleOrigin = true;
    }

    /// <summary>
    /// Keeps the previous stumbleSource and stumbleRequester, and ProcessStumble still passes that
    /// requester to statsManager.
    /// </summary>
    public void RequestStumble()
    {
        stumbleRequested = true;
        faceStumbleOrigin = false;
    }

    // ================================================================================
    // Shared Attributes and Events
    // ================================================================================

    protected bool ArePlayersAllowedToMove()
    {
        var result = true;

        // Movement is allowed with no match controller; only the Results stage forbids it.
        if (matchController != null)
        {
            if (matchController.matchStage == MatchStage.Results)
            {
                result = false;
            }
        }

        return result;
    }


    // ================================================================================
    // Process Actions and Events
    // ================================================================================

    private bool CanDoActions()
    {
        if(playerHealth.IsDead())
        {
            return false;
        }
        return animState.CanDoActions();
    }

    private bool ProcessCelebrate()
    {
        if (CanCelebrate())
        {
            animParams.celebrating = true;
            return true;
        }
        return false;
    }

    protected bool ProcessDodge()
    {
        if (!CanDodge())
        {
            return false;
        }

        // Only one dodge fires per frame; when several directions are set, back wins over front,
        // then left, then right.
        if (actionData.dodgeBack)
        {
            useDodge.Dodge();
            animParams.DodgeBack();
            return true;
        }

        if (actionData.dodgeFront)
        {
            useDodge.Dodge();
            animParams.DodgeFront();
            return true;
        }

        if (actionData.dodgeLeft)
        {
            useDodge.Dodge();
            animParams.DodgeLeft();
            return true;
        }

        if (actionData.dodgeRight)
        {
            useDodge.Dodge();
            animParams.DodgeRight();
            return true;
        }

        return false;
    }

    protected bool ProcessGrabHead()
    {
        // A request that cannot be served is dropped along with its head, while a successful grab
        // leaves the flag for LateUpdate to clear.
        if (grabHeadRequested)
        {
            if (CanGrabHead())
            {
                useHead.Grab();
                animParams.holdingHead = true;
                // The head chooses whether the speed cap follows a curve or a fixed value.
                if (head.useSpeedCapCurve)
                {
                    speedCap.ApplyCap(head.speedCapCurve);
                }
                else
                {
                    speedCap.ApplyCap(head.speedCap);
                }
                return true;
            }
            grabHeadRequested = false;
            head = null;
        }
        return false;
    }

    protected bool ProcessJump()
    {
        if (actionData.jumpStart && CanJump())
        {
            animParams.JumpCharge();
            return true;
        }
        return false;
    }

    protected bool ProcessJumpAttack()
    {
        // While a jump attack is scheduled this reports handled, which blocks throw, item use and
        // celebrate later in the chain.
        if (physController.jumpAttackScheduled)
        {
            return true;
        }

        if (actionData.attack && CanJumpAttack())
        {
            physController.RequestJumpAttack();
            return true;
        }
        return false;
    }

    protected bool ProcessSlashAttack()
    {
        if (actionData.attack && CanSlashAttack())
        {
            animParams.SlashAttack();
            statsManager.AddSwordAttack(playerController.playerName);
            return true;
        }
        return false;
    }

    protected bool ProcessSlideAttack()
    {
        if (actionData.slideAttack && CanSlideAttack())
        {
            animParams.SlideAttack();
            statsManager.AddDashAttack(playerController.playerName);
            return true;
        }
        return false;
    }

    internal void ForceLookAt(Vector3 targetPos)
    {
        // The target's height is replaced with the model's own, so LookAt only turns the model
        // about the vertical axis.
        Vector3 adjustedPosition = targetPos;
        adjustedPosition.y = modelTransform.position.y;
        modelTransform.LookAt(adjustedPosition);
    }

    protected bool ProcessStumble()
    {
        if (CanStumble())
        {
            // Stamps the cooldown before anything else so a second stumble in the same window
            // fails CanStumble.
            stumbleCooldownEndTime = Time.time + STUMBLE_COOLDOWN_TIME;
            statsManager.AddStumble(stumbleRequester, playerController);
            animParams.Stumble();
            // Cancels any slash in progress and ends slash blocking so the stumble is not mixed
            // with an attack.
            animState.CancelSlash();
            EndSlashBlocking();
            if (faceStumbleOrigin)
            {
                Vector3 adjustedPosition = stumbleSource;
                adjustedPosition.y = modelTransform.position.y;
                modelTransform.LookAt(adjustedPosition);
            }
            return true;
        }
        return false;
    }

    protected bool ProcessThrowHead()
    {
        // Short-circuits, so TryToThrow is only attempted once input and both checks allow it.
        return actionData.throwHeadDown && CanThrowHead() && useHead.TryToThrow();
    }

    protected bool ProcessUseItem()
    {
        return actionData.useItemDown && CanUseItem() && useItem.TryToUse();
    }


    /// <summary>
    /// Update calls this every frame it gets past the first checks, so a derived class must
    /// override it; the base version throws.
    /// </summary>
    protected virtual void UpdateData()
    {
        throw new System.NotImplementedException("UpdateSpeedDirection not implemented!");
    }

    /// <summary>
    /// Under NoControl a zero vector is returned, while moveDirection itself keeps its last value.
    /// </summary>
    internal Vector3 GetDirection()
    {
        if (constraints == MoveConstraints.NoControl)
        {
            return Vector3.zero;
        }
        return moveDirection;
    }

    private void UpdateMovementConstraints()
    {
        // Strictly greater: with a 2 second delay set at time 10, the switch happens on the first
        // Update after time 12.
        if (Time.time > fullControlTime)
        {
            fullControlTime = float.MaxValue;
            constraints = MoveConstraints.FullControl;
        }
    }

    private void RestoreControlsIfApplies()
    {
        if(reverseControls && timeToRestoreControls <= Time.time)
        {
            RestoreControls();
        }
    }

    private void UpdateSpeed()
    {
        // States that reset speed force the animator speed to zero, whatever the input speed is.
        if(animState.IsSpeedResetState())
        {
            animParams.speed(0f);
            return;
        }

        if (useHead.holding)
        {
            float currentSpeed = animParams.GetSpeed();
            // While a head is held, landing zeroes speed, a rise in speed is applied at once with
            // zero damping, and a fall uses the single-argument speed call.
            if (animState.IsLand())
            {
                animParams.speed(0f);
            }
            else if (currentSpeed < speed)
            {
                animParams.speed(speed, 0f);
            }
            else
            {
                animParams.speed(speed);
            }
        }
        else if (animState.IsIdle())
        {
            // Idle damps over 0.05 seconds, so starting to move from rest responds faster than the
            // 0.1 seconds used during locomotion.
            animParams.speed(speed, SPEED_IDLE_DAMP_TIME);
        }
        else
        {
            animParams.speed(speed, SPEED_LOCOMOTION_DAMP_TIME);
        }
    }
}
