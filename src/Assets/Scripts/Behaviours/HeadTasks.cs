/*
 * Static leaf tasks for a behaviour tree that drives a head agent. Each one casts the agent to
 * HeadBaseBehaviour and works through its memory board and locomotion. Returning Running keeps a
 * node active across ticks, while Succeed or Fail ends it. SelectPositionEvade stores a
 * "RandomObjective" that GoingToRandomObjective walks toward and then clears.
 * GoingToRandomObjective can also raise "IsJumping", which EndJump and Jumping lower again once
 * the head is back on the ground.
 */
using UnityEngine;
using Behaviours;
using Rewired;

public class HeadTasks {

	internal static NodeResult DoNothing(BaseTreeAgent ia, float elapsed)
	{
		// The direct cast throws InvalidCastException if the tree is run by an agent of any other
		// type.
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;

		b.memory.Reset("IsJumping");
		return NodeResult.Succeed;
	}

	internal static NodeResult EndJump(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;
		NodeResult res = NodeResult.Running;

		// The node stays Running for as long as the head is airborne.
		if (b.locomotion.IsOnGround ())
		{
			b.memory.SetValue ("IsJumping", false);
			res = NodeResult.Succeed;
		}
		return res;
	}

	internal static NodeResult GoingToRandomObjective(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;
		NodeResult res = NodeResult.Running;

		Vector3 pos = b.memory.GetVector ("RandomObjective");

		// The target is reissued on every tick, so the head keeps heading for the stored point.
		b.locomotion.GoToTarget (pos);

		if (b.locomotion.HasReachedTarget (pos))
		{
			b.memory.Reset ("RandomObjective");
			res = NodeResult.Succeed;
		}
		else if (b.locomotion.IsOnGround ())
		{
			// For a grounded head 8 units from an unreached target, this sets IsJumping and still
			// returns Running; at 12 units nothing is flagged.
			if ((Vector3.Distance (b.transform.position, pos)) < 10f)
			{
				b.memory.SetValue ("IsJumping", true);
			}
		}


		return res;
	}

	internal static NodeResult Idle(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;

		b.memory.Reset ("IsJumping");
		b.memory.Reset ("RandomObjective");
		b.locomotion.StopHead ();

		return NodeResult.Succeed;
	}

	internal static NodeResult Jumping(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;
		NodeResult res = NodeResult.Running;

		if (b.locomotion.IsOnGround ())
		{
			// The result of EndJump is discarded; landing lowers IsJumping and this node then
			// reports Fail.
			EndJump (b, elapsed);

			res = NodeResult.Fail;
		}
		return res;
	}

	internal static NodeResult RemoveRandomObjective(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;
		b.memory.Reset ("RandomObjective");
		return NodeResult.Succeed;
	}

	internal static NodeResult SelectPositionEvade(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;
		NodeResult res = NodeResult.Fail;
		Vector3 nextPos = Vector3.zero;

		// Samples within a 10-unit radius of the current position; on failure any earlier
		// RandomObjective is left untouched.
		if (AIHelpers.RandomPoint (b.transform.position, 10f, out nextPos))
		{
			b.memory.SetValue ("RandomObjective", nextPos);
			res = NodeResult.Succeed;
		} else
			Debug.Log ("No point was found for evade");
		
		return res;
	}

	internal static NodeResult StartJump(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;

		b.locomotion.StartJump ();
		return NodeResult.Succeed;
	}

	internal static NodeResult WanderToRandom(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour b = (HeadBaseBehaviour)ia;
		NodeResult res = NodeResult.Fail;
		MemoryBoard blackboard = b.memory;

		Vector3 nextPos;
		// Samples around the stored home location, not the current position.
		if (AIHelpers.RandomPoint (blackboard.GetVector ("HomeLocation"), 10f, out nextPos)) {
			b.locomotion.GoToTarget (nextPos);
			res = NodeResult.Succeed;
		}			
		// The wander timer restarts whether or not a point was found.
		blackboard.SetValue ("AccumWandererTime", 0f);
		return res;
	}

}
