/*
 * Drives a head-style player agent with a small tree: dead handling, pursuing or dropping a random
 * objective, reacting to nearby threats, then idle. Start sets up both head and locomotion memory
 * before base.Start and hooks CleanLastState to PreExecution, which OnDestroy undoes. No attack or
 * target-selection branches are built.
 */
using System.Runtime.CompilerServices;
using Behaviours;
using UnityEngine;

public class HeadSlipperyBehaviour : PlayerBaseBehaviour
{
	protected override void Start()
	{
		InitializeMemoryForHeads();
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
		tree.AddChild("root", "dead", NodeType.Selector_Priority, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);
		tree.AddChild("root", "has_rand_obj", NodeType.Selector, Conditions.HasRandomObjective);
		// invalid_ro is added before going_to_ro and removes the objective when
		// IsRandomObjectiveInvalid holds.
		tree.AddChild("has_rand_obj", "invalid_ro", NodeType.Selector_Priority, Conditions.IsRandomObjectiveInvalid, LocomotionTasks.RemoveRandomObjective);
		tree.AddChild("has_rand_obj", "going_to_ro", NodeType.Selector_Priority, null, LocomotionTasks.GoingToRandomObjective);
		// Each threat child pairs a proximity condition with an escape or jump task from
		// TeamHeadTasks.
		tree.AddChild("root", "head_requires_reaction", NodeType.Selector, Conditions.IsHeadReactionRequired);
		tree.AddChild("head_requires_reaction", "avoid_agyo", NodeType.Selector_Priority, Conditions.IsAgyoNearBy, TeamHeadTasks.EscapeFromAgyoExplosion);
		tree.AddChild("head_requires_reaction", "avoide_namazu", NodeType.Selector_Priority, Conditions.IsNamazuNearBy, TeamHeadTasks.JumpToAvoidAttack);
		tree.AddChild("head_requires_reaction", "avoide_skadi", NodeType.Selector_Priority, Conditions.IsSkadiNearBy, TeamHeadTasks.EscapeFromSkadiExplosion);
		tree.AddChild("head_requires_reaction", "avoide_zeus", NodeType.Selector_Priority, Conditions.IsZeusNearBy, TeamHeadTasks.EscapeFromZeusLightningBolts);
		tree.AddChild("root", "idle", NodeType.Selector_Priority, null, LocomotionTasks.Idle);
	}

	/// <summary>
	/// Same reset as the free-for-all behaviour, so each pass starts with attacks, jump, throws and
	/// dodge off.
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
	/// Clears only the jump and jump-attack flags.
	/// </summary>
	protected override void ProcessWaitingTasks()
	{
		memory.SetValue("IsJumping", false);
		memory.SetValue("IsJumpAttacking", false);
	}
}
