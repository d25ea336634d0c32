/*
 * Base class for the character's physics states. By default Run does nothing and neither jumps nor
 * jump attacks are allowed; each subclass overrides what it permits.
 */
using UnityEngine;

public class PhysicsState {
	internal virtual void Start() {
		ShowFSMState("Start");
	}

	internal virtual void End() {
		ShowFSMState("End");
	}

	internal virtual void Run() {}

	internal virtual bool CanJump() { return false; }

	internal virtual bool CanJumpAttack() {
		return false;
	}
	
	internal virtual bool CanJumpAttackNow() {
		return false;
	}

	internal virtual void RequestJumpAttack() {}

	void ShowFSMState(string methodName) {
	}
}
