using UnityEngine;
using Behaviours;

// An AI component driven by a behaviour tree: subclasses build the tree in InitializeBehaviour, this ticks it.
public class BaseTreeAgent : MonoBehaviour
{
	internal BehaviourTree tree;
	internal MemoryBoard memory;
	internal MatchController matchController;
	internal PlayerManager playerManager;
	internal ProjectileManager projectileManager;

	private bool wasBehaviourEnabled;

	protected virtual void Awake()
	{
		matchController = SceneController.instance.matchController;
		playerManager = matchController.playerManager;
		projectileManager = ProjectileManager.instance;
		memory = GetComponent<MemoryBoard>();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		if (!CanBehaviourUpdate())
			return;

		if (!IsBehaviourEnabled())
		{
			if (wasBehaviourEnabled)
			{
				ProcessWaitingTasks();
				Reset();
			}
			wasBehaviourEnabled = false;
			return;
		}

		wasBehaviourEnabled = true;

		PreUpdate();
		tree.Update();
	}

	protected virtual void InitializeBehaviour()
	{
	}

	protected virtual bool CanBehaviourUpdate()
	{
		return tree != null && memory != null;
	}

	protected virtual bool IsBehaviourEnabled()
	{
		return true;
	}

	protected virtual void PreUpdate()
	{
	}

	// Clears what pending multi-step tasks left behind when the tree stops running.
	protected virtual void ProcessWaitingTasks()
	{
	}

	public virtual void Reset()
	{
		if (tree != null)
			tree.Reset();
	}
}
