/*
 * Builds the decision tree for an AI player that wanders between random waypoints and has no
 * attack branches. After death, celebration, jump and reset handling, it moves to its random
 * objective or picks the next waypoint, and falls back to idle. It hooks CleanLastState to
 * PreExecution, so locomotion actions are cleared before each tree pass. Reset also overwrites the
 * stored waypoint.
 */
using Behaviours;

public class RandomPatrolBehaviour : PlayerBaseBehaviour
{

	protected override void Start()
	{
		InitializeMemoryForLocomotionTasks();
		base.Start();
		tree.PreExecution += CleanLastState;
	}
	protected override void OnDestroy()
	{
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		tree.CreateRoot("root", NodeType.Selector_Priority);

		//DEAD-----------------------------------------
		tree.AddChild("root", "dead", NodeType.Selector_Priority, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);

		//CELEBRATE------------------------------------
		tree.AddChild("root", "celebrating", NodeType.Selector_Priority, Conditions.IsCelebrating, LocomotionTasks.Idle);
		
		//JUMP SEQUENCE--------------------------------
		tree.AddChild("root", "jump_process", NodeType.Sequence, Conditions.IsJumping);
		tree.AddChild("jump_process", "start_jumping", NodeType.Selector_Priority, null, LocomotionTasks.StartJump);
		tree.AddChild("jump_process", "jumping", NodeType.Selector_Priority, null, LocomotionTasks.Jumping);
		tree.AddChild("jump_process", "handling", NodeType.Selector_Priority, null, LocomotionTasks.HandlingJumpAction);
		tree.AddChild("jump_process", "end_jumping", NodeType.Selector_Priority, null, LocomotionTasks.EndJump);

		tree.AddChild("root", "needs_reset", NodeType.Selector_Priority, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);

		//FOLLOW RANDOM OBJECITVE----------------------

		tree.AddChild("root", "has_rand_obj", NodeType.Selector_Priority, Conditions.HasRandomObjective, LocomotionTasks.MoveToTarget);
		// This has no condition, and it is the step after has_rand_obj that chooses the next
		// waypoint, listed ahead of idle.
		tree.AddChild("root", "select_next_waypoint", NodeType.Selector_Priority, null, LocomotionTasks.SelectNextRandomWaypoint);

		//IDLE-----------------------------------------
		tree.AddChild("root", "idle", NodeType.Selector_Priority, null, LocomotionTasks.Idle);


	}

	/// <summary>
	/// The clearing matches the chaser's handler but without StopDodging, and this tree has no
	/// dodge branch either.
	/// </summary>
	private void CleanLastState()
	{
		locomotion.Attack(false);
		locomotion.SlideAttack(false);
		locomotion.StopJump();
		locomotion.ThrowHead(false, false);
		locomotion.ThrowPie(false);
	}

	protected override void ProcessWaitingTasks()
	{
		//if a jump animation was interrupted, we ensure it doesn't set us as jumping
		memory.SetValue("IsJumping", false);
		memory.SetValue("IsJumpAttacking", false);
		memory.SetValue("IsItemJumpAttacking", false);
	}

	public override void Reset()
	{
		base.Reset();
		// This is set after base.Reset, so -1, stored as a float, is the CurrentWaypoint value
		// left in memory once the reset ends.
		memory.SetValue("CurrentWaypoint", -1f);
	}
}
