/*
 * Drives a free-for-all player agent with a behaviour tree. Start first sets up locomotion memory,
 * then lets the base class start, then hooks CleanLastState to the tree's PreExecution event.
 * InitializeBehaviour builds the tree from condition/task pairs, each added under a named parent,
 * so a parent must exist before its children. CleanLastState switches off the ongoing locomotion
 * actions, and ProcessWaitingTasks clears jump flags in the agent's memory.
 */
using System.Runtime.CompilerServices;
using Behaviours;
using UnityEngine;

public class FFA_BasicBehaviour : PlayerBaseBehaviour
{
	protected override void Start()
	{
		InitializeMemoryForLocomotionTasks();
		base.Start();
		// CleanLastState runs on every PreExecution of the tree; OnDestroy removes this same
		// handler.
		tree.PreExecution += CleanLastState;
	}

	protected override void OnDestroy()
	{
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		// Root children are added in this order: death, celebration, blocking action, jumping,
		// decision reset, dodging, enemy target, random objective, item danger, target selection
		// and finally idle, which has no condition.
		tree.CreateRoot("root", NodeType.Selector_Priority);
		tree.AddChild("root", "dead", NodeType.Selector_Priority, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);
		tree.AddChild("root", "celebrating", NodeType.Selector_Priority, Conditions.IsCelebrating, LocomotionTasks.Idle);
		tree.AddChild("root", "blocked", NodeType.Selector_Priority, Conditions.IsPerfomingABlockingAction, LocomotionTasks.Wait);
		// The condition sits only on the sequence; its four children have null conditions and are
		// added as start, jumping, handling and end.
		tree.AddChild("root", "jump_process", NodeType.Sequence, Conditions.IsJumping);
		tree.AddChild("jump_process", "start_jumping", NodeType.Selector_Priority, null, LocomotionTasks.StartJump);
		tree.AddChild("jump_process", "jumping", NodeType.Selector_Priority, null, LocomotionTasks.Jumping);
		tree.AddChild("jump_process", "handling", NodeType.Selector_Priority, null, LocomotionTasks.HandlingJumpAction);
		tree.AddChild("jump_process", "end_jumping", NodeType.Selector_Priority, null, LocomotionTasks.EndJump);
		tree.AddChild("root", "needs_reset", NodeType.Selector_Priority, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);
		tree.AddChild("root", "dodge", NodeType.Selector_Priority, Conditions.ShouldDodge, LocomotionTasks.Dodge);
		// Under has_target, the invalid-enemy check is added first, then item, slide, jump and
		// melee attacks, with follow_target last and unconditioned.
		tree.AddChild("root", "has_target", NodeType.Selector, Conditions.HasEnemyTarget);
		tree.AddChild("has_target", "target_died", NodeType.Selector_Priority, Conditions.IsEnemyInvalid, LocomotionTasks.RemoveEnemyTarget);
		tree.AddChild("has_target", "execute_item", NodeType.Selector_Priority, Conditions.CanExecuteItem, LocomotionTasks.ExecuteItem);
		tree.AddChild("has_target", "item_jump_attack", NodeType.Selector_Priority, Conditions.IsAtItemJumpingRange, LocomotionTasks.ThrowItemJumping);
		tree.AddChild("has_target", "item_attack", NodeType.Selector_Priority, Conditions.IsAtItemRange, LocomotionTasks.ThrowItem);
		tree.AddChild("has_target", "slide_attack", NodeType.Selector_Priority, Conditions.IsAbleToSlideAttack, LocomotionTasks.SlideAttack);
		tree.AddChild("has_target", "jump_attack", NodeType.Selector_Priority, Conditions.IsAbleToJumpAttack, LocomotionTasks.JumpAttack);
		tree.AddChild("has_target", "simple_attack", NodeType.Selector_Priority, Conditions.IsAtMeleeRange, LocomotionTasks.SimpleAttack);
		tree.AddChild("has_target", "follow_target", NodeType.Selector_Priority, null, LocomotionTasks.FollowingEnemyTarget);
		tree.AddChild("root", "has_rand_obj", NodeType.Selector, Conditions.HasRandomObjective);
		tree.AddChild("has_rand_obj", "going_to_ro", NodeType.Selector_Priority, null, LocomotionTasks.GoingToRandomObjective);
		tree.AddChild("root", "item_requires_reaction", NodeType.Selector_Priority, Conditions.IsItemReactionRequired, LocomotionTasks.EscapeFromDangerousItem);
		// Weighted choice: the 0.7 branch picks an item, a scoring opponent or the closest enemy,
		// and the 0.3 branch picks among a random enemy and three retreat tasks; 0.7 + 0.3 = 1.0.
		tree.AddChild("root", "select_target", NodeType.Selector_Probability);
		tree.AddChild("select_target", "select_adv_obj", NodeType.Selector_Priority).AddProbability(0.7f);
		tree.AddChild("select_adv_obj", "pos_item", NodeType.Selector_Priority, Conditions.HasToGrabItem, LocomotionTasks.SelectClosestItem);
		tree.AddChild("select_adv_obj", "attack_winning", NodeType.Selector_Priority, Conditions.OtherTeamScored, LocomotionTasks.SelectRandomWinnerAsEnemy);
		tree.AddChild("select_adv_obj", "attack_closest", NodeType.Selector_Priority, null, LocomotionTasks.SelectClosestEnemy);
		tree.AddChild("select_target", "select_rand_obj", NodeType.Selector_Random).AddProbability(0.3f);
		tree.AddChild("select_rand_obj", "random_enemy", NodeType.Selector_Priority, null, LocomotionTasks.RetrieveEnemyFromCommon);
		// The evade and furthest-escape tasks come from TeamHeadTasks rather than LocomotionTasks.
		tree.AddChild("select_rand_obj", "retreat_to_evade", NodeType.Selector_Priority, null, TeamHeadTasks.SelectPositionEvade);
		tree.AddChild("select_rand_obj", "retreat_to_home", NodeType.Selector_Priority, null, LocomotionTasks.SelectPositionHome);
		tree.AddChild("select_rand_obj", "retreat_to_furthest", NodeType.Selector_Priority, null, TeamHeadTasks.SelectFurthestPositionToEscape);
		tree.AddChild("root", "idle", NodeType.Selector_Priority, null, LocomotionTasks.Idle);
	}

	/// <summary>
	/// Turns off attack, slide attack, jump, head throw, pie throw and dodge, so each tree pass
	/// starts with these actions off.
	/// </summary>
	private void CleanLastState()
	{
		locomotion.Attack(false);
		locomotion.SlideAttack(false);
		locomotion.StopJump();
		locomotion.ThrowHead(false, false);
		locomotion.ThrowPie(false);
		locomotion.StopDodging();
	}

	/// <summary>
	/// Also clears IsItemJumpAttacking, which the slippery head variant does not.
	/// </summary>
	protected override void ProcessWaitingTasks()
	{
		memory.SetValue("IsJumping", false);
		memory.SetValue("IsJumpAttacking", false);
		memory.SetValue("IsItemJumpAttacking", false);
	}
}
