/*
 * Sets up a player agent that passes a held head on to teammates. Start fills the memory board
 * before calling base.Start, then hooks CleanLastState to the tree's PreExecution event. That hook
 * clears the head-throw input before each run. The tree's priority root checks death first, then
 * celebrating. Next comes a head-holding sequence that turns to a teammate, waits and throws. Idle
 * is the final fallback.
 */
using UnityEngine;

public class HeadThrowerBehaviour : PlayerBaseBehaviour
{
	protected override void Start() 
	{
		InitializeMemoryForHeads ();
		InitializeMemoryForLocomotionTasks ();

		// This is written before base.Start, so it is already present when the base setup runs.
		memory.SetValue ("ThrowingHeadAngle", 20f);
		base.Start ();
		tree.PreExecution += CleanLastState;
		locomotion.SetPivotOnlyControl ();
	}

	protected override void OnDestroy()
	{
		// Detaches the handler added in Start so the tree no longer calls into a destroyed object.
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		// TEAM HEAD THROWER
		// Specific groups
		// dead
		tree.CreateRoot ("root", Behaviours.NodeType.Selector_Priority);
		tree.AddChild ("root", "dead", Behaviours.NodeType.Leaf, Conditions.IsDead, TeamHeadTasks.ResetActionsOnDeath);

		// celebrating
		tree.AddChild ("root", "celebrating", Behaviours.NodeType.Leaf, Conditions.IsCelebrating, LocomotionTasks.Idle);

		// has head?
		tree.AddChild ("root", "has_head", Behaviours.NodeType.Selector_Sequence, Conditions.HasHead);
		// Children of has_head are added in the order look, wait, then throw.
		tree.AddChild ("has_head", "look_teammate", Behaviours.NodeType.Leaf, null, LocomotionTasks.LookToTeammate);
		tree.AddChild ("has_head", "wait_for_teammate", Behaviours.NodeType.Leaf, null, LocomotionTasks.WaitForTeammate);
		tree.AddChild ("has_head", "throw_to_teammate", Behaviours.NodeType.Leaf, null, TeamHeadTasks.ThrowHeadToAnyone);

		// Not required
		tree.AddChild ("root", "idle", Behaviours.NodeType.Leaf, null, LocomotionTasks.Idle);
		// END TEAM HEAD THROWER
	}

	void CleanLastState()
	{
		locomotion.ThrowHead (false, false);
	}
}
