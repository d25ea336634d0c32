/*
 * Static tree conditions for head agents, each taking the agent and the elapsed time. Most cast
 * the agent to HeadBaseBehaviour to query its head's owner or ground state, so passing another
 * agent type throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using Behaviours;
using UnityEngine;

public class HeadConditions
{
	internal static bool HasRandomObjective(BaseTreeAgent ia, float elapsed)
	{
		// A zero vector stands for no stored objective.
		return ia.memory.GetVector("RandomObjective") != Vector3.zero;
	}

	internal static bool IsBeingCarried(BaseTreeAgent ia, float elapsed)
	{
		return ((HeadBaseBehaviour)ia).headController.head.HasOwner();
	}

	internal static bool IsFlying(BaseTreeAgent ia, float elapsed)
	{
		return !((HeadBaseBehaviour)ia).headController.head.locomotionHead.IsOnGround();
	}

	internal static bool IsCarriedOrFlying(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour headBaseBehaviour = (HeadBaseBehaviour)ia;
		// A carried head returns true without the ground check.
		if (!headBaseBehaviour.headController.head.HasOwner())
		{
			return !headBaseBehaviour.headController.head.locomotionHead.IsOnGround();
		}
		return true;
	}

	internal static bool IsNotCarriedOrFlying(BaseTreeAgent ia, float elapsed)
	{
		return !IsCarriedOrFlying(ia, elapsed);
	}

	internal static bool IsJumping(BaseTreeAgent ia, float elapsed)
	{
		return ia.memory.GetBool("IsJumping");
	}

	internal static bool IsRandomObjectiveInvalid(BaseTreeAgent ia, float elapsed)
	{
		return IsCarriedOrFlying(ia, elapsed);
	}

	internal static bool Wander(BaseTreeAgent ia, float elapsed)
	{
		HeadBaseBehaviour headBaseBehaviour = (HeadBaseBehaviour)ia;
		// Adds elapsed to AccumWandererTime and is true once the value returned reaches 5; nothing
		// here resets it.
		return 5f <= headBaseBehaviour.memory.IncValue("AccumWandererTime", elapsed);
	}
}
