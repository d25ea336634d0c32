/// <summary>
/// A pie-throwing AI player whose root is a priority selector, with branches added in the order
/// dead, celebrating, decision reset, target handling, choosing a target on its turn and idle.
/// While a target exists, an invalid target is removed or an item is thrown without prediction.
/// Before each tree run CleanLastState releases attack, slide, jump, head and pie inputs, and Start
/// seeds LastThrownPie in the common store with 0.
/// </summary>
public class TeamPieThrowerBehaviour : PlayerBaseBehaviour
{
	protected override void Start()
	{
		InitializeMemoryForLocomotionTasks();
		base.Start();
		this.tree.PreExecution += CleanLastState;
		this.common.SetValue("LastThrownPie", 0f);
	}

	protected override void OnDestroy()
	{
		this.tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		this.tree.CreateRoot("root", Behaviours.NodeType.Selector_Priority, null, null);
		this.tree.AddChild("root", "dead", Behaviours.NodeType.Selector, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);
		this.tree.AddChild("root", "celebrating", Behaviours.NodeType.Selector, Conditions.IsCelebrating, LocomotionTasks.Idle);
		this.tree.AddChild("root", "needs_reset", Behaviours.NodeType.Selector, Conditions.MustResetDecisions, LocomotionTasks.ResetDecisions);
		this.tree.AddChild("root", "has_target", Behaviours.NodeType.Sequential, Conditions.HasEnemyTarget, null);
		this.tree.AddChild("has_target", "target_died", Behaviours.NodeType.Selector, Conditions.IsEnemyInvalid, LocomotionTasks.RemoveEnemyTarget);
		this.tree.AddChild("has_target", "item_attack", Behaviours.NodeType.Selector, Conditions.CanThrowItemNoPrediction, LocomotionTasks.ThrowItem);
		this.tree.AddChild("root", "choose_target", Behaviours.NodeType.Selector, Conditions.IsMyTurnToThrow, LocomotionTasks.SelectClosestEnemy);
		this.tree.AddChild("root", "idle", Behaviours.NodeType.Selector, null, LocomotionTasks.Idle);
	}

	private void CleanLastState()
	{
		this.locomotion.Attack(false);
		this.locomotion.SlideAttack(false);
		this.locomotion.StopJump();
		this.locomotion.ThrowHead(false, false);
		this.locomotion.ThrowPie(false);
	}

	protected override void PreUpdate()
	{
		base.PreUpdate();
		// Recomputed after the base update each frame: ThrowItem is true in every match stage
		// except AfterPoint.
		this.memory.SetValue("ThrowItem", this.matchController.matchStage != MatchStage.AfterPoint);
	}
}
