/*
 * Base agent for heads: Awake builds the tree and finds the MatchController, Start caches
 * LocomotionHead and HeadController, and the tree is enabled only while the match is playing and
 * the head is not waiting to start.
 */
using System;
using System.Runtime.CompilerServices;
using Behaviours;

public class HeadBaseBehaviour : BaseTreeAgent
{
	internal HeadController headController;

	internal LocomotionHead locomotion;

	protected override void Awake()
	{
		base.Awake();
		tree = new BehaviourTree(this);
		matchController = UnityEngine.Object.FindObjectOfType<MatchController>();
		InitializeBehaviour();
	}

	protected override void Start()
	{
		base.Start();
		locomotion = GetComponent<LocomotionHead>();
		headController = GetComponent<HeadController>();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// locomotion is null until Start runs, so memory is reset only on later re-enables.
		if (locomotion)
		{
			memory.Reset();
		}
	}

	protected override bool IsBehaviourEnabled()
	{
		if (locomotion && !locomotion.waitingToStart)
		{
			return matchController.matchStage == MatchStage.Playing;
		}
		return false;
	}
}
