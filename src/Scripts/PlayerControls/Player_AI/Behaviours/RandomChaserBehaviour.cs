/*
 * Builds the decision tree for an AI player that chases enemies, and picks a random enemy or
 * random objective when it has no target. Start prepares locomotion memory and lets the base class
 * start. It then hooks CleanLastState to the tree's PreExecution event, so the attack, slide,
 * jump, throw and dodge actions are switched off before each pass. InitializeBehaviour wires
 * Conditions to LocomotionTasks under one root. ProcessWaitingTasks clears jump flags left in
 * memory.
 */
using Behaviours;

public class RandomChaserBehaviour : PlayerBaseBehaviour
{
	protected override void Start()
	{
		// This runs before base.Start so the memory exists while the base class starts, and the
		// PreExecution hook is only added once base.Start has run.
		InitializeMemoryForLocomotionTasks();
		base.Start();
		tree.PreExecution += CleanLastState;
	}
	protected override void OnDestroy()
	{
		// Detaches the handler added in Start, so the tree no longer calls into this destroyed
		// component.
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		// Children of root are added in a fixed order: death, celebration and the jump sequence
		// first, then reset, dodge and fighting, and last random objective, enemy selection and
		// idle, which has no condition.
		tree.CreateRoot("root", NodeType.Selector_Priority);

		//DEAD-----------------------------------------
		tree.AddChild("root", "dead", NodeType.Selector_Priority, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);

		//CELEBRATE------------------------------------
		tree.AddChild("root", "celebrating", NodeType.Selector_Priority, Conditions.IsCelebrating, LocomotionTasks.Idle);
		
		//JUMP SEQUENCE--------------------------------
		tree.AddChild("root", "jump_process", NodeType.Sequence, Conditions.IsJumping);
		// The four jump steps are chained under a Sequence node gated by IsJumping, in the order
		// start, jumping, handling, end.
		tree.AddChild("jump_process", "start_jumping", NodeType.Selector_Priority, null, LocomotionTasks.StartJump);
		tree.AddChild("jump_process", "jumping", NodeType.Selector_Priority, null, LocomotionTasks.Jumping);
		tree.AddChild("jump_process", "handling", NodeType.Selector_Priority, null, LocomotionTasks.HandlingJumpAction);
		tree.AddChild("jump_process", "end_jumping", NodeType.Selector_Priority, null, LocomotionTasks.EndJump);

		
		
		// This sits after the jump sequence and ahead of the dodge and fight branches in the order
		// of root's children.
		tree.AddChild("root", "needs_reset", NodeType.Selector_Priority, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);

		//MOMENTARY CONDITIONS-------------------------
		tree.AddChild("root", "dodge", NodeType.Selector_Priority, Conditions.ShouldDodge, LocomotionTasks.Dodge);

		//FIGHT LIFECYCLE------------------------------
		tree.AddChild("root", "has_target", NodeType.Selector, Conditions.HasEnemyTarget);

		tree.AddChild("has_target", "target_died", NodeType.Selector_Priority, Conditions.IsEnemyInvalid, LocomotionTasks.RemoveEnemyTarget); //check the enemy wasn't destroyed before action
		
		//it's a selector because the first ones also catch the NONE conditions, and that's a problem
		tree.AddChild("has_target", "execute_item", NodeType.Selector_Priority, Conditions.CanExecuteItem, LocomotionTasks.ExecuteItem);
		// The item and special attacks are listed before simple_attack. follow_target comes last
		// among has_target's children as the branch with no condition.
		tree.AddChild("has_target", "item_jump_attack", NodeType.Selector_Priority, Conditions.IsAtItemJumpingRange, LocomotionTasks.ThrowItemJumping);
		tree.AddChild("has_target", "item_attack", NodeType.Selector_Priority, Conditions.IsAtItemRange, LocomotionTasks.ThrowItem);
		tree.AddChild("has_target", "jump_attack", NodeType.Selector_Priority, Conditions.IsAbleToJumpAttack, LocomotionTasks.JumpAttack);
		tree.AddChild("has_target", "slide_attack", NodeType.Selector_Priority, Conditions.IsAbleToSlideAttack, LocomotionTasks.SlideAttack);
		tree.AddChild("has_target", "simple_attack", NodeType.Selector_Priority, Conditions.IsAtMeleeRange, LocomotionTasks.SimpleAttack);

		tree.AddChild("has_target", "follow_target", NodeType.Selector_Priority, null, LocomotionTasks.FollowingEnemyTarget);
		
		
		//RANDOM OBJECITVE-----------------------------
		tree.AddChild("root", "going_to_ro", NodeType.Selector_Priority, Conditions.HasRandomObjective, LocomotionTasks.GoingToRandomObjective);

		//GET ENEMY------------------------------------
		tree.AddChild("root", "random_enemy", NodeType.Selector_Priority, null, LocomotionTasks.SelectRandomEnemy); //selects a random enemy (or random objective)

		
		
		//IDLE-----------------------------------------
		tree.AddChild("root", "idle", NodeType.Selector_Priority, null, LocomotionTasks.Idle);


	}

	/// <summary>
	/// This is the handler for PreExecution. It switches off attack, slide attack, jump, both throw
	/// actions and dodging, so no action set on an earlier pass stays on unless it is set again.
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

	protected override void ProcessWaitingTasks()
	{
		//if a jump animation was interrupted, we ensure it doesn't set us as jumping
		memory.SetValue("IsJumping", false);
		// The two jump-attack keys are cleared with IsJumping, so no flag from an interrupted jump
		// remains in memory.
		memory.SetValue("IsJumpAttacking", false);
		memory.SetValue("IsItemJumpAttacking", false);
	}
}
