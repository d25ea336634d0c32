/*
 * Builds a minimal tree for a player that only walks to its RandomObjective: it stops its agent
 * when dead, and otherwise moves there or idles. Start seeds RandomObjective after base.Start, and
 * Reset resets just the tree.
 */
using Behaviours;

public class TargetFollowerBehaviour : PlayerBaseBehaviour
{

	protected override void Start()
	{
		base.Start();		
		tree.PreExecution += CleanLastState;
		// The objective starts at the model's current position.
		memory.SetValue("RandomObjective", playerController.model.position);
	}
	protected override void OnDestroy()
	{
		tree.PreExecution -= CleanLastState;
	}

	protected override void InitializeBehaviour()
	{
		tree.CreateRoot("root", NodeType.Selector_Priority);

		//DEAD-----------------------------------------
		tree.AddChild("root", "dead", NodeType.Selector_Priority, Conditions.IsDead, LocomotionTasks.StopAgent);

		//FOLLOW RANDOM OBJECITVE----------------------

		tree.AddChild("root", "going_rand_obj", NodeType.Selector_Priority, Conditions.HasRandomObjective, LocomotionTasks.MoveToRandomObjective);

		//IDLE-----------------------------------------
		tree.AddChild("root", "idle", NodeType.Selector_Priority, null, LocomotionTasks.Idle);
	}

	private void CleanLastState()
	{
	}

	public override void Reset()
	{
		tree.Reset();
	}
}
