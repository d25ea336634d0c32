/*
 * Drives an AI-controlled player by building a behaviour tree and keeping the agent's memory board
 * filled with randomized decisions. Awake finds the PlayerController, fetches the team's shared
 * board, creates the tree, hooks RefreshMidTermDecisions to its MidTermDecisions event and calls
 * InitializeBehaviour. Component references are filled in OnPlayerInitialized, which runs either
 * at once or when the controller raises PlayerInitialized. Subclasses call
 * InitializeMemoryForHeads and/or InitializeMemoryForLocomotionTasks before base.Start, because
 * Start runs the first refresh and each refresh writes only the key groups whose flags are set.
 */
using UnityEngine;
using Behaviours;

[RequireComponent(typeof(EnemySight))]
public class PlayerBaseBehaviour : BaseTreeAgent
{
	public PlayerController		playerController	{ get; private set; }
	
	/// <summary>
	/// Team-wide board from the AI director; the current Head behaviour is read from it.
	/// </summary>
	internal MemoryBoard		common;
	
	internal AIProfile			data;
	internal CharacterHealth	health;
	internal LocomotionAI		locomotion;
	internal PhysController		physController;
	internal PlayerAnimatorState animState;
	
	/// <summary>
	/// These flags gate RefreshMidTermDecisions so a key group is only rewritten after its defaults
	/// have been set.
	/// </summary>
	private bool headMemoryInitialized = false;
	private bool locomotionMemoryInitialized = false;
	
	protected override void Awake()
	{
		base.Awake();
		// Must run before GetBoard, which reads teamColor from playerController.
		InitializePlayerController();

		common = SceneController.instance.matchController.aiDirector.GetBoard(playerController.teamColor);
		if(common == null)
			Debug.Log("Houston we have a problem, the board is null");

		tree = new BehaviourTree(this);
		tree.MidTermDecisions += RefreshMidTermDecisions;
		
		InitializeBehaviour();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		// locomotion and memory are both assigned in OnPlayerInitialized, so a non-null locomotion
		// means memory can be reset; an enable before that point skips the reset.
		if(locomotion)
			memory.Reset();	
	}
	
	protected virtual void OnDestroy()
	{
		tree.MidTermDecisions -= RefreshMidTermDecisions;
	}

	protected override void Start()
	{
		base.Start();
		
		RefreshMidTermDecisions();
	}
	
	internal void InitializeMemoryForHeads()
	{
		memory.SetValue(Keys.AccumHoldingTime, 0.0f);
		memory.SetValue(Keys.AccumReactionTime, 0.0f);
		memory.SetValue(Keys.GrabHead, 0.0f);
		memory.SetValue(Keys.HeadEvilDetected, false);
		memory.SetValue(Keys.HeadEvilStartTime, float.MaxValue);
		memory.SetValue(Keys.HeadRandomObjective, Vector3.zero);
		memory.SetValue(Keys.HoldingHead, false);
		memory.SetValue(Keys.ReactionTime, 0.0f);
		memory.SetValue(Keys.ReactToHead, false);
		memory.SetValue(Keys.TeamLostHead, false);
		memory.SetValue(Keys.ThrowHead, 0.0f);
		memory.SetValue(Keys.ThrowItem, 0.0f);
		memory.SetValue(Keys.ExecuteItem, 0.0f);

		headMemoryInitialized = true;
	}

	internal void InitializeMemoryForLocomotionTasks()
	{
		memory.SetValue(Keys.MustResetDecisions, false);
		memory.SetValue(Keys.AccumIdleTime, 0.0f);
		memory.SetValue(Keys.AccumWandererTime, 0.0f);
		memory.SetValue(Keys.AngleMarginOfError, 0.0f);
		memory.SetValue(Keys.ClosestEnemy, (MonoBehaviour)null);
		memory.SetValue(Keys.ClosestItem, (MonoBehaviour)null);
		memory.SetValue(Keys.ClosestTeammate, (MonoBehaviour)null);
		// PatrollingBehaviour.Reset restores this same -1 start value.
		memory.SetValue(Keys.CurrentWaypoint, -1.0f);
		memory.SetValue(Keys.DangerousItem, (MonoBehaviour)null);
		memory.SetValue(Keys.DistanceMarginOfError, 0.0f);
		memory.SetValue(Keys.EnemyTarget, (MonoBehaviour)null);
		memory.SetValue(Keys.ExistInterceptor, false);
		memory.SetValue(Keys.GrabItem, false);
		// Captures the agent's position at the moment this method is called.
		memory.SetValue(Keys.HomeLocation, transform.position);
		memory.SetValue(Keys.IsJumping, false);
		memory.SetValue(Keys.IsJumpAttacking, false);
		memory.SetValue("IsItemJumpAttacking", false);
		memory.SetValue(Keys.IsThrowing, false);
		memory.SetValue(Keys.JumpAttack, 0.0f);
		memory.SetValue(Keys.JumpAttackRandomness, 0.0f);
		memory.SetValue(Keys.MustThrowAttack, false);
		memory.SetValue(Keys.RandomObjective, Vector3.zero);
		memory.SetValue(Keys.SlideAttack, 0.0f);
		memory.SetValue(Keys.SlideAttackRandomness, 0.0f);
		
		locomotionMemoryInitialized = true;
	}

	protected override bool CanBehaviourUpdate()
	{
		// Blocks tree updates while locomotion reports that it is traversing.
		return base.CanBehaviourUpdate() && !locomotion.IsTraversing();
	}
	
	protected override bool IsBehaviourEnabled()
	{
		// The behaviour counts as enabled only while locomotion has FullControl.
		return locomotion.constraints == MoveConstraints.FullControl;
	}
	
	protected override void PreUpdate()
	{
		base.PreUpdate();
		
		if(!matchController.headAvailable)
			return;
		
		if(!headMemoryInitialized)
			return;

		// While the head is held, holding time grows by the frame time; at 60 fps each frame adds
		// about 0.0167 s.
		if(playerController.useHead.holding)
			memory.IncValue(Keys.AccumHoldingTime, Time.deltaTime);
		else
		{
			// Letting go of the head clears both accumulators, so timing starts from zero the next
			// time it is grabbed.
			memory.Reset(Keys.AccumHoldingTime);
			memory.Reset(Keys.AccumReactionTime);

			Head headScript = common.GetBehaviour(Keys.Head) as Head;

			if(headScript == null)
				return;

			// With a Tezcatlipoca head, both error margins are drawn again on every frame the head
			// is not held.
			if(headScript.headType == HeadType.Tezcatlipoca)
			{
				memory.SetValue(Keys.DistanceMarginOfError, data.tezcatlipocaAttackError.GetRandomSqrValue());
				memory.SetValue(Keys.AngleMarginOfError, data.tezcatlipocaAngleError.GetRandomValue());
			}
		}
	}
	
	private void InitializePlayerController()
	{
		playerController = GetComponent<PlayerController>();
		// Subscribing first and then checking initialized covers a controller that finished either
		// before or after this Awake.
		playerController.PlayerInitialized += OnPlayerInitialized;
			
		if(playerController.initialized)
			OnPlayerInitialized();
	}

	private void OnPlayerInitialized()
	{		
		locomotion = GetComponent<LocomotionAI>();
		memory = GetComponent<MemoryBoard>();
		animState = playerController.animState;
		health = playerController.characterHealth;
		physController = playerController.physController;
	}
	private void RefreshMidTermDecisions()
	{
		// One draw is shared by every decision in this refresh, so the decisions are linked: with
		// 0.3, each flag whose probability is above 0.3 turns true, and any flag with a lower
		// threshold that is true implies all higher ones are true.
		float randomFloat = Random.Range(0.0f, 1.0f);
		
		if(headMemoryInitialized)
			RefreshHeadRelatedDecisions(randomFloat);
		
		if(locomotionMemoryInitialized)
			RefreshLocomotionRelatedDecisions(randomFloat);
	}
	
	private void RefreshHeadRelatedDecisions(float probability)
	{
		memory.SetValue(Keys.GrabHead, probability < data.grabHeadProbability);
		memory.SetValue(Keys.ThrowHead, probability < data.throwHeadProbability);

		if(!matchController.headAvailable)
			return;

		{
			// Calc reaction time
			bool holdingHead = playerController.useHead.holding;
			if(common == null)
				return;

			Head	headScript = common.GetBehaviour(Keys.Head) as Head;
			if(headScript == null)
				return;

			// Head types without a case, including Badb, which sets ReactToHead instead, keep
			// float.MaxValue as their reaction time.
			float	reactionTime = float.MaxValue;

			switch(headScript.headType)
			{
			case HeadType.Agyo:			reactionTime = data.agyoReactionTime.GetRandomValue(); break;
			case HeadType.Badb:			memory.SetValue(Keys.ReactToHead, probability < data.badbReactionProbability); break;
			case HeadType.Bastet:		reactionTime = data.bastetReactionTime.GetRandomValue(); break;
			case HeadType.Skadi:		reactionTime = data.skadiReactionTime.GetRandomValue(); break;
			case HeadType.Zeus:			reactionTime = data.zeusReactionTime.GetRandomValue(); break;
			}
			
			memory.SetValue(Keys.ReactionTime, reactionTime);
			memory.SetValue(Keys.HoldingHead, holdingHead);
		}
	}

	private void RefreshLocomotionRelatedDecisions(float probability)
	{
		memory.SetValue(Keys.GrabItem, probability < data.grabItemProbability);
		memory.SetValue(Keys.ThrowItem, probability < data.throwItemProbability);
		memory.SetValue(Keys.ExecuteItem, probability < data.executeItemProbability);
		memory.SetValue(Keys.JumpAttack, probability < data.jumpAttackProbability);
		// The offsets are drawn on their own and do not depend on the shared probability.
		memory.SetValue(Keys.JumpAttackRandomness, data.jumpAttackRandomOffset.GetRandomSqrValue());
		memory.SetValue(Keys.SlideAttack, probability < data.slideAttackProbability);
		memory.SetValue(Keys.SlideAttackRandomness, data.slideAttackRandomOffset.GetRandomSqrValue());
	}
}
