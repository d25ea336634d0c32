using Behaviours;

// A CPU player that stays where it is.
public class AIIdleBehaviour : PlayerBaseBehaviour
{
	protected override void InitializeBehaviour()
	{
		tree.CreateRoot("root", NodeType.Selector_Priority);

		//DEAD-----------------------------------------
		tree.AddChild("root", "dead", NodeType.Task, Conditions.IsDead, LocomotionTasks.DeadWithoutChecks);

		//IDLE-----------------------------------------
		tree.AddChild("root", "idle", NodeType.Task, null, LocomotionTasks.Idle);
	}
}
