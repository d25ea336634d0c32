/*
 * Switches the owning player between animated control and a physics ragdoll. Ragdoll and
 * TimedRagdoll turn off the animator, main collider, locomotion, physics controller and sword, and
 * make the ragdoll rigidbodies non-kinematic with their colliders on. Restart undoes all of this.
 * Timed entry and exit run through timeToRagdoll and timeToStopRagdoll, which Update compares
 * against Time.time; float.MaxValue marks either one as unset.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class RagdollController : PlayerMono
{
	public Rigidbody[] ragdollRigidbodies;

	private bool ragdolling;
	private List<Collider> ragdollColliders;
	private float timeToRagdoll;
	private float timeToStopRagdoll;
	private RigidbodyConstraints normalConstraints;
	private bool normalRootMotion;
	private bool hasNormalState;

	protected override void Awake()
	{
		base.Awake();

		ragdollColliders = new List<Collider>();

		for (int i = 0; i < ragdollRigidbodies.Length; i++)
		{
			Rigidbody rb = ragdollRigidbodies[i];
			ragdollColliders.Add(rb.GetComponent<Collider>());
		}

		DisableRagdoll();

		timeToRagdoll = float.MaxValue;
		timeToStopRagdoll = float.MaxValue;
	}

	public void SetNormalState()
	{
		playerController.animator.enabled = true;
		playerController.collider.enabled = true;
		playerController.locomotionController.enabled = true;
		playerController.physController.enabled = true;
		playerController.rigidbody.detectCollisions = true;
		playerController.sword.gameObject.SetActive(true);
		// Before the first SetRagdollState nothing has been saved, so constraints and root motion
		// are left as they are.
		if (hasNormalState)
		{
			playerController.rigidbody.constraints = normalConstraints;
			playerController.animator.applyRootMotion = normalRootMotion;
		}

		ragdolling = false;
	}

	public void SetRagdollState()
	{
		// Saved only on the first entry. A repeat call would otherwise overwrite the normal values
		// with the None constraints and false root motion set below.
		if (!ragdolling)
		{
			normalConstraints = playerController.rigidbody.constraints;
			normalRootMotion = playerController.animator.applyRootMotion;
			hasNormalState = true;
		}
		playerController.animator.applyRootMotion = false;
		playerController.animator.enabled = false;
		playerController.collider.enabled = false;
		playerController.locomotionController.enabled = false;
		playerController.physController.enabled = false;
		playerController.rigidbody.detectCollisions = false;
		playerController.rigidbody.constraints = RigidbodyConstraints.None;
		playerController.sword.gameObject.SetActive(false);

		ragdolling = true;
	}

    public void Ragdoll(float delay)
	{
		// Only schedules. Update keeps calling Ragdoll every frame after this time until Restart,
		// and the ragdolling guard turns those repeats into no-ops.
		timeToRagdoll = Time.time + delay;
	}

	public void Ragdoll()
	{
		if (ragdolling)
		{
			return;
		}
		SetRagdollState();
		EnableRagdoll();
	}

	public void TimedRagdoll(float ragdollTime)
	{
		if (ragdolling)
		{
			return;
		}
		SetRagdollState();
		EnableRagdoll();
		// If the player is already ragdolling, the method returns above, so a running timer is not
		// extended. Example: called at time 10 with 2, Restart runs on the first frame after time
		// 12.
		timeToStopRagdoll = Time.time + ragdollTime;
	}

	private void Update()
	{
		if (Time.time > timeToRagdoll)
		{
			Ragdoll();
		}
		if (Time.time > timeToStopRagdoll)
		{
			Restart();
		}
	}

    public void Restart()
	{
		SetNormalState();
		DisableRagdoll();
		timeToRagdoll = float.MaxValue;
		timeToStopRagdoll = float.MaxValue;
	}

	private void DisableRagdoll()
	{
		ToggleRagdoll(false);
	}

	private void EnableRagdoll()
	{
		ToggleRagdoll(true);
	}

	private void ToggleRagdoll(bool enable)
	{
		Rigidbody rb = null;
		Collider col = null;
		for (int i = 0; i < ragdollRigidbodies.Length; i++)
		{
			rb = ragdollRigidbodies[i];
			rb.isKinematic = !enable;

			col = ragdollColliders[i];
			if (col != null)
			{
				col.enabled = enable;
			}
		}
	}
}
