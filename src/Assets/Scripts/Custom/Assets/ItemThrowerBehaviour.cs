/*
 * Sets up a player agent that collects and throws items. Start fills memory for heads and
 * locomotion, then runs base.Start and attaches a cleanup handler that releases all action inputs
 * before each tree run. The priority root checks the following in order: death, celebrating, an
 * in-progress throw, decision reset and a target that has died. After that it handles an active
 * random objective, reacts to dangerous items, and picks a new objective. Idle is the final
 * fallback. PreUpdate turns the "ThrowItem" and "ExecuteItem" flags off during the AfterPoint
 * match stage.
 */
using UnityEngine;

public class ItemThrowerBehaviour : PlayerBaseBehaviour
{
	protected override void Start() 
	{
		InitializeMemoryForHeads ();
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
		// ITEM THROWER
		// Specific groups
		// dead
		tree.CreateRoot ("root", Behaviours.NodeType.Selector_Priority);
		// Death is checked first, ahead of every other branch of the root.
		tree.AddChild ("root", "dead", Behaviours.NodeType.Leaf, Conditions.IsDead, LocomotionTasks.ResetActions);

		// celebrating
		tree.AddChild ("root", "celebrating", Behaviours.NodeType.Leaf, Conditions.IsCelebrating, LocomotionTasks.Idle);


		// throwing item
		tree.AddChild ("root", "throwing_process", Behaviours.NodeType.Selector_Sequence, Conditions.IsThrowing);
		// The throw sequence turns toward the enemy before the item is thrown.
		tree.AddChild ("throwing_process", "look_to_enemy", Behaviours.NodeType.Leaf, null, LocomotionTasks.LookToEnemyTarget);
		tree.AddChild ("throwing_process", "item_attack", Behaviours.NodeType.Leaf, null, LocomotionTasks.ThrowItem);

		// not decided an action yet
		tree.AddChild ("root", "needs_reset", Behaviours.NodeType.Leaf, Conditions.MustResetDecisions, TeamHeadTasks.ResetDecisions);

		// if current target died.. get a new one
		tree.AddChild ("root", "has_target", Behaviours.NodeType.Selector_Priority, Conditions.HasEnemyTarget);
		// The only child of has_target drops the enemy target once it becomes invalid.
		tree.AddChild ("has_target", "target_died", Behaviours.NodeType.Leaf, Conditions.IsEnemyInvalid, LocomotionTasks.RemoveEnemyTarget);

		// doing a random action
		tree.AddChild ("root", "has_rand_obj", Behaviours.NodeType.Selector_Priority, Conditions.HasRandomObjective);
		// If the player is holding a head, the random objective is discarded before any of the
		// item steps below are considered.
		tree.AddChild ("has_rand_obj", "invalid_ro", Behaviours.NodeType.Leaf, Conditions.IsPlayerHoldingHead, LocomotionTasks.RemoveRandomObjective);
		tree.AddChild ("has_rand_obj", "execute_item", Behaviours.NodeType.Leaf, Conditions.HasToExecuteItem, LocomotionTasks.ExecuteItem);
		tree.AddChild ("has_rand_obj", "move_to_ro_to_throw", Behaviours.NodeType.Leaf, Conditions.HasToThrowItem, LocomotionTasks.MoveToRandomObjectiveToThrow);
		// This child has no condition, so it is the fallback that walks to the objective when
		// neither item condition applies.
		tree.AddChild ("has_rand_obj", "going_to_ro", Behaviours.NodeType.Leaf, null, LocomotionTasks.GoingToRandomObjective);

		// reaction to items
		tree.AddChild ("root", "item_requires_reaction", Behaviours.NodeType.Leaf, Conditions.IsItemReactionRequired, LocomotionTasks.EscapeFromDangerousItem);
		// A new objective is chosen in this priority: the closest item when none is held, a
		// throwing position when a throw is possible, otherwise home.
		tree.AddChild ("root", "select_rand_obj", Behaviours.NodeType.Selector_Priority);
		tree.AddChild ("select_rand_obj", "pos_item", Behaviours.NodeType.Leaf, Conditions.HasNoItem, LocomotionTasks.SelectClosestItem);
		tree.AddChild ("select_rand_obj", "pos_to_throw", Behaviours.NodeType.Leaf, Conditions.CanThrowItemNoPrediction, LocomotionTasks.SelectPositionForThrowingAttack);
		tree.AddChild ("select_rand_obj", "pos_home", Behaviours.NodeType.Leaf, null, LocomotionTasks.SelectPositionHome);

		// Not required
		tree.AddChild ("root", "idle", Behaviours.NodeType.Leaf, null, LocomotionTasks.Idle);
		// END ITEM THROWER		
	}

	/// <summary>
	/// Every action input is switched off before each run, so an action stays active only if a node
	/// turns it on again.
	/// </summary>
	void CleanLastState()
	{
		locomotion.Attack (false);
		locomotion.SlideAttack (false);
		locomotion.StopJump ();
		locomotion.ThrowHead (false, false);
		locomotion.ThrowPie (false);
	}

	protected override void PreUpdate()
	{
		base.PreUpdate ();
		// Both flags are true in every match stage except AfterPoint, where they become false.
		memory.SetValue ("ThrowItem", !(matchController.matchStage == MatchStage.AfterPoint));
		memory.SetValue ("ExecuteItem", !(matchController.matchStage == MatchStage.AfterPoint));
	}

	protected override void ProcessWaitingTasks()
	{
		// All three jump flags are cleared together.
		memory.SetValue ("IsJumping", false);
		memory.SetValue ("IsJumpAttacking", false);
		memory.SetValue ("IsItemJumpAttacking", false);
	}
}
