/*
 * Moves the head toward a target with its own NavMeshAgent, which here does move the transform;
 * only rotation is turned through AIHelpers. A zero target means none, and while the head has an
 * owner the agent gets no new destination. StartJump hands the head to rigidbody physics by
 * disabling the agent. EnableAgent or Restart then warps the agent back to the current position.
 * waitingToStart clears when the match controller's start timer fires.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class LocomotionHead : MonoBehaviour {
	public Single stoppingDistance = 2.0f;

	public GameObject model;
	Rigidbody modelRigidbody;

	Head head;
	NavMeshAgent navAgent;
	HeadController headController;
	HeadBaseBehaviour agent;

	Vector3 moveDirection;
	Vector3 target = Vector3.zero;
    
    internal Boolean waitingToStart = true;
	Boolean onGround = true;

    void Awake() {
        headController = GetComponent<HeadController>();

        navAgent = GetComponentInChildren<NavMeshAgent>();
		navAgent.updateRotation = false;
		navAgent.stoppingDistance = stoppingDistance;
		navAgent.acceleration = 20f;
		navAgent.speed = 20f;
	}

    void OnDestroy() {
        headController.matchController.OnStartTimerFinished -= StartTimerFinished;
    }

    void Start () {
        head = headController.head;
        modelRigidbody = headController.rigidbody;
        headController.matchController.OnStartTimerFinished += StartTimerFinished;
        agent = GetComponent<HeadBaseBehaviour>();
	}
	
	void Update () {
		if (HasTarget() == false) {
			return;
		}
			
		if(head.HasOwner()) {
            return;
        }
		
        if(navAgent.isOnNavMesh){
            navAgent.destination = target;
            AIHelpers.TurnToLookAtTarget(transform, navAgent.destination);
        }
    }
	
	public void DisableAgent() {
		this.navAgent.enabled = false;
	}
	
	public void EnableAgent() {
		StopHead();
		SyncPosition(transform);
		this.navAgent.enabled = true;
	}

	public Boolean HasReachedTarget(Vector3 target) {
		var pos = transform.position;

		return AIHelpers.HasReachedTarget(pos, target, this.stoppingDistance);
	}

	public Boolean IsOnGround() {
		return this.onGround;
	}

	public void IsOnGround(Boolean onGround) {
		this.onGround = onGround;
	}

	public void MoveToRandomPosition() {
		var randomPoint = Vector3.zero;

		// The target stays unchanged when no point is found.
		if (AIHelpers.RandomPoint(transform.position, 10.0f, out randomPoint) == true) {
			GoToTarget(randomPoint);
		}
	}

	public void GoToTarget(Vector3 target) {
		this.target = target;
	}
	
	public Boolean HasTarget() {
		// A target exactly at the world origin counts as no target.
		return Vector3.zero != target;
	}

	public void ResetTarget() {
		target = Vector3.zero;
	}
	
	public void StopHead() {
		ResetTarget();
    	modelRigidbody.velocity = Vector3.zero;
    	modelRigidbody.angularVelocity = Vector3.zero;

        if (this.navAgent.enabled) {
            this.navAgent.ResetPath();
        }
	}

	public void SyncPosition(Transform transform) {
		navAgent.Warp(transform.position);
		this.navAgent.nextPosition = transform.position;
	}
    
	public void StartJump() {
        Single forceImpulse = 400.0f;
        Single jumpHeight = 300.0f;

		// Disabled so the agent does not pull the head back while physics moves it.
		this.navAgent.enabled = false;
		
		this.modelRigidbody.isKinematic = false;
		this.modelRigidbody.useGravity = true;
		
		// Only forward's x and z are used: facing (0, 0, 1) gives an impulse of (0, 300, 400).
		var impulse = new Vector3(transform.forward.x * forceImpulse, jumpHeight, transform.forward.z * forceImpulse);
		
		// Velocities are zeroed first so the jump does not add to leftover motion.
		this.modelRigidbody.velocity = Vector3.zero;
		this.modelRigidbody.angularVelocity = Vector3.zero;
    	this.modelRigidbody.AddForce(impulse, ForceMode.Impulse);

        this.IsOnGround(false);
	}

	public void Restart() {
		agent.Reset();
		this.IsOnGround(true);
		this.StopHead();
		this.EnableAgent();
	}

	void StartTimerFinished() {
		waitingToStart = false;
	}
}
