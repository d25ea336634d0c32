/*
 * Physics state for landing. On entry it triggers the land animation, restores projector sizes and
 * stops the rigidbody. Each Run then eases the body toward the height of the ground hit stored by
 * physController. This state allows a jump.
 */
using UnityEngine;

public class LandPhysState : PhysicsState {

    private Rigidbody rigidbody;
	private PlayerAnimatorParameters animParams;
	private CharacterUIController characterUI;
	private PhysController physController;
	private Transform model;

	internal void Init(PlayerController player) {
		this.animParams = player.animParams;
		this.model = player.model;
		this.physController = player.physController;
		this.characterUI = player.characterUI;
		this.rigidbody = player.rigidbody;
	}
	
	internal override void Start() {
		base.Start ();
		animParams.Land();
		characterUI.RestoreProjectorsSize();
		this.rigidbody.velocity = Vector3.zero;
	}
	
	internal override void Run () {
		// Reads the y of physController's current ground hit, so that hit must stay current while
		// this state runs.
		PhysHelper.AttachToGround(physController.hit.point.y, model, rigidbody);
	}
	
	internal override void End() {
		base.End ();
		animParams.ResetLand();
	}

	internal override bool CanJump () {	return true; }
}
