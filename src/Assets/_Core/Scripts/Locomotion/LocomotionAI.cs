/*
 * Steers an AI character by reading a NavMeshAgent's desired velocity instead of letting the agent
 * move the transform. UpdateData takes the target kept in EnemySight and turns the agent's
 * desiredVelocity into the inherited moveDirection and speed. Each frame it writes the model's
 * real position back into the agent. Off-mesh links are crossed by hand along a timed arc, paused
 * while slash or jump blocking is set. Action methods only set actionData flags; EndSlashBlocking
 * and EndJumpBlocking clear the blocks and realign the agent with the model.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class LocomotionAI : LocomotionController {
    public float reversedTime;

    // Public establishable values:
    public float stoppingDistance = 0.8f;

    PlayerBaseBehaviour agent;
    EnemySight enemySight;
    OffMeshLinkData _currLink;
    NavMeshAgent navAgent;

    /// <summary>
    /// Time.time until which GoToTarget calls are ignored; set by StopAgent(duration).
    /// </summary>
    Single stopDurationTime;

    Vector3 desiredVelocity = Vector3.zero;
    Vector3 prevMoveDirection = Vector3.zero;
    Vector3 prevPos;

    Boolean isSlashBlocking = false;
    Boolean isJumpBlocking = false;
    /// <summary>
    /// Earliest Time.time for the next ForceResync.
    /// </summary>
    Single nextForcedResyncTime;
    Single minForcedResyncTime = 0.5f;

    Boolean isTraversing;
    Single tlerp;

    protected override void Awake() {
        base.Awake();
        this.enemySight = GetComponent<EnemySight>();
        this.navAgent = base.GetComponentInChildren<NavMeshAgent>();
        // The agent only plans and steers; the model moves on its own and reports back through
        // nextPosition.
        this.navAgent.updatePosition = false;
        this.navAgent.updateRotation = false;
        // Links are crossed by HandleOffMeshLinks, not by the agent.
        this.navAgent.autoTraverseOffMeshLink = false;
        this.navAgent.stoppingDistance = this.stoppingDistance;
        this.navAgent.autoBraking = false;   
    }

    protected void OnEnable() {
        // agent is assigned in Start, which Unity runs after the first OnEnable, so this block
        // only runs on later re-enables.
        if (this.agent != null) {
            this.ResyncNavMeshAgent();
            this.StopAgent();
            this.agent.Reset();
        }
    }

    protected void OnDisable() {
        // Link completion and path reset happen only while the agent is on the NavMesh; the agent
        // is disabled either way.
        if(this.navAgent.isOnNavMesh) {
            this.CompleteLinkTraversing();
            this.StopAgent();
        }
        this.navAgent.enabled = false;
    }

    protected override void Start() {
        base.Start();
        this.agent = GetComponent<PlayerBaseBehaviour>();
    }

    public void Attack(bool attacking) {
        this.actionData.attack = attacking;
        if (attacking == true) {
            // Blocks off-mesh link handling until EndSlashBlocking clears it.
            this.isSlashBlocking = true;
        }
    }

    internal override void EndJumpBlocking() {
        this.ResyncNavMeshAgent();
        this.isJumpBlocking = false;
    }

    internal override void EndSlashBlocking() {
        // A link reached while slashing is completed at once and the agent realigned with the
        // model.
        if(this.navAgent.isOnOffMeshLink){
            this.CompleteLinkTraversing();
            this.ResyncNavMeshAgent();
        }
        this.isSlashBlocking = false;
    }

    internal override void SlideAttackEnd() {
        this.ResyncNavMeshAgent();
    }

    internal void StopDodging() {
        this.actionData.dodgeBack = false;
        this.actionData.dodgeFront = false;
        this.actionData.dodgeLeft = false;
        this.actionData.dodgeRight = false;
    }

    internal void Dodge(DodgeType dodgeType) {

        switch (dodgeType) {
            case DodgeType.Back: {
                this.actionData.dodgeBack = true;
                break;
            }
            case DodgeType.Front: {
                this.actionData.dodgeFront = true;
                break;
            }
            case DodgeType.Left: {
                this.actionData.dodgeLeft = true;
                break;
            }
            case DodgeType.Right: {
                this.actionData.dodgeRight = true;
                break;
            }
        }
    }
    public void GoToTarget(Vector3 target) {
        // Example: StopAgent(2) at Time.time 10 makes target changes no-ops until 12.
        if (Time.time < stopDurationTime) {
            return;
        }

        this.enemySight.SetTarget(target);
    }

    public void GoToTarget(Transform target) {
        if (Time.time < stopDurationTime) {
            return;
        }

        this.enemySight.SetTarget(target);
    }

    public Boolean HasReachedTarget(Vector3 target) {
        var pos = this.playerController.model.position;
        return AIHelpers.HasReachedTarget(pos, target, this.stoppingDistance);
    }

    public Boolean HasReachedTargetWithoutHeight(Vector3 target) {
        var pos = this.playerController.model.position;

        // Vector3 is a value type, so zeroing y changes only the local copies and compares
        // horizontal positions.
        target.y = 0;
        pos.y = 0;

        return AIHelpers.HasReachedTarget(pos, target, this.stoppingDistance);
    }

    public void ReleaseJump() {
        this.actionData.jumpStart = false;
        this.actionData.jumpStepAutoTime = 0f;
    }

    public override void Restart() {
        base.Restart();
        if(this.agent != null) {
            this.agent.Reset();
        }
        CompleteLinkTraversing();
        ResyncNavMeshAgent();
        this.isJumpBlocking = false;
        this.isSlashBlocking = false;
        this.RestoreControls();
    }

    public void SlideAttack(bool slideAttacking) {
        this.actionData.slideAttack = slideAttacking;

        if (slideAttacking == true) {
            // SlideAttackEnd re-enables the agent through ResyncNavMeshAgent.
            this.navAgent.enabled = false;
        }

    }

    public void StartJump() {
        this.actionData.jumpStart = true;
        this.actionData.jumpStepAutoTime = 0.4f;
        this.isJumpBlocking = true;
    }

    public void StopAgent() {
        this.enemySight.ResetTarget();
        this.speed = 0f;
        this.moveDirection = Vector3.zero;
        // ResetPath needs an enabled agent placed on a NavMesh.
        if(this.navAgent.enabled && this.navAgent.isOnNavMesh){
            this.navAgent.ResetPath();
        }
    }

    public void StopAgent(Single duration) {
        this.stopDurationTime = Time.time + duration;
        this.StopAgent();
    }

    public void StopJump() {
        this.actionData.jumpStart = false;
        this.actionData.jumpStepAutoTime = 0f;
    }

    public void ThrowHead(bool throwingHead, bool autoPass = false) {
        this.actionData.headAutoPass = autoPass;
        this.actionData.throwHead = throwingHead;
    }

    public void ThrowPie(bool throwingPie) {
        this.actionData.useItem = throwingPie;
    }

    public void ThrowItemHoldTime(float throwHoldTime) {
        this.actionData.throwHoldTime = throwHoldTime;
    }

    public void Warp() {
        navAgent.Warp(modelTransform.position);
        navAgent.nextPosition = modelTransform.position;
    }

    internal override void ResyncNavMeshAgent() {
        navAgent.enabled = false;
        navAgent.nextPosition = this.modelTransform.position;
        navAgent.enabled = true;
    }

    protected override void UpdateData() {
        var needsSpeed = false;
        var pos = this.playerController.model.position;
        var destination = this.enemySight.GetTarget();

        // Cleared each frame, so no velocity is used unless this frame's checks produce one.
        desiredVelocity = Vector3.zero;

        if (this.playerHealth.IsAlive() && this.ArePlayersAllowedToMove() && this.enemySight.HasTarget()) {
            if(this.navAgent.isOnNavMesh) {
                this.navAgent.destination = destination;
            }
            HandleOffMeshLinks();
            if(!isTraversing) {
                // Squared distances avoid a square root: with stopping distance 0.8 the threshold
                // is 0.64, so a target 0.5 away (0.25) keeps the velocity at zero.
                if (!((destination - pos).sqrMagnitude < Mathf.Pow(navAgent.stoppingDistance, 2))) {
                    desiredVelocity = navAgent.desiredVelocity;                
                }
            }
            // Set even when traversing or inside the stopping distance, so the direction below
            // decays instead of snapping to zero.
            needsSpeed = true;
        }

        if (needsSpeed == true) {
            desiredVelocity.y = (0);
            // Moves 90% toward the new direction; with zero desired velocity a previous unit
            // direction shrinks to 0.1, then 0.01.
            moveDirection = Vector3.Lerp(prevMoveDirection, desiredVelocity.normalized, 0.9f);// movement direction needed for run/move animations
            // The blended direction's length, at most about 1, becomes the speed, capped by
            // speedCap.
            speed = Mathf.Clamp(moveDirection.magnitude, 0, this.speedCap.speedCap);

            if (this.reverseControls) {
                this.moveDirection *= -1;
            }

            this.prevMoveDirection = moveDirection;
            
            
        } else {
            // A dead, frozen or targetless character drops its target and stops.
            this.enemySight.ResetTarget();
            this.speed = 0f;
            this.moveDirection = Vector3.zero;
        }

        // Skipped while crossing a link, because the arc moves the model then.
        if(!isTraversing) {
            // do the sync
            navAgent.nextPosition = this.modelTransform.position;
            // if they still haven't moved
            if(prevPos == this.modelTransform.position){
                // then make sure they are on the same spot. It could be that they are walking against the wall
                var pos1 = navAgent.nextPosition;
                var pos2 = this.modelTransform.position;
                //ignore height
                pos1.y = 0;
                pos2.y = 0;
                // Heights are dropped, so only a horizontal gap between a motionless model and the
                // agent triggers a resync.
                if(pos1 != pos2){
                    ForceResync();
                }
            }   
            // store current position to use next frame as the older position                      
            prevPos = this.modelTransform.position;
        }
    }

    void ForceResync() {    
        // Rate limit: a resync at 3.0 s blocks further ones until 3.5 s.
        if(Time.time < this.nextForcedResyncTime) { return; }   
        navAgent.enabled = false;
        navAgent.nextPosition = this.modelTransform.position;
        navAgent.enabled = true;
        this.nextForcedResyncTime = Time.time + this.minForcedResyncTime;
    }

    void HandleOffMeshLinks() {  // Handle offmeshl links
        // While slashing or jumping, tlerp does not advance, so a crossing in progress waits.
        if (this.isSlashBlocking || this.isJumpBlocking) {
            return;
        }
        if (isTraversing) {
            // UpdateTraversing clamps tlerp to 1, so landing happens on the handled frame after it
            // reaches 1.
            if (1 <= tlerp) {
                StopTraversing();
            } else {
                UpdateTraversing();
            }
        } else if (navAgent.isOnOffMeshLink) {
            StartTraversing();
        }
    }

    internal override bool IsTraversing() {
        return this.isTraversing;
    }

    internal override void StartTraversing() {

        // When CanJump refuses, isTraversing stays false and the start is retried on later frames
        // while the agent remains on the link.
        if (this.CanJump() == false) {
            return;
        }
        this.physController.ChangeToAiJump();
        playerController.animState.AiJump();
        _currLink = navAgent.currentOffMeshLinkData;
        isTraversing = true;
        tlerp = 0;
    }

    internal override void UpdateTraversing() {
        // At 1.25 per second a crossing takes 0.8 s.
        this.tlerp += 1.25f * Time.deltaTime;

        tlerp = Mathf.Clamp01(tlerp);
        //Parabola
        Vector3 newPos = Vector3.Lerp(_currLink.startPos, _currLink.endPos, tlerp);
        // Adds an arc peaking 2 units above the straight line at tlerp 0.5 and back to 0 at both
        // ends.
        newPos.y += 2f * Mathf.Sin(Mathf.PI * tlerp);
        // Blending by tlerp itself eases the start; at tlerp 1 the model lands exactly on the arc
        // point.
        this.modelTransform.position = Vector3.Lerp(this.modelTransform.position, newPos, tlerp);
        // Gives UpdateData the link direction for the move animation while the agent's velocity is
        // skipped.
        desiredVelocity = _currLink.endPos - _currLink.startPos;
    }

    internal override void StopTraversing() {

        // With the agent disabled, isTraversing stays true and landing is retried on the next
        // handled frame.
        if(!navAgent.enabled){
            return;
        }

        // The model snaps onto the link end, and CompleteOffMeshLink then moves the agent there
        // too.
        this.modelTransform.position = _currLink.endPos;

        CompleteLinkTraversing();
        this.physController.ChangeToGround();
        playerController.animState.AiLand();
        playerController.PlayLandEffects();
    }

    void CompleteLinkTraversing() {
        // Does nothing when no link is being crossed, so Restart and OnDisable call it
        // unconditionally.
        if (isTraversing) {
            isTraversing = false;
            navAgent.CompleteOffMeshLink();
            navAgent.isStopped = false;
        }
    }
}
