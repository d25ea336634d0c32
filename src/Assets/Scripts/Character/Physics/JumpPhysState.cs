/*
 * Physics state for a jump. Start launches the rigidbody with an up velocity scaled by locomotion
 * speed and by the mass of a held head. Run then steers it in the air, adds jump-step lift for a
 * short window and applies a strong gravity force on every call. Jump attacks are accepted only
 * while the model is still rising; a request made below the attack height is queued on
 * physController and fired by Run once that height is reached. Init must run before Start, because
 * Start uses the components it caches.
 */
using UnityEngine;

[System.Serializable]
public class JumpPhysState : PhysicsState {

	private enum JumpStage {GoingUp, GoingDown};

	public float JUMP_AIR_SPEED = 8.5f;
	private float JUMP_START_MIN_VELOCITY = 11f;
	private float JUMP_START_MAX_VELOCITY = 13f;
	public float JUMP_GRAVITY_MULT = 179f;
	const float JUMP_ATTACK_PEAK = 1.5f;
	private float AIR_CONTROL = .05f;
	public float JUMP_STEP_FORCE = 5;
	public float JUMP_STEPPING_TIME = .4f;
	private float MAX_HEAD_MASS = 200f;

	private Rigidbody rigidbody;
	private Transform model;
	private PlayerAnimatorParameters animParams;
	private PlayerAnimatorState animState;
	private LocomotionController locomotion;
	private UseHead useHead;
	private PhysController physController;

	private JumpStage stage;
	private float lastY;
	private float yBeforeJump;
	private float jumpAttackStart;
	private float jumpStepptingEnd;

	// Debug
	private float debugStartTime;
	private Vector3 debugStartPos;
	public bool debug = false;

	internal void Init(PlayerController player) {
		this.rigidbody = player.rigidbody;
		this.animState = player.animState;
		this.model = player.model;
		this.animParams = player.animParams;
		this.useHead = player.useHead;
		this.locomotion = player.locomotionController;
		this.physController = player.physController;
	}

	internal override void Start() {
		base.Start ();

		// Clears requests left over from before the jump, so an attack queued earlier does not
		// fire during this jump.
		physController.jumpAttackScheduled = false;
		physController.jumpScheduled = false;

		PhysicJump ();

		yBeforeJump = model.position.y;
		this.lastY = yBeforeJump;
		// Example: taking off at y = 2 gives an attack height of 3.5.
		jumpAttackStart = yBeforeJump + JUMP_ATTACK_PEAK;
		stage = JumpStage.GoingUp;

		debugStartTime = Time.time;
		debugStartPos = model.position;

		// Jump-step lift is accepted only until this time, JUMP_STEPPING_TIME (0.4 s) after
		// take-off.
		jumpStepptingEnd = Time.time + JUMP_STEPPING_TIME;

		locomotion.OnPhysJumpStart();
	}

	internal override void End() {
		base.End ();

		physController.jumpAttackScheduled = false;

		if(debug) Debug.Log("Total duration: " + (Time.time - debugStartTime));
		Vector3 newPos = model.position;
		debugStartPos.y = 0; newPos.y = 0;
		if(debug) Debug.Log("Total length: " + (newPos - debugStartPos).magnitude);
	}

	internal override void Run () {
		// move
		if(locomotion.IsTraversing()) {
			locomotion.UpdateTraversing();
		} else {
			Vector3 dir = locomotion.GetDirection();
			Vector3 moveDir = dir.normalized;
			rigidbody.velocity = this.GetJumpStepVelocity(moveDir);

			// While auto time remains, it counts down each frame and gives lift. Otherwise lift
			// comes only while the jumpStep input is set.
			if(Time.time < jumpStepptingEnd) {
				if(locomotion.actionData.jumpStepAutoTime > 0f) {
					locomotion.actionData.jumpStepAutoTime -= Time.deltaTime;
					rigidbody.AddForce(new Vector3(0, JUMP_STEP_FORCE, 0));
				} else if(locomotion.actionData.jumpStep){
					rigidbody.AddForce(new Vector3(0, JUMP_STEP_FORCE, 0));
				}
			}

			rigidbody.AddForce(Physics.gravity * JUMP_GRAVITY_MULT);
		}

		if(stage == JumpStage.GoingUp) {
			if (physController.jumpAttackScheduled && IsAtJumpAttackHeight()) {
				animParams.JumpAttack();
			}

			Vector3 modelPos = model.position;
			// The first frame where the model is lower than on the previous frame marks the peak,
			// and the state stays GoingDown for the rest of the jump.
			if(modelPos.y < lastY) {
				if(debug) Debug.Log("Zenith y: " + (lastY - yBeforeJump));
				if(debug) Debug.Log("Raise duration: " + (Time.time - debugStartTime));
				this.stage = JumpStage.GoingDown;
			}
		}

		lastY = model.position.y;
	}

	void PhysicJump() {
		animState.rootMotion = false;
		Vector3 dir = locomotion.GetDirection();
		Vector3 moveDir = dir.normalized;
		rigidbody.velocity = this.GetJumpStartVelocity(moveDir);
		rigidbody.AddForce(Physics.gravity * JUMP_GRAVITY_MULT);
	}

	internal override bool CanJumpAttack() {
		return stage == JumpStage.GoingUp;
	}

	internal override void RequestJumpAttack() {
		if(stage == JumpStage.GoingUp) {
			if(IsAtJumpAttackHeight()) {
				animParams.JumpAttack();
			} else {
				physController.jumpAttackScheduled = true;
			}
		}
	}

	bool IsAtJumpAttackHeight() {
		return model.position.y >= jumpAttackStart;
	}

	internal bool IsGoingDown() {
		return stage == JumpStage.GoingDown;
	}

	internal float GetJumpDistance() {
		// This is the height above take-off, not horizontal distance, and it is negative below the
		// take-off height.
		return model.position.y - yBeforeJump;
	}

	internal Vector3 GetJumpStartVelocity(Vector3 moveDir) {
		float speed = locomotion.speed;
		// Speed 0 gives 11, 0.5 gives 12 and 1 gives 13. Speed is not clamped, so values outside
		// 0..1 go beyond that range.
		float upVelocity = JUMP_START_MIN_VELOCITY + (JUMP_START_MAX_VELOCITY - JUMP_START_MIN_VELOCITY) * speed;
		if(debug) Debug.Log("Will jump with up velocity of " + upVelocity + ". Speed was : " + speed);
		Vector3 result = new Vector3(moveDir.x * JUMP_AIR_SPEED, upVelocity, moveDir.z * JUMP_AIR_SPEED);
		// The head factor scales the vertical part as well, so carrying a head lowers both jump
		// height and distance.
		return result * GetHeadFactor();
	}

	internal Vector3 GetJumpStepVelocity(Vector3 moveDir) {
		float headFactor = GetHeadFactor();
		Vector3 goal = new Vector3(moveDir.x * JUMP_AIR_SPEED * headFactor, rigidbody.velocity.y, moveDir.z * JUMP_AIR_SPEED * headFactor);
		// Vertical velocity is kept, and only 5% of the horizontal gap is closed per call, so air
		// steering changes direction gradually.
		return Vector3.Lerp(rigidbody.velocity, goal, AIR_CONTROL);
	}

	public float GetHeadFactor() {
		if(!useHead.holding) {
			return 1f;
		}

		float massFactor = 1f - (useHead.head.mass / MAX_HEAD_MASS); //value between 1 (head 0 mass) and 0 (head 200 mass)
		// A mass of 100 gives massFactor 0.5 and a result of 0.825, and a mass of 200 gives 0.65.
		// A mass above 200 drives the result below 0.65.
		float result = 0.65f + 0.35f * massFactor;
		if(debug) Debug.Log("Will factor movment by: " + result);
		return result;
	}

}
