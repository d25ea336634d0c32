/*
 * Sets up a patrolling player agent. Its tree's priority root tries these branches in the listed
 * order: dead, celebrating, a four-step jump sequence gated by IsJumping, decision reset, moving
 * to a random objective, scheduling the next waypoint, and idle. Before each tree run,
 * CleanLastState releases the attack, slide, jump, head-throw and pie inputs. ProcessWaitingTasks
 * clears all three jump flags in memory. Reset also stores -1 as the current waypoint.
 */
using UnityEngine;

public class IdlerPatrolBehaviour : PlayerBaseBehaviour
{
	protected override void Start() 
	{
		InitializeMemoryForLocomotionTasks ();
		base.Start ();
		tree.PreExecution += CleanLastState;
	}

	protected override void OnDestroy()
	{
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		// IDLER PATROL
		// Specific groups
		// dead
		tree.CreateRoot ("root", Behaviours.NodeType.Selector_Priority);
		// Death is the first child of the root, so it is checked before every other branch.
		tree.AddChild ("root", "dead", Behaviours.NodeType.Leaf, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);

		// celebrating
		tree.AddChild ("root", "celebrating", Behaviours.NodeType.Leaf, Conditions.IsCelebrating, LocomotionTasks.Idle);

		// special jump
		tree.AddChild ("root", "jump_process", Behaviours.NodeType.Selector_Sequence, Conditions.IsJumping);
		// The jump steps are added as start, jumping, handling and end, in that order.
		tree.AddChild ("jump_process", "start_jumping", Behaviours.NodeType.Leaf, null, LocomotionTasks.StartJump);
		tree.AddChild ("jump_process", "jumping", Behaviours.NodeType.Leaf, null, LocomotionTasks.Jumping);
		tree.AddChild ("jump_process", "handling", Behaviours.NodeType.Leaf, null, LocomotionTasks.HandlingJumpAction);
		tree.AddChild ("jump_process", "end_jumping", Behaviours.NodeType.Leaf, null, LocomotionTasks.EndJump);

		// not decided an action yet
		tree.AddChild ("root", "needs_reset", Behaviours.NodeType.Leaf, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);

		// has to go for a random objective
		tree.AddChild ("root", "has_rand_obj", Behaviours.NodeType.Leaf, Conditions.HasRandomObjective, LocomotionTasks.MoveToTarget);

		// select next waypoint
		tree.AddChild("root", "select_next_waypoint", Behaviours.NodeType.Leaf, null, LocomotionTasks.ScheduleNextWaypoint);

		// Not required
		tree.AddChild ("root", "idle", Behaviours.NodeType.Leaf, null, LocomotionTasks.Idle);
		// END IDLER PATROL
	}

	void CleanLastState()
	{
		// Every action input is switched off here; one stays active only if a node in this run
		// turns it on again.
		locomotion.Attack (false);
		locomotion.SlideAttack (false);
		locomotion.StopJump ();
		locomotion.ThrowHead (false, false);
		locomotion.ThrowPie (false);
	}

	protected override void ProcessWaitingTasks()
	{
		// Lowering IsJumping also stops the jump_process branch from being selected.
		memory.SetValue ("IsJumping", false);
		memory.SetValue ("IsJumpAttacking", false);
		memory.SetValue ("IsItemJumpAttacking", false);
	}

	public override void Reset()
	{
		base.Reset ();
		// This runs after base.Reset, so -1 replaces whatever waypoint value the base reset
		// leaves.
		memory.SetValue ("CurrentWaypoint", -1f);
	}
}
