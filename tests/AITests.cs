// The AI players: CPU players in a match choosing through their behaviour trees, then the tree's rules and the
// memory board the behaviours decide from
using System;
using System.Collections.Generic;
using System.Linq;
using Behaviours;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AITests
{
	// A match of the mode on the Vulcano level, a human (Red) against a CPU player (Blue): with no behaviour named the
	// CPU gets the mode's own, as player select gives it; else the one a trial or the settings name. Runs until the
	// CPU's tree has chosen `task` (or 17 s) and returns the CPU's behaviour and the choices it logged.
	static PlayerBaseBehaviour Cpu(MatchType mode, string task, out List<string> choices, AIBehaviour behaviour = AIBehaviour.None, AILevel cpuLevel = AILevel.Normal, int cpus = 1)
	{
		Game.Reset();
		UnityEngine.Random.InitState(1);
		Scenes.Services();
		MatchSettings.instance.matchType = mode;
		GameManager.instance.gameSettings.general.cpuLevel = cpuLevel;
		if (behaviour != AIBehaviour.None)
		{
			Teams teams = new Teams();
			var players = new List<PlayerSetup>();
			foreach (TeamColor color in new[] { TeamColor.Red, TeamColor.Blue })
			{
				TeamData team = teams.AddTeam(Database.instance.teams.GetTeamSetup(color));
				bool human = color == TeamColor.Red;
				for (int i = 0; i < (human ? 1 : cpus); i++)
				{
					PlayerNumber number = (PlayerNumber)(players.Count + 1);
					PlayerSetup player = new PlayerSetup(human ? PlayerType.Human : PlayerType.CPU, number, number.ToString(), Database.instance.characters.characters[0],
						new InputSetup { playerId = human ? 0 : -1 }, team.teamSetup, human ? AIBehaviour.None : behaviour, AILevel.Hard);
					team.AddPlayer(player);
					players.Add(player);
				}
			}
			MatchSettings.instance.SetPlayers(players, teams);
		}
		List<string> chosen = choices = LogChoices();
		SceneManager.LoadScene("Vulcano");
		Host.RunUntil(() => chosen.Contains(task), 60 * 17);
		return UnityEngine.Object.FindObjectOfType<PlayerBaseBehaviour>();
	}

	// The tasks the CPU players choose from now on, as the level's AIChoices logs them ("AI <player> (<behaviour>): <task>")
	static List<string> LogChoices()
	{
		var choices = new List<string>();
		Application.logMessageReceived -= choicesLog;
		choicesLog = (text, stack, type) => { if (text.StartsWith("AI ")) choices.Add(text.Substring(text.LastIndexOf(' ') + 1)); };
		Application.logMessageReceived += choicesLog;
		return choices;
	}

	static Application.LogCallback choicesLog;

	static PlayerController Human()
	{
		return UnityEngine.Object.FindObjectsOfType<PlayerController>().First(p => p.IsHuman());
	}

	[Fact]
	public void EachModesCpuPlayersPlayItWithTheProfileOfTheSettingsLevel()
	{
		float hardReaction = 0f;
		foreach (var (mode, behaviour, task, level) in new[] { (MatchType.CTH, typeof(CTH_BasicBehaviour), "get_head", AILevel.Hard),
			(MatchType.KOH, typeof(KOH_BasicBehaviour), "get_head", AILevel.Normal), (MatchType.LMS, typeof(FFA_BasicBehaviour), "follow_target", AILevel.Easy) })
		{
			PlayerBaseBehaviour cpu = Cpu(mode, task, out List<string> choices, cpuLevel: level);

			Assert.IsType(behaviour, cpu);
			Assert.Same(level == AILevel.Hard ? Assets.ai.hard : level == AILevel.Normal ? Assets.ai.normal : Assets.ai.easy, cpu.data);
			// from the same roll, a Hard CPU player reacts to the head's danger sooner than a Normal one
			if (level == AILevel.Hard) hardReaction = cpu.memory.GetFloat("ReactionTime");
			if (level == AILevel.Normal) Assert.True(hardReaction < cpu.memory.GetFloat("ReactionTime"));
			Assert.Contains(task, choices);
			Vector3 goal = task == "get_head" ? cpu.common.GetVector("Head") : Human().model.position;
			Assert.NotEqual(Vector3.zero, goal);
			Assert.Equal(goal, cpu.GetComponent<EnemySight>().GetTarget());

			// its respawn over (the Animator stand-in has no state graph: the test takes the transition), it runs for the goal
			cpu.playerController.animator.Play("Idle", 0);
			Host.RunFrames(2);
			Assert.Equal(goal, cpu.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().destination);
			float away = (goal - cpu.playerController.model.position).magnitude;
			Assert.True(Vector3.Dot(cpu.locomotion.moveDirection, goal - cpu.playerController.model.position) > 0.9f * away);
			Host.RunFrames(20);
			Assert.True((goal - cpu.playerController.model.position).magnitude < away - 1f);

			if (mode == MatchType.CTH)
			{
				// holding the head (grabbed as its locomotion grabs it on reaching it), it carries it to its base
				List<string> carrying = LogChoices();
				cpu.playerController.useHead.Grab();
				Host.RunUntil(() => carrying.Contains("go_to_score"), 60);
				Assert.Equal(new[] { "go_to_score" }, carrying);
				Base own = UnityEngine.Object.FindObjectsOfType<Base>().Single(b => b.teamColor == cpu.playerController.teamColor);
				Assert.Equal(own.transform.position, cpu.GetComponent<EnemySight>().GetTarget());
			}
		}

		// the rival at sword's reach, the (free for all) CPU player slashes; dead, it stops
		PlayerBaseBehaviour ffa = UnityEngine.Object.FindObjectOfType<PlayerBaseBehaviour>();
		List<string> next = LogChoices();
		Human().model.position = ffa.playerController.model.position + new Vector3(-1.5f, 0f, 0f);
		Host.RunUntil(() => next.Contains("simple_attack"), 60);
		Assert.Equal(new[] { "simple_attack" }, next);
		Assert.True(ffa.locomotion.actionData.attack);

		next.Clear();
		ffa.health.Die(AttackedWith.SwordSlashAttack);
		Host.RunUntil(() => next.Contains("dead"), 60);
		Assert.Equal(new[] { "dead" }, next);
	}

	[Fact]
	public void TheCpuLevelOfTheSettingsDecidesWhetherACpuPlayerDodgesARivalsSlide()
	{
		foreach (var (level, dodges) in new[] { (AILevel.Easy, false), (AILevel.Hard, true) })
		{
			PlayerBaseBehaviour cpu = Cpu(MatchType.LMS, "follow_target", out List<string> choices, cpuLevel: level);
			cpu.playerController.animator.Play("Idle", 0);
			PlayerController human = Human();
			human.model.position = cpu.playerController.model.position + new Vector3(-5f, 0f, 0f);
			human.model.rotation = Quaternion.LookRotation(Vector3.right);
			human.animator.Play("SlideAttack", 0);
			choices.Clear();
			Host.RunUntil(() => choices.Contains("dodge"), 30);

			Assert.Equal(dodges, choices.Contains("dodge"));
			ActionData action = cpu.locomotion.actionData;
			Assert.Equal(dodges, action.dodgeBack || action.dodgeFront || action.dodgeLeft || action.dodgeRight);
		}
	}

	[Fact]
	public void APatrollerWalksTheLevelsRoute()
	{
		PlayerBaseBehaviour cpu = Cpu(MatchType.CTH, "has_rand_obj", out List<string> choices, AIBehaviour.Patrol);

		Assert.Equal(new[] { "select_next_waypoint", "has_rand_obj" }, choices);
		Vector3 point = cpu.memory.GetVector("RandomObjective");
		Assert.Contains(point, UnityEngine.Object.FindObjectOfType<WaypointRoute>().Waypoints.Select(w => w.position));
		Assert.Equal(point, cpu.GetComponent<EnemySight>().GetTarget());
	}

	[Fact]
	public void ChasersAndPieThrowersTakeTheRivalForTarget()
	{
		foreach (var (behaviour, task, key) in new[] { (AIBehaviour.RandomChaser, "going_to_ro", "RandomObjective"),
			(AIBehaviour.TeamPieThrower, "choose_target", "EnemyTarget") })
		{
			PlayerBaseBehaviour cpu = Cpu(MatchType.CTH, task, out List<string> choices, behaviour);

			Assert.Contains(task, choices);
			Assert.Same(Human(), cpu.memory.GetBehaviour(key));
			// the rival alive, it stays the target until attacked
			Host.RunFrames(30);
			Assert.DoesNotContain("target_died", choices);
		}
	}

	[Fact]
	public void AHeadThrowerWaitsWithTheHeadThenThrowsItToItsTeammate()
	{
		PlayerBaseBehaviour cpu = Cpu(MatchType.CTH, "idle", out List<string> choices, AIBehaviour.HeadThrower, cpus: 2);
		foreach (PlayerController player in UnityEngine.Object.FindObjectsOfType<PlayerController>()) player.animator.Play("Idle", 0);
		Host.RunFrames(2);
		cpu.playerController.useHead.Grab();
		Head head = UnityEngine.Object.FindObjectOfType<Head>();
		Assert.True(Host.RunUntil(() => head.GetOwner() == cpu.playerController, 30));
		choices.Clear();

		Assert.True(Host.RunUntil(() => head.HasNoOwner(), 60 * 10));
		Assert.Equal(new[] { "look_teammate", "wait_for_teammate", "throw_to_teammate" }, choices.Distinct().Take(3));
		Assert.True(head.wasThrown);
	}

	[Fact]
	public void TrialCpusGoForTheHeadOrWhereTheTrialSendsThem()
	{
		PlayerBaseBehaviour cpu = Cpu(MatchType.CTH, "get_head", out List<string> choices, AIBehaviour.TezcatlipocaTrialer);

		Assert.IsType<TezcatlipocaTrialer>(cpu);
		Assert.Equal(new[] { "get_head" }, choices);
		Assert.Equal(cpu.common.GetVector("Head"), cpu.GetComponent<EnemySight>().GetTarget());

		cpu = Cpu(MatchType.CTH, "going_rand_obj", out choices, AIBehaviour.TargetFollower);
		Vector3 point = new Vector3(2f, 0f, 5f);
		SceneController.instance.matchController.aiDirector.AssignTargetPosition(cpu.playerController, point);
		Host.RunFrames(12);

		Assert.IsType<TargetFollowerBehaviour>(cpu);
		Assert.Equal(point, cpu.GetComponent<EnemySight>().GetTarget());
	}

	// The tree decides every 0.1 s of game time: with frames of 0.1 s each update is one decision
	static void Decide(BehaviourTree tree)
	{
		tree.Update();
	}

	static Behaviours.Task Logs(List<string> log, string name, Func<NodeResult> result)
	{
		return (agent, elapsed) => { log.Add(name); return result(); };
	}

	static BehaviourTree NewTree()
	{
		Game.Reset();
		float frame = Host.FrameTime;
		Host.FrameTime = 0.1f;
		Host.RunFrame();
		Host.FrameTime = frame;
		return new BehaviourTree(null);
	}

	[Fact]
	public void APriorityRunsItsFirstPassingChildAndAHigherOneTakesOverARunningTask()
	{
		var log = new List<string>();
		bool danger = false, blocked = true;
		BehaviourTree tree = NewTree();
		tree.CreateRoot("root");
		// a leaf written with a composite's type, as the game's behaviours write them, still runs its task
		tree.AddChild("root", "flee", NodeType.Selector_Priority, (a, e) => danger, Logs(log, "flee", () => NodeResult.Succeed));
		tree.AddChild("root", "attack", NodeType.Action, null, Logs(log, "attack", () => NodeResult.Succeed)).AddDecorator((a, e) => !blocked);
		tree.AddChild("root", "walk", NodeType.Action, null, Logs(log, "walk", () => NodeResult.Running));

		Decide(tree);
		Decide(tree);
		danger = true;
		Decide(tree);
		danger = false;
		blocked = false;
		Decide(tree);

		Assert.Equal(new[] { "walk", "walk", "flee", "attack" }, log);
	}

	[Fact]
	public void ASequenceStepsOnEachSuccessAndStartsOverAfterAFailure()
	{
		var log = new List<string>();
		bool jumping = true;
		NodeResult air = NodeResult.Running;
		BehaviourTree tree = NewTree();
		tree.CreateRoot("root");
		tree.AddChild("root", "jump_process", NodeType.Sequence, (a, e) => jumping);
		tree.AddChild("jump_process", "start", NodeType.Action, null, Logs(log, "start", () => NodeResult.Succeed));
		tree.AddChild("jump_process", "air", NodeType.Action, null, Logs(log, "air", () => air));
		tree.AddChild("jump_process", "land", NodeType.Action, null, Logs(log, "land", () => NodeResult.Succeed));
		tree.AddChild("root", "idle", NodeType.Action, null, Logs(log, "idle", () => NodeResult.Succeed));

		Decide(tree);
		Decide(tree);
		air = NodeResult.Fail;
		Decide(tree);
		Decide(tree);
		air = NodeResult.Succeed;
		Decide(tree);
		Decide(tree);
		jumping = false;
		Decide(tree);

		Assert.Equal(new[] { "start", "air", "air", "start", "air", "land", "idle" }, log);
	}

	[Fact]
	public void AProbabilityFollowsTheMidTermRollAndARandomTriesEveryChild()
	{
		var log = new List<string>();
		BehaviourTree tree = NewTree();
		int redraws = 0;
		tree.MidTermDecisions += () => redraws++;
		tree.CreateRoot("root");
		tree.AddChild("root", "select_target", NodeType.Selector_Probability);
		tree.AddChild("select_target", "attack_closest", NodeType.Action, null, Logs(log, "attack_closest", () => NodeResult.Succeed)).AddProbability(0.7f);
		tree.AddChild("select_target", "select_rand_obj", NodeType.Selector_Random).AddProbability(0.3f);
		tree.AddChild("select_rand_obj", "evade", NodeType.Action, null, Logs(log, "evade", () => NodeResult.Succeed));
		tree.AddChild("select_rand_obj", "home", NodeType.Action, null, Logs(log, "home", () => NodeResult.Succeed));
		Node extra = tree.AddChild("select_target", "extra", NodeType.Action, null, Logs(log, "extra", () => NodeResult.Succeed));
		Assert.Throws<ArgumentException>(() => extra.AddProbability(0.2f));

		tree.midTermProbability = 0.5f;
		Decide(tree);
		Assert.Equal(new[] { "attack_closest" }, log);

		log.Clear();
		tree.midTermProbability = 0.8f;
		for (int i = 0; i < 40; i++)
		{
			Decide(tree);
		}
		Assert.Contains("evade", log);
		Assert.Contains("home", log);
		Assert.DoesNotContain("attack_closest", log);

		// the roll is drawn anew every 5 s of play
		Assert.Equal(0, redraws);
		for (int i = 0; i < 20; i++)
		{
			Decide(tree);
		}
		Assert.Equal(1, redraws);
	}

	[Fact]
	public void TheMemoryBoardKeepsOneEntryPerKeyForEveryKindOfValue()
	{
		Game.Reset();
		GameObject go = new GameObject("Board");
		go.SetActive(false);
		MemoryBoard board = go.AddComponent<MemoryBoard>();
		board.keys.Add(new BlackboardEntry { keyType = BlackboardItem.Boolean, entryName = "HeadAvailable" });
		go.SetActive(true);
		MonoBehaviour enemy = new GameObject("Enemy").AddComponent<MemoryBoard>();

		Assert.False(board.GetBool("HeadAvailable"));
		board.SetValue("RandomObjective", new Vector3(1f, 0f, 2f));
		board.SetValue("RandomObjective", enemy);
		Assert.Equal(new Vector3(1f, 0f, 2f), board.GetVector("RandomObjective"));
		Assert.Same(enemy, board.GetBehaviour("RandomObjective"));
		Assert.Equal(0.5f, board.IncValue("AccumHoldingTime", 0.5f));
		Assert.Equal(1f, board.IncValue("AccumHoldingTime", 0.5f));

		board.Reset("RandomObjective");
		Assert.Equal(Vector3.zero, board.GetVector("RandomObjective"));
		Assert.Null(board.GetBehaviour("RandomObjective"));
		board.SetValue("HeadAvailable", true);
		board.Reset();
		Assert.False(board.GetBool("HeadAvailable"));
		Assert.Equal(0f, board.GetFloat("AccumHoldingTime"));
	}
}
