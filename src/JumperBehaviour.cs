/*
 * Drives a jumping character through a behaviour tree whose branches cover death, celebration, a
 * four-step jump sequence, resetting decisions, moving toward a random objective by jumping,
 * picking a random waypoint and idling. Before each tree execution, CleanLastState releases
 * attack, slide attack, jump and throw inputs, so an action persists only if a task sets it again.
 * OnDestroy removes that hook.
 */
using UnityEngine;
using Rewired;

public class JumperBehaviour : PlayerBaseBehaviour {

	protected override void Start() {

		InitializeMemoryForLocomotionTasks();
		
		base.Start();

		tree.PreExecution += CleanLastState;
	}
	
	protected override void OnDestroy() {

		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour() {

		tree.CreateRoot("root");

		tree.AddChild("root", "dead", Behaviours.NodeType.Action, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);
		tree.AddChild("root", "celebrating", Behaviours.NodeType.Action, Conditions.IsCelebrating, LocomotionTasks.Idle);
		// Only this branch is a sequence; its four steps carry no conditions of their own and rely
		// on the IsJumping guard.
		tree.AddChild("root", "jump_process", Behaviours.NodeType.Sequence, Conditions.IsJumping);
		tree.AddChild("jump_process", "start_jumping", Behaviours.NodeType.Action, null, LocomotionTasks.StartJump);
		tree.AddChild("jump_process", "jumping", Behaviours.NodeType.Action, null, LocomotionTasks.Jumping);
		tree.AddChild("jump_process", "handling", Behaviours.NodeType.Action, null, LocomotionTasks.HandlingJumpAction);
		tree.AddChild("jump_process", "end_jumping", Behaviours.NodeType.Action, null, LocomotionTasks.EndJump);
		tree.AddChild("root", "needs_reset", Behaviours.NodeType.Action, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);
		tree.AddChild("root", "has_rand_obj", Behaviours.NodeType.Action, Conditions.HasRandomObjective, LocomotionTasks.MoveToTargetUsingJump);
		tree.AddChild("root", "select_next_waypoint", Behaviours.NodeType.Action, null, LocomotionTasks.SelectNextRandomWaypoint);
		tree.AddChild("root", "idle", Behaviours.NodeType.Action, null, LocomotionTasks.Idle);
	}

	void CleanLastState() {
		
		locomotion.Attack(false);
		locomotion.SlideAttack(false);
		locomotion.StopJump();
		locomotion.ThrowHead(false, false);
		locomotion.ThrowPie(false);
	}

	protected override void ProcessWaitingTasks() {

        // Clears all three jump flags in memory while tasks are waiting.
        memory.SetValue("IsJumping", false);
		memory.SetValue("IsJumpAttacking", false);
		memory.SetValue("IsItemJumpAttacking", false);
	}
	
	public override void Reset() {
	
		base.Reset();

		// Written as a float after the base reset.
		memory.SetValue("CurrentWaypoint", (float)-1);
	}
}
