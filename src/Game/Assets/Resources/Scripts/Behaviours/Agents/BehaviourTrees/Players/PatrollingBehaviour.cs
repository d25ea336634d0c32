/*
 * Patrols as an AI player using a priority selector that tries dead, celebrating, the jump
 * sequence, a decision reset, moving to a random objective, choosing the next waypoint and finally
 * idle. Start writes the locomotion defaults before base.Start so the first refresh includes
 * locomotion decisions. It then hooks CleanLastState to the tree's PreExecution event, which drops
 * the attack, slide, jump and throw inputs before the tree runs.
 */
using UnityEngine;
using Behaviours;

public class PatrollingBehaviour : PlayerBaseBehaviour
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
		//Root
		tree.CreateRoot("root", NodeType.Selector_Priority);
		
		//Dead
		tree.AddChild("root", "dead", NodeType.Task_Main, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);
		
		//Celebrating
		tree.AddChild("root", "celebrating", NodeType.Task_Main, Conditions.IsCelebrating, LocomotionTasks.Idle);
		
		//Jump process
		tree.AddChild("root", "jump_process", NodeType.Sequence, Conditions.IsJumping);
		// These children have no condition, so once IsJumping holds they run in order as a
		// sequence.
		tree.AddChild("jump_process", "start_jumping", NodeType.Task_Main, null, LocomotionTasks.StartJump);
		tree.AddChild("jump_process", "jumping", NodeType.Task_Main, null, LocomotionTasks.Jumping);
		tree.AddChild("jump_process", "handling", NodeType.Task_Main, null, LocomotionTasks.HandlingJumpAction);
		tree.AddChild("jump_process", "end_jumping", NodeType.Task_Main, null, LocomotionTasks.EndJump);

		//Needs reset
		tree.AddChild("root", "needs_reset", NodeType.Task_Main, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);

		//Walk to random objective
		tree.AddChild("root", "has_rand_obj", NodeType.Task_Main, Conditions.HasRandomObjective, LocomotionTasks.MoveToTarget);

		//Select next waypoint
		tree.AddChild("root", "select_next_waypoint", NodeType.Task_Main, null, LocomotionTasks.SelectNextWaypoint);

		//Idle
		tree.AddChild("root", "idle", NodeType.Task_Main, null, LocomotionTasks.Idle);
	}

	private void CleanLastState()
	{
		locomotion.Attack(false);
		locomotion.SlideAttack(false);
		locomotion.StopJump();
		locomotion.ThrowHead(false);
		locomotion.ThrowPie(false);
	}

	protected override void ProcessWaitingTasks()
	{
		// Clears every jump flag, including the one stored under a string key rather than a Keys
		// member.
		memory.SetValue(Keys.IsJumping, false);
		memory.SetValue(Keys.IsJumpAttacking, false);
		memory.SetValue("IsItemJumpAttacking", false);
	}

	public override void Reset()
	{
		base.Reset();
		// Puts CurrentWaypoint back to the -1 value set at initialization.
		memory.SetValue(Keys.CurrentWaypoint, -1.0f);
	}
}
