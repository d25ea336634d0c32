/*
 * Drives a separate ragdoll body that takes over from a player. Either Setup overload plays the
 * chosen pose on the Animator, passes the cloth colour to Utils.UpdateClothColor, detaches the
 * listed items and schedules the switch two frames ahead. Update then runs DoRagdoll on that exact
 * frame, which makes the rigidbodies non-kinematic and gives them the stored velocity. Awake
 * builds ragdollColliders to match ragdollRigidbodies index for index, and ToggleRagdoll keeps the
 * two in step.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
	public Rigidbody[] ragdollRigidbodies;
	public Animator anim;
	public Transform model;
	public Transform hips;
	public List<GameObject> itemsToDetach;
	public Renderer renderer;

	private List<Collider> ragdollColliders;
	private Vector3 prevVelocity;
	private int ragdollFrame;

	private void Awake()
	{
		ragdollColliders = new List<Collider>();

		for (int i = 0; i < ragdollRigidbodies.Length; i++)
		{
			Rigidbody rb = ragdollRigidbodies[i];
			ragdollColliders.Add(rb.GetComponent<Collider>());
		}

		ToggleRagdoll(false);
	}

	private void OnDestroy()
	{
		DestroyChildren();
	}

	private void Update()
	{
		// The equality check fires only once. The two-frame gap set in Setup gives the Animator
		// time to show the played pose before it is switched off.
		if (ragdollFrame == Time.frameCount)
		{
			DoRagdoll();
		}
	}

	internal void Setup(RagdollPose pose, float poseNormTime, Color32 clothColor, int materialIndex)
	{
		if (pose == RagdollPose.Roll)
		{
			anim.Play("Roll", -1, poseNormTime);
		}
		else if (pose == RagdollPose.Die)
		{
			anim.Play("Die", -1, poseNormTime);
		}
		Utils.UpdateClothColor(renderer, materialIndex, clothColor);
        DetachChildren();

        ragdollFrame = Time.frameCount + 2;
    }

    internal void Setup(RagdollPose pose, float poseNormTime, Transform model, Transform hips, Vector3 velocity, Color32 clothColor, int materialIndex)
	{
        // Kept until DoRagdoll copies it onto every rigidbody; the shorter overload leaves the
        // previous value in place.
        prevVelocity = velocity;
		if (pose == RagdollPose.Roll)
		{
			anim.Play("Roll", -1, poseNormTime);
		}
		else if (pose == RagdollPose.Die)
		{
			anim.Play("Die", -1, poseNormTime);
		}
        // Copies the source body's world pose so the ragdoll starts where the source model and
        // hips were.
        this.model.SetPositionAndRotation(model.position, model.rotation);
        this.hips.SetPositionAndRotation(hips.position, hips.rotation);

        Utils.UpdateClothColor(renderer, materialIndex, clothColor);

        DetachChildren();

        ragdollFrame = Time.frameCount + 2;
    }

    private void DoRagdoll()
    {
        ToggleRagdoll(true);

        anim.applyRootMotion = false;
        anim.enabled = false;

        for (int i = 0; i < ragdollRigidbodies.Length; i++)
        {
            Rigidbody rb = ragdollRigidbodies[i];
            rb.velocity = prevVelocity;
        }
    }

    private void DestroyChildren()
    {
        for (int i=0; i<itemsToDetach.Count; i++)
		{
            // Detached items no longer go with this object, so they are destroyed with it here.
            DestroyImmediate(itemsToDetach[i]);
        }
    }

    private void DetachChildren()
	{
        for (int i=0; i<itemsToDetach.Count; i++)
		{
            itemsToDetach[i].transform.parent = null;
        }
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
