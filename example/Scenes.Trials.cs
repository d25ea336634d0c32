// The Tower of Trials: the trials menu (two towers of ten trial buttons in a row, "0 UIHorizontal 1" moves to the next
// trial and shows its description, difficulty and medal goals, "0 SUBMIT" plays it, "0 UICancel" goes back), the tower
// levels (the level of Scenes.Match.cs with the trial's description and result panels: "0 SUBMIT" starts the trial
// once its description shows; on the result "0 UISubmit" next trial, "0 UIStart" restart, "0 UICancel" the menu;
// the pause menu "0 START" holds the trial's NextTrial, RestartTrial and TrialSelect, each confirmed by "0 SUBMIT"),
// the Treasure Room and the trials' data (TrialsData, called by the Database fill).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Level() hands the level's GUI here before it activates the level (the trial panels the match controller finds)
	static Action<Transform> levelParts;

	public static void Trials()
	{
		UIInput();
		SetupData();
		GameObject canvas = Canvas("Trials", typeof(Trials_CanvasController));
		Trials_CanvasController trials = canvas.GetComponent<Trials_CanvasController>();
		trials.cameraController = Make("TrialsCamera", canvas.transform, typeof(TrialsCameraController)).GetComponent<TrialsCameraController>();
		trials.trialControllers = new[] { Tower(trials, TowerOfTrialsLevel.Level1), Tower(trials, TowerOfTrialsLevel.Level2) };
		trials.mainController = TrialInfo(canvas.transform);
		trials.friendsScorePanel = FriendsScores(canvas.transform);
		trials.previousTowerButton = Button(canvas, "PreviousTower", 0, trials.OnClickPreviousTower).gameObject;
		trials.nextTowerButton = Button(canvas, "NextTower", 1, trials.OnClickNextTower).gameObject;
		trials.previousTowerButton.transform.localPosition = new Vector3(0, 300, 0);
		trials.nextTowerButton.transform.localPosition = new Vector3(2000, 300, 0);
		Action(canvas, "Back", "UICancel", "COM_BCK", trials.OnClickBack);
		Activate(canvas, go =>
		{
			trials.trialControllers[1].gameObject.SetActive(false);
			trials.mainController.mainPanel.SetActive(true);
			TrialsCamera(trials.cameraController);
			FixEasings(go);
		});
	}

	// A tower: its ten trials' buttons in a row, each with its medal (hidden until won) and its lock
	static Trials_PanelController Tower(Trials_CanvasController trials, TowerOfTrialsLevel level)
	{
		GameObject panel = Ui("Tower" + ((int)level + 1), trials.transform, 0, 0, typeof(Trials_PanelController), typeof(Animator));
		Trials_PanelController tower = panel.GetComponent<Trials_PanelController>();
		Animator show = panel.GetComponent<Animator>(); // the tower's show animation, played each time it shows
		show.defaultState = "Show";
		show.events.Add(("Show", 1f, "OnShowAnimationComplete"));
		tower.totLevel = level;
		tower.canvasController = trials;
		tower.medalImages = new Image[10];
		tower.trialLocks = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			string trial = ((TrialType)((int)level * 10 + i)).ToString();
			AdvancedButton button = Button(panel, trial, i, () => trials.OnClickTrial(trial));
			Trigger(button.gameObject, UnityEngine.EventSystems.EventTriggerType.Select, () => trials.OnSelectTrial(trial));
			tower.medalImages[i] = Make("Medal", button.transform, typeof(Image)).GetComponent<Image>();
			tower.medalImages[i].gameObject.SetActive(false);
			tower.trialLocks[i] = Make("Lock", button.transform);
			if (i == 0) tower.firstSelected = button;
		}
		tower.goldMedal = new Sprite { name = "goldMedal" };
		tower.silverMedal = new Sprite { name = "silverMedal" };
		tower.bronzeMedal = new Sprite { name = "bronzeMedal" };
		return tower;
	}

	// The trial's description: title, text, difficulty stars and the medal goals; "confirm" is what starts a trial in a level
	static TrialsMain_PanelController TrialInfo(Transform parent)
	{
		GameObject info = Make("TrialInfo", parent, typeof(TrialsMain_PanelController));
		TrialsMain_PanelController main = info.GetComponent<TrialsMain_PanelController>();
		main.mainPanel = Make("MainPanel", info.transform);
		main.trialDifficulty = Make("Difficulty", main.mainPanel.transform, typeof(TrialDifficulty_PanelController)).GetComponent<TrialDifficulty_PanelController>();
		main.mainPanel.SetActive(false);
		return main;
	}

	static FriendsScore_PanelController FriendsScores(Transform parent)
	{
		FriendsScore_PanelController scores = Make("FriendsScores", parent, typeof(FriendsScore_PanelController)).GetComponent<FriendsScore_PanelController>();
		scores.rowBackgrounds = Enumerable.Range(1, 3).Select(i => Make("Row" + i, scores.transform, typeof(Image)).GetComponent<Image>()).ToArray();
		return scores;
	}

	static void TrialsCamera(TrialsCameraController camera)
	{
		camera.tot1Camera.startTransform = camera.tot1Camera.lookAtTransform = Make("Tower1View", camera.transform.parent).transform;
		camera.tot2Camera.startTransform = camera.tot2Camera.lookAtTransform = Make("Tower2View", camera.transform.parent).transform;
		camera.skybox.material = new Material((Shader)null);
	}

	// ---- the levels

	public static void TowerOfTrials() => TrialLevel("TowerOfTrials");
	public static void TowerOfTrials2() => TrialLevel("TowerOfTrials2");

	// A tower level: the match level with the trials' match controller, the trial's description and result panels,
	// and the tower's controller with its sky and banner
	static void TrialLevel(string name)
	{
		IntroOfThreePaths((SelectableLevelType)Enum.Parse(typeof(SelectableLevelType), name));
		MatchTypeSetup tri = Database.instance.GetMatchTypeSetup(MatchType.TRI);
		if (tri.matchControllerPrefab.GetComponent<MatchController>() == null)
		{
			tri.matchControllerPrefab = MatchPrefab("MatchController_TRI", typeof(MatchController_Trials), typeof(PlayerManager), typeof(AIDirector), typeof(EffectManager), typeof(ProjectileManager));
			tri.matchControllerPrefab.GetComponent<MatchController>().roundTimePrefab = MatchPrefab("RoundTime", typeof(RoundTime_CanvasController));
			AIDirectorPrefab(tri.matchControllerPrefab);
		}
		levelParts = gui =>
		{
			TrialsMain_PanelController info = TrialInfo(gui);
			Action(info.mainPanel, "Start", "UISubmit", "COM_CNT", info.OnDescriptionConfirmed);
			TrialResults(gui);
		};
		try
		{
			Level(name);
		}
		finally
		{
			levelParts = null;
		}
		Camera.main.gameObject.AddComponent<Skybox>();
		GameObject tower = Make("TowerOfTrials", typeof(TowerOfTrialsController));
		Activate(tower, go => go.GetComponent<TowerOfTrialsController>().bannerRenderer = Make("Banner", go.transform, typeof(MeshRenderer)).GetComponent<Renderer>());
	}

	// The level's intro cutscene: the flight outside, the way in (the cutscene fades in its next-to-last path and then
	// tells the level its last phase has come: the tower's inside, the Treasure Room's eyes) and the inside
	static void IntroOfThreePaths(SelectableLevelType type)
	{
		MatchPrefabs();
		LevelSetup level = Database.instance.levels.GetLevelSetup(type);
		if (level.introCutscenePrefab.GetComponent<CutsceneController>().paths.Count >= 3)
		{
			return;
		}
		level.introCutscenePrefab = MatchPrefab("IntroCutscene_" + type, typeof(CutsceneController));
		foreach (string path in new[] { "Outside", "WayIn", "Inside" })
		{
			StraightPath straight = MatchPrefab(path, level.introCutscenePrefab.transform, typeof(StraightPath)).GetComponent<StraightPath>();
			straight.duration = 1f;
			level.introCutscenePrefab.GetComponent<CutsceneController>().paths.Add(straight);
		}
	}

	// The trial's result: the medal, the score, the friends' scores and the next / restart / quit buttons
	static void TrialResults(Transform gui)
	{
		GameObject go = Make("TrialResult", gui, typeof(TrialResultPanel_Controller));
		TrialResultPanel_Controller result = go.GetComponent<TrialResultPanel_Controller>();
		result.trialResultsPanel = Make("Panel", go.transform);
		result.medalPlaceholder = Make("Medal", result.trialResultsPanel.transform, typeof(Image)).GetComponent<Image>();
		result.scoreAnimator = Make("Score", result.trialResultsPanel.transform, typeof(ScoreAnimator)).GetComponent<ScoreAnimator>();
		result.scoreAnimator.medalPlaceholder = result.medalPlaceholder.gameObject;
		result.newRecord = Make("NewRecord", result.trialResultsPanel.transform, typeof(Text)).GetComponent<Text>();
		result.newRecord.gameObject.SetActive(false);
		result.friendScoresPanel = FriendsScores(result.trialResultsPanel.transform);
		result.goldMedal = new Sprite { name = "goldMedal" };
		result.silverMedal = new Sprite { name = "silverMedal" };
		result.bronzeMedal = new Sprite { name = "bronzeMedal" };
		result.trialButtons = Ui("Buttons", result.trialResultsPanel.transform, 0, 0, typeof(EasingController));
		result.nextTrialButton = Action(result.trialButtons, "Next", "UISubmit", "RES_TRI_NXT", result.OnClickNext).gameObject;
		Action(result.trialButtons, "Restart", "UIStart", "RES_TRI_RST", result.OnClickRestart);
		Action(result.trialButtons, "Quit", "UICancel", "RES_TRI_QUT", result.OnClickQuit);
		go.AddComponent<ShownLog>().texts = result.trialButtons.GetComponentsInChildren<SimpleButton>(true) // logs the buttons as they show and go
			.Select(b => b.textPlaceholder = Make("Text", b.transform, typeof(Text)).GetComponent<Text>()).ToArray();
		result.trialButtons.SetActive(false);
		result.trialResultsPanel.SetActive(false);
	}

	// The Treasure Room: the match level with its controller, which fades the stalagmites after the intro, lets the
	// water drop once the countdown ends and rolls eyes down its two lines (an eye that reaches a player kills it; the
	// lines end in the eyes' death area, LevelParts)
	public static void TreasureRoom()
	{
		IntroOfThreePaths(SelectableLevelType.TreasureRoom);
		Level("TreasureRoom");
		// the left line's top, at the back (the right line is 18.5 to its right); its clip rolls it to the front
		GameObject eye = MatchPrefab("EyeBall", typeof(Animator));
		eye.transform.position = new Vector3(-9.25f, 0.5f, 19f);
		Animator roll = eye.GetComponent<Animator>();
		(roll.applyRootMotion, roll.defaultState) = (true, "Roll");
		roll.rootMotion["Roll"] = (null, 4f);
		roll.rootMotionDirection["Roll"] = Vector3.back;
		GameObject ball = MatchPrefab("Ball", eye.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(EyeBall_HitBoxController));
		ball.tag = Tags.EYE_BALL;
		ball.GetComponent<Rigidbody>().isKinematic = true;
		GameObject room = Make("TreasureRoom", typeof(TreasureRoomController));
		Activate(room, go =>
		{
			TreasureRoomController treasure = go.GetComponent<TreasureRoomController>();
			treasure.eyeList.objectList = new System.Collections.Generic.List<GameObject> { eye };
			treasure.stalagmitesRdr = Make("Stalagmites", go.transform, typeof(MeshRenderer)).GetComponent<Renderer>();
			treasure.stalagmitesMat = new Material((Shader)null);
			treasure.waterDrops.gameObject.SetActive(false);
		});
	}

	// ---- the data

	// Each trial's rules and medal goals: what its score counts (time in hundredths of a second, lower is better; or
	// points / time held, higher is better), the goals, the time limit, the count to reach, the CPUs and the head
	static readonly (TrialType type, bool time, int gold, int silver, int bronze, int maxTime, int reps, int enemies, AIBehaviour ai, TrialDifficulty stars)[] TrialRules =
	{
		(TrialType.KillEmAll, true, 20, 40, 60, 60, 3, 3, AIBehaviour.Idle, TrialDifficulty.OneStar),
		(TrialType.KillEmAllWithPies, true, 20, 40, 60, 60, 3, 0, AIBehaviour.Idle, TrialDifficulty.OneStar),
		(TrialType.KillingMachine, false, 10, 6, 3, 60, 99, 3, AIBehaviour.RandomPatrol, TrialDifficulty.OneStar),
		(TrialType.PieKillingMachine, false, 10, 6, 3, 60, 99, 3, AIBehaviour.RandomPatrol, TrialDifficulty.TwoStars),
		(TrialType.JumpAttackKillingMachine, false, 8, 5, 2, 60, 99, 0, AIBehaviour.RandomPatrol, TrialDifficulty.TwoStars),
		(TrialType.DashKillingMachine, false, 8, 5, 2, 60, 99, 0, AIBehaviour.Idle, TrialDifficulty.TwoStars),
		(TrialType.DeflectPies, true, 20, 40, 60, 60, 5, 2, AIBehaviour.PieThrower, TrialDifficulty.TwoStars),
		(TrialType.Escape, true, 60, 40, 20, 60, 1, 0, AIBehaviour.RandomChaser, TrialDifficulty.ThreeStars),
		(TrialType.CaptureTheHead, true, 30, 60, 90, 120, 1, 1, AIBehaviour.Basic_CTH, TrialDifficulty.ThreeStars),
		(TrialType.SkadiTrial, false, 10, 6, 3, 60, 99, 0, AIBehaviour.Idle, TrialDifficulty.ThreeStars),
		(TrialType.GrabTheHead, false, 30, 20, 10, 60, 99, 0, AIBehaviour.RandomChaser, TrialDifficulty.OneStar),
		(TrialType.AgyoTrial, false, 5, 3, 1, 60, 99, 0, AIBehaviour.Idle, TrialDifficulty.OneStar),
		(TrialType.BastetTrial, false, 10, 6, 3, 60, 99, 0, AIBehaviour.RandomChaser, TrialDifficulty.TwoStars),
		(TrialType.NamazuTrial, false, 30, 20, 10, 60, 99, 0, AIBehaviour.RandomChaser, TrialDifficulty.TwoStars),
		(TrialType.ZeusTrial, false, 10, 6, 3, 60, 99, 0, AIBehaviour.RandomPatrol, TrialDifficulty.TwoStars),
		(TrialType.GaiaTrial, true, 40, 25, 10, 60, 99, 0, AIBehaviour.RandomChaser, TrialDifficulty.TwoStars),
		(TrialType.TezcatlipocaTrial, false, 30, 20, 10, 60, 99, 0, AIBehaviour.TezcatlipocaTrialer, TrialDifficulty.ThreeStars),
		(TrialType.ItemRain, true, 40, 25, 10, 60, 99, 0, AIBehaviour.ItemThrower, TrialDifficulty.ThreeStars),
		(TrialType.KillEmInTeam, false, 10, 6, 3, 90, 99, 0, AIBehaviour.Basic_FFA, TrialDifficulty.ThreeStars),
		(TrialType.MasterOfItems, false, 10, 6, 3, 90, 99, 0, AIBehaviour.ItemThrower, TrialDifficulty.ThreeStars),
	};

	// The god whose head a trial is played with
	static readonly (TrialType type, HeadType head, bool bases)[] TrialHeads =
	{
		(TrialType.CaptureTheHead, HeadType.Bastet, true), (TrialType.SkadiTrial, HeadType.Skadi, false), (TrialType.GrabTheHead, HeadType.Bastet, false),
		(TrialType.AgyoTrial, HeadType.Agyo, false), (TrialType.BastetTrial, HeadType.Bastet, false), (TrialType.NamazuTrial, HeadType.Namazu, false),
		(TrialType.ZeusTrial, HeadType.Zeus, false), (TrialType.GaiaTrial, HeadType.Gaia, false), (TrialType.TezcatlipocaTrial, HeadType.Tezcatlipoca, false),
	};

	// What the Database's trial and unlockable assets hold: each trial's handler prefab (its Trial_ class with the
	// spawn points it spawns its own CPUs on), HUD, timer banner and profile; the unlockables won by gold medals
	// (Badb's head at 3, the second tower at 5, the tower arena at 10, Mr. AI at 20) and by matches played (the Flag's
	// head at 3, the Vulcano level at 5); the panel that shows an unlock and its accept
	public static void TrialsData(GameObject db)
	{
		SpawnDataProfile spawnData = SpawnData("Trials");
		GameObject[] cpuSpawns = spawnData.spawnConfigs.Last().teamSpawnConfigs.SelectMany(t => t.teamSpawnPrefabs).ToArray();
		// and a row at the back for the trials that spawn more CPUs, up to their handler's maximumCpus
		GameObject[] moreSpawns = Enumerable.Range(0, 8).Select(i =>
		{
			GameObject spawn = MatchPrefab("SpawnPoint", typeof(SpawnPoint));
			spawn.transform.position = new Vector3(2f * i - 7f, 0f, -6f);
			MatchPrefab("Player", spawn.transform);
			MatchPrefab("Base", spawn.transform);
			return spawn;
		}).ToArray();
		spawnData.spawnConfigs.Add(new SpawnConfig { name = "1", teamSpawnConfigs = spawnData.spawnConfigs[0].teamSpawnConfigs.Take(1).ToList() });
		GameObject hud = Asset("TrialHUD", typeof(HUDController));
		GameObject timer = Asset("TrialTimer", typeof(HUDController));
		Part("Banner", timer.transform, typeof(Timer_Banner_PanelController));
		Filled(timer);
		foreach (TrialSetup trial in db.GetComponent<TrialsSetup>().trials)
		{
			var rules = TrialRules.Single(r => r.type == trial.type);
			var head = TrialHeads.FirstOrDefault(h => h.type == trial.type);
			bool hasHead = TrialHeads.Any(h => h.type == trial.type);
			trial.handler = Asset("Trial_" + trial.type, Type.GetType("Trial_" + trial.type + ", Assembly-CSharp"));
			TrialHandler handler = trial.handler.GetComponent<TrialHandler>();
			handler.spawnDataProfile = spawnData;
			int cpus = (handler.GetType().GetField("maximumCpus")?.GetValue(handler) as int?) ?? 0;
			handler.spawnPointsPrefabs = cpuSpawns.Concat(moreSpawns).Take(Math.Max(cpus, cpuSpawns.Length)).ToArray();
			trial.hudPrefab = hud;
			TrialProfile p = trial.profile;
			p.name = trial.name;
			p.trial = trial.type;
			p.timerPrefab = timer;
			p.route = p.props = null;
			p.sortMethod = rules.time && rules.gold < rules.bronze ? SortMethod.ASC : SortMethod.Descending;
			p.leaderboardEntryType = rules.time ? LeaderboardEntryType.Milliseconds : LeaderboardEntryType.Numeric;
			(p.goldThreshold, p.silverThreshold, p.bronzeThreshold) = (rules.gold, rules.silver, rules.bronze);
			(p.maxTime, p.repetitions, p.numOfEnemies, p.behaviour, p.difficulty) = (rules.maxTime, rules.reps, rules.enemies, rules.ai, rules.stars);
			(p.needsHead, p.head, p.needsBases) = (hasHead, head.head, head.bases);
			p.numOfPies = ItemAmount.Infinite;
			p.requiresProps = trial.type == TrialType.BastetTrial; // the line to carry Bastet's head over
			p.props = p.requiresProps ? Asset("BastetLine", typeof(BoxCollider), typeof(CursBastette_LineArea)) : null;
			if (handler is Trial_BastetTrial bastet)
			{
				// the line, a trigger across the floor, moves between its marks either side of the head
				p.props.GetComponent<Collider>().isTrigger = true;
				p.props.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 20f);
				bastet.leftMarkPosition.localPosition = new Vector3(-8f, 0f, 0f);
				bastet.rightMarkPosition.localPosition = new Vector3(8f, 0f, 0f);
			}
			p.refillItems = true;
		}
		foreach (UnlockableSetup unlockable in db.GetComponent<UnlockablesSetup>().unlockables)
		{
			int gold = Array.IndexOf(new[] { UnlockableType.Badb, UnlockableType.TowerMedium, UnlockableType.TowerLevel, UnlockableType.MrAI }, unlockable.type);
			unlockable.unlockMode = gold >= 0 ? UnlockModeType.GoldTrials : UnlockModeType.MatchesPlayed;
			int matches = Array.IndexOf(new[] { UnlockableType.Flag, UnlockableType.Vulcano }, unlockable.type);
			unlockable.amountToUnlock = gold >= 0 ? new[] { 3, 5, 10, 20 }[gold] : matches >= 0 ? new[] { 3, 5 }[matches] : unlockable.amountToUnlock;
		}
		foreach (TeamSetup team in db.GetComponent<TeamsSetup>().teams.Where(t => !t.selectable.Contains(MatchType.TRI)))
		{
			team.selectable = team.selectable.Append(MatchType.TRI).ToArray();
		}
		GameObject unlocks = Make("Unlocks", db.transform.parent, typeof(Canvas));
		GameObject panel = Make("UnlockPanel", unlocks.transform, typeof(RectTransform), typeof(EasingController), typeof(UnlockPanelController));
		panel.GetComponent<EasingController>().targetToAnimate = panel;
		unlocks.AddComponent<ShownLog>().texts = new[] { panel.GetComponent<UnlockPanelController>().txtTitle = Make("Title", panel.transform, typeof(Text)).GetComponent<Text>() }; // logs the unlock as it shows and closes
		Action(panel, "Accept", "UISubmit", "COM_CNT", panel.GetComponent<UnlockPanelController>().Disable); // "0 SUBMIT" closes it
	}
}
