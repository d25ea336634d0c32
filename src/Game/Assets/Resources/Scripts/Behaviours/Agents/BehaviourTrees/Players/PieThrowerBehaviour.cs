/*
 * Throws pies as an AI player using a priority selector: dead, celebrating and decision reset come
 * first. Next, while an enemy target is set, the agent drops an invalid target or throws an item
 * at it; when it is time to throw, it picks the closest enemy; otherwise it idles. CleanLastState
 * runs on each PreExecution and drops leftover action inputs. NextTimeToThrow starts at zero,
 * after base.Start.
 */
using UnityEngine;
using Behaviours;

public class PieThrowerBehaviour : PlayerBaseBehaviour
{
	protected override void Start()
	{
		InitializeMemoryForLocomotionTasks();
		base.Start();
		tree.PreExecution += CleanLastState;
		memory.SetValue(Keys.NextTimeToThrow, 0.0f);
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
		
		//Needs reset
		tree.AddChild("root", "needs_reset", NodeType.Task_Main, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);

		//Target
		tree.AddChild("root", "has_target", NodeType.Selector_Priority, Conditions.HasEnemyTarget);
		
		//Check target is still valid
		tree.AddChild("has_target", "target_died", NodeType.Task_Main, Conditions.IsEnemyInvalid, LocomotionTasks.RemoveEnemyTarget);
		
		//Throwing item
		tree.AddChild("has_target", "item_attack", NodeType.Task_Main, Conditions.CanThrowItemNoPrediction, LocomotionTasks.ThrowItemRandomForce);
		
		//Search targets
		tree.AddChild("root", "choose_target", NodeType.Task_Main, Conditions.IsTimeToThrow, LocomotionTasks.SelectClosestEnemy);
		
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

	protected override void PreUpdate()
	{
		base.PreUpdate();
		// Rewritten every frame, so the random ThrowItem result from the mid-term refresh is
		// replaced: throwing is allowed in every match stage except AfterPoint.
		memory.SetValue(Keys.ThrowItem, matchController.matchStage != MatchStage.AfterPoint);
	}
}
