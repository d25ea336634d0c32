/*
 * Drives an AI player with a behaviour tree built in InitializeBehaviour: under a root selector it
 * checks, in the order the children are added, death, celebration, a blocking action and a pending
 * reset. Only then does it turn to who holds the head: grab it if nobody does and this player is
 * closer, run from others if it holds it, and otherwise idle. Before each tree run, CleanLastState
 * clears the locomotion inputs. ProcessWaitingTasks resets a few jump and interceptor flags in
 * memory.
 */
using UnityEngine;
using Behaviours;

public class TezcatlipocaTrialer : PlayerBaseBehaviour {

	protected override void Start() {
		// Head and locomotion memory is set up before base.Start runs.
		InitializeMemoryForHeads ();
		InitializeMemoryForLocomotionTasks ();
		base.Start ();
		// Subscribed only after base.Start; the matching unsubscribe is in OnDestroy.
		tree.PreExecution += CleanLastState;
	}

	protected override void OnDestroy() {
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour() {

		tree.CreateRoot ("root", NodeType.Selector_Priority);

		// EXTERNAL CHECKS
		tree.AddChild ("root",            "dead",                    NodeType.EvaluateCondition, Conditions.IsDead, TeamHeadTasks.ResetActionsOnDeath);
		tree.AddChild ("root",            "celebrating",             NodeType.EvaluateCondition, Conditions.IsCelebrating, LocomotionTasks.Idle);
		tree.AddChild ("root",            "blocked",                 NodeType.EvaluateCondition, Conditions.IsPerfomingABlockingAction, LocomotionTasks.Wait);
		tree.AddChild ("root",            "needs_reset",             NodeType.EvaluateCondition, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);
		// This nobody_has_head, was used so far as a control if nobody has the head.
		tree.AddChild ("root",            "nobody_has_head",         NodeType.Selector,          Conditions.NobodyHasHead);
		tree.AddChild ("nobody_has_head", "get_head",                NodeType.EvaluateCondition, Conditions.IsCloserToHead, TeamHeadTasks.GetHead);
		// This has_head, was used so far as a control if I have it.
		tree.AddChild ("root",            "has_head",                NodeType.Sequence,          Conditions.HasHead);
		tree.AddChild ("has_head",        "evade_with_head",         NodeType.EvaluateCondition, task: TeamHeadTasks.SelectPositionToEvadeWithHead);
		tree.AddChild ("has_head",        "retreat_to_furthest",     NodeType.EvaluateCondition, task: TeamHeadTasks.SelectFurthestPositionToEscape);

		// Has no condition, so it is the fallback when none of the children above apply.
		tree.AddChild ("root",            "idle",                    NodeType.EvaluateCondition, task: LocomotionTasks.Idle);
	}

	void CleanLastState() {

		// Every action input is switched off before the tree runs, so an attack, jump, throw or
		// dodge set on the last run does not carry over unless a task sets it again.
		locomotion.Attack (false);
		locomotion.SlideAttack (false);
		locomotion.StopJump ();
		locomotion.ThrowHead (false, false);
		locomotion.ThrowPie (false);		
		locomotion.StopDodging ();

	}

	protected override void ProcessWaitingTasks() {
		
		// Four memory flags are forced to false while tasks are waiting.
		memory.SetValue ("IsJumping", false);
		memory.SetValue ("IsJumpAttacking", false);
		memory.SetValue ("IsItemJumpAttacking", false);
		memory.SetValue ("ExistInterceptor", false);

	}

}
