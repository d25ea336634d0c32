// A local match: the level scenes (one builder for every playable level) and the prefabs the Database's setups hand
// the match: each mode's match controller, the HUDs, the intro cutscene, the bases, the spawn points, the head.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public static void EgyptianPyramid() => Level("EgyptianPyramid");
	public static void ForestRuins() => Level("ForestRuins");
	public static void JapaneseGarden() => Level("JapaneseGarden");
	public static void VikingVillage() => Level("VikingVillage");
	public static void TropicalIsland() => Level("TropicalIsland");
	public static void SkyCity() => Level("SkyCity");
	public static void Vulcano() => Level("Vulcano");
	public static void AztecPyramid() => Level("AztecPyramid");
	public static void SwitchPlinth() => Level("SwitchPlinth");

	// A playable level: the scene controller with its spawner, the world, the cameras and the GUI canvases, under one root
	// so that each Awake finds the others as in a loaded Unity scene
	public static void Level(string name)
	{
		UIInput();
		MatchPrefabs();
		StandaloneMatch((SelectableLevelType)Enum.Parse(typeof(SelectableLevelType), name));

		GameObject level = Make(name, typeof(FairModeManager));
		Transform root = level.transform;
		GameObject scene = Make("SceneController", root, typeof(SceneController), typeof(Spawner));
		GameObject world = Make("World", root, typeof(DynamicObjectsController));
		world.tag = Tags.WORLD;
		foreach (string part in new[] { "audioClips", "effects", "players", "projectors", "props" })
		{
			Make(part, world.transform);
		}
		// the ground the players stand on, and below it the area a fall out of the level ends in
		BoxCollider ground = Make("Ground", world.transform, typeof(BoxCollider)).GetComponent<BoxCollider>();
		ground.gameObject.layer = LayerMask.NameToLayer("GroundCollision");
		ground.center = new Vector3(0f, -0.5f, 0f);
		ground.size = new Vector3(40f, 1f, 40f);
		BoxCollider fall = Make("DeathArea", world.transform, typeof(BoxCollider), typeof(DeathArea)).GetComponent<BoxCollider>();
		fall.isTrigger = true;
		fall.center = new Vector3(0f, -10f, 0f);
		fall.size = new Vector3(200f, 2f, 200f);
		AIPoints(world.transform);
		LevelParts(name, world.transform);

		GameObject cameras = Make("Cameras", root, typeof(CameraController));
		GameObject main = Make("MainCamera", cameras.transform, typeof(Camera), typeof(MidPointCamera), typeof(CameraShake),
			typeof(UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration), typeof(UnityStandardAssets.ImageEffects.DepthOfField),
			typeof(UnityStandardAssets.ImageEffects.Blur));
		main.tag = Tags.MAIN_CAMERA;

		GameObject gui = Make("GUI", root, typeof(Canvas));
		gui.tag = Tags.GUI;
		GameObject announcements = Make("Announcements", gui.transform, typeof(Announcements_CanvasController), typeof(EndTimerController));
		announcements.tag = Tags.ANNOUNCEMENTS;
		// the end timer's panel holds the kill time panel, and that its texts and bars: hiding them hides these
		EndTimerController endTimer = announcements.GetComponent<EndTimerController>();
		endTimer.mainPanel = Make("EndTimerPanel", announcements.transform);
		endTimer.killTimePanel = Make("KillTimePanel", endTimer.mainPanel.transform);
		endTimer.killTimerBar = Make("KillTimerBar", endTimer.killTimePanel.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
		endTimer.holdTimerGlowBar = Make("HoldTimerGlowBar", endTimer.killTimePanel.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
		endTimer.killTimeText = Make("KillTimeText", endTimer.killTimePanel.transform, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
		endTimer.killTimeCountdownText = Make("KillTimeCountdownText", endTimer.killTimePanel.transform, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
		announcements.AddComponent<ShownLog>().texts = new[] { endTimer.killTimeText, endTimer.killTimeCountdownText }; // logs the kill time as it shows and goes
		Announcements_CanvasController a = announcements.GetComponent<Announcements_CanvasController>();
		a.placeholderTopBounce = Eased("TopBounce", announcements.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
		a.placeholderTopSliding = Eased("TopSliding", announcements.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
		a.placeholderMidScale = Eased("MidScale", announcements.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
		a.placeholderBot = Eased("Bot", announcements.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
		a.scorePanel = Eased("ScorePanel", announcements.transform);
		foreach (TMPro.TextMeshProUGUI top in new[] { a.placeholderTopBounce, a.placeholderTopSliding })
		{
			top.GetComponent<EasingController>().FromComponentToTarget = new EasingData { initialDelay = 3f }; // a point's or round's score stays three seconds
		}
		a.winBannerPanel = Eased("WinBanner", announcements.transform);
		Make("StartTimer", gui.transform, typeof(StartTimer_CanvasController));
		Make("IntroEffects", gui.transform, typeof(IntroEffects_CanvasController)).tag = Tags.INTRO_EFFECTS;
		Make("MatchInfoPanel", Make("MatchInfo", gui.transform, typeof(MatchInfoController)).transform, typeof(MatchInfoPanelController));
		Results_CanvasController results = Make("Results", gui.transform, typeof(Results_CanvasController)).GetComponent<Results_CanvasController>();
		results.playerPanels = Make("PlayerPanels", results.transform);
		results.playerResultsPanels = new List<PlayerResults_PanelController>();
		results.buttonsPanel = Make("Buttons", results.transform, typeof(RectTransform), typeof(EasingController));
		results.easingButtonsPanel = results.buttonsPanel.GetComponent<EasingController>();
		results.replayButton = Action(results.buttonsPanel, "Replay", "UISubmit", "PAU_RSM", results.OnClickReplay);
		results.levelSelectButton = Action(results.buttonsPanel, "LevelSelect", "UICancel", "PAU_LSC", results.OnClickMatchSettings);
		results.titleButton = Action(results.buttonsPanel, "Title", "UIStart", "PAU_TSC", results.OnClickTitleScreen);
		for (int i = 0; i < 4; i++)
		{
			GameObject card = Make("Player" + (i + 1), results.playerPanels.transform, typeof(PlayerResults_PanelController));
			foreach (Type part in new[] { typeof(MatchResultsCardController), typeof(MatchStatsCardController), typeof(MatchReadyCardController), typeof(IconTextTuple) })
			{
				Make(part.Name, card.transform, part).SetActive(part == typeof(IconTextTuple));
			}
			results.playerResultsPanels.Add(card.GetComponent<PlayerResults_PanelController>());
			ResultsCard(card.GetComponent<PlayerResults_PanelController>());
		}
		results.buttonsPanel.SetActive(false);
		GameObject pause = Make("Pause", gui.transform, typeof(Pause_CanvasController));
		foreach (Type panel in new[] { typeof(PauseMain_PanelController), typeof(MatchSettingsOverlay_PanelController),
			typeof(NextTrialOverlay_PanelController), typeof(RestartMatchOverlay_PanelController), typeof(RestartPointOverlay_PanelController),
			typeof(ReturnToTitleOverlay_PanelController), typeof(RestartTrialOverlay_PanelController), typeof(TrialSelectOverlay_PanelController) })
		{
			GameObject p = Panel(pause, panel.Name, panel);
			foreach (string choice in new[] { "Confirm", "Cancel" }.Where(c => panel.GetMethod("OnClick" + c) != null))
			{
				Button(p, choice, choice == "Confirm" ? 0 : 1, (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), p.GetComponent(panel), "OnClick" + choice))
					.isDefaultButton = choice == "Confirm"; // selected as the panel shows: "0 SUBMIT" confirms
			}
		}
		Pause_CanvasController pauseCanvas = pause.GetComponent<Pause_CanvasController>();
		PauseMain_PanelController pauseMain = pause.GetComponentInChildren<PauseMain_PanelController>(true);
		pauseMain.firstSelected = Button(pauseMain.gameObject, "Resume", 0, pauseCanvas.OnClickResume);
		pauseMain.restartPoint = Button(pauseMain.gameObject, "RestartPoint", 1, pauseCanvas.OnClickRestartPoint).gameObject;
		pauseMain.restartMatch = Button(pauseMain.gameObject, "RestartMatch", 2, pauseCanvas.OnClickRestartMatch).gameObject;
		Button(pauseMain.gameObject, "PauseOptions", 3, pauseCanvas.OnClickOptions);
		pauseMain.levelSelect = Button(pauseMain.gameObject, "PauseLevelSelect", 4, pauseCanvas.OnClickMatchSettings).gameObject;
		// a trial's buttons, in the places of the match's buttons they stand for
		pauseMain.nextTrial = Button(pauseMain.gameObject, "NextTrial", 1, pauseCanvas.OnClickNextTrial).gameObject;
		pauseMain.restartTrial = Button(pauseMain.gameObject, "RestartTrial", 2, pauseCanvas.OnClickRestartTrial).gameObject;
		pauseMain.trialSelect = Button(pauseMain.gameObject, "TrialSelect", 4, pauseCanvas.OnClickTrialSelect).gameObject;
		Button(pauseMain.gameObject, "TitleScreen", 5, pauseCanvas.OnClickTitleScreen);
		pauseCanvas.optionsPanel = Options(pause, pauseCanvas.ReturnToPauseMenuFromOptions);
		DebugTools(gui.transform);

		levelParts?.Invoke(gui.transform);
		Activate(level, go =>
		{
			scene.GetComponent<SceneController>().sceneType = SceneType.Playable;
			scene.GetComponent<SceneController>().spawner = scene.GetComponent<Spawner>();
			scene.GetComponent<Spawner>().headOutOfCameraPrefab = MatchPrefab("HeadOutOfCamera");
			scene.GetComponent<Spawner>().itemSpawnerPrefab = MatchPrefab("ItemSpawner", typeof(BoxCollider), typeof(ItemSpawner));
			scene.GetComponent<Spawner>().itemSpawnerPrefab.GetComponent<BoxCollider>().isTrigger = true; // a player walks in to take the item
			DynamicObjectsController d = world.GetComponent<DynamicObjectsController>();
			d.audioClips = world.transform.Find("audioClips"); d.effects = world.transform.Find("effects"); d.players = world.transform.Find("players");
			d.projectors = world.transform.Find("projectors"); d.props = world.transform.Find("props");
			cameras.GetComponent<CameraController>().mainCamera = main.GetComponent<Camera>();
			cameras.GetComponent<CameraController>().followablePrefab = FollowablePrefab();
			a.messageWindows = Parts<TeamMessageWindow>(announcements.transform, "MessageWindow", false, typeof(TMPro.TextMeshProUGUI), typeof(TeamMessageRow));
			for (int i = 0; i < 4; i++)
			{
				a.messageWindows[i].teamColor = (TeamColor)i;
				a.messageWindows[i].row = a.messageWindows[i].GetComponent<TeamMessageRow>(); // each window writes on its own row
			}
			a.placeholdersScores = Parts<TMPro.TextMeshProUGUI>(a.scorePanel.transform, "Score", true);
			FixEasings(go);
		});
	}

	// A UI part that eases in and out (the RectTransform the EasingController moves)
	static GameObject Eased(string name, Transform parent, params Type[] with)
	{
		return Make(name, parent, new[] { typeof(RectTransform), typeof(EasingController) }.Concat(with).ToArray());
	}

	// One part for each team, each under its own panel (the panel the game hides for a team with no players)
	static T[] Parts<T>(Transform parent, string name, bool active, params Type[] with) where T : Component
	{
		return Enumerable.Range(0, 4).Select(i =>
		{
			GameObject part = Make(name + (TeamColor)i, Make(name + "Panel" + (TeamColor)i, parent).transform, new[] { typeof(T) }.Concat(with).ToArray());
			part.SetActive(active);
			foreach (Component c in part.GetComponents<Component>())
			{
				Serialize(c, part, 0);
			}
			return part.GetComponent<T>();
		}).ToArray();
	}

	// A level loaded by itself (a try or a test) plays the match the settings hold, on this level, with two players if none were chosen
	static void StandaloneMatch(SelectableLevelType level)
	{
		MatchSettings settings = MatchSettings.instance;
		LevelSetup levelSetup = Database.instance.levels.GetLevelSetup(level);
		if (settings.levelSetup != levelSetup)
		{
			settings.SetLevelSettings(settings.headSetup ?? Database.instance.heads.GetHeadSetup(levelSetup.defaultHead), levelSetup);
		}
		if (settings.IsPlayerConfigAvailable())
		{
			return;
		}
		Teams teams = new Teams();
		var players = new List<PlayerSetup>();
		foreach (TeamColor color in new[] { TeamColor.Red, TeamColor.Blue })
		{
			TeamData team = teams.AddTeam(Database.instance.teams.GetTeamSetup(color));
			bool human = color == TeamColor.Red;
			InputSetup input = new InputSetup { playerId = human ? 0 : -1 };
			PlayerNumber number = (PlayerNumber)(players.Count + 1);
			PlayerSetup player = new PlayerSetup(human ? PlayerType.Human : PlayerType.CPU, number, number.ToString(),
				Database.instance.characters.characters[0], input, team.teamSetup, human ? AIBehaviour.None : AIHelpers.GetDefaultBehaviour(settings.matchType), AILevel.Easy);
			team.AddPlayer(player);
			players.Add(player);
		}
		settings.SetPlayers(players, teams);
	}

	// The default match settings asset: a last man standing round is one point
	static void MatchProfile(MatchSettingsProfile profile)
	{
		profile.lmsModeSettings.points = 1;
		profile.modeSettings = profile.cthModeSettings;
	}

	// ---- prefabs the Database's setups hand the match

	static void MatchPrefabs()
	{
		Database db = Database.instance;
		if (db.matchTypes.matchTypes.First().matchControllerPrefab.GetComponent<MatchController>() != null)
		{
			return;
		}
		GameplayAssets();
		MatchAudio();
		GameObject head = MatchPrefab("Head", typeof(Rigidbody), typeof(BoxCollider), typeof(BobUpDown), typeof(Restart), typeof(Head), typeof(HeadController), typeof(LocomotionHead));
		MatchPrefab("NavAgent", head.transform, typeof(UnityEngine.AI.NavMeshAgent));
		GameObject projector = MatchPrefab("HeadProjector", typeof(ScalableProjector));
		foreach (HeadSetup setup in db.heads.heads.Where(h => h.objectPrefab.GetComponent<HeadController>() == null))
		{
			setup.objectPrefab = head;
			setup.projectorPrefab = projector;
		}
		GameObject spawnModel = MatchPrefab("SpawnModel", typeof(ColorFader));
		MatchPrefab("Center", MatchPrefab("Model", spawnModel.transform).transform, typeof(MeshRenderer));
		foreach (SpawnModelSetup setup in db.spawnModels.spawnModels)
		{
			setup.model = spawnModel;
		}
		var controllers = new Dictionary<MatchType, Type>
		{
			{ MatchType.CTH, typeof(MatchController_CTH) }, { MatchType.KOH, typeof(MatchController_KOH) },
			{ MatchType.LMS, typeof(MatchController_LMS) }, { MatchType.HHS, typeof(MatchController_HHS) },
		};
		GameObject hud = HUD("HUD");
		GameObject hud2 = HUD("HUD_HeadMeter");
		HeadMeter_EasingAnimator meter = MatchPrefab("HeadMeter", hud2.transform, typeof(RectTransform), typeof(EasingController), typeof(HeadMeter_EasingAnimator)).GetComponent<HeadMeter_EasingAnimator>();
		meter.ecController = meter.GetComponent<EasingController>();
		meter.ecController.targetToAnimate = meter.gameObject;
		meter.headMeters = new[] { MatchPrefab("Meter", meter.transform, typeof(HeadMeter_Controller)).GetComponent<HeadMeter_Controller>() };
		foreach (MatchTypeSetup setup in db.matchTypes.matchTypes)
		{
			if (controllers.TryGetValue(setup.type, out Type controller))
			{
				setup.matchControllerPrefab = MatchPrefab("MatchController_" + setup.type, controller, typeof(PlayerManager), typeof(AIDirector), typeof(EffectManager), typeof(ProjectileManager));
				setup.matchControllerPrefab.GetComponent<MatchController>().roundTimePrefab = MatchPrefab("RoundTime", typeof(RoundTime_CanvasController));
				AIDirectorPrefab(setup.matchControllerPrefab);
			}
			setup.hudPrefab = hud;
			setup.hud2Prefab = setup.type == MatchType.KOH ? hud2 : hud;
		}

		GameObject intro = MatchPrefab("IntroCutscene", typeof(CutsceneController));
		CutsceneController cutscene = intro.GetComponent<CutsceneController>();
		foreach (string path in new[] { "Path1", "Path2" })
		{
			GameObject p = MatchPrefab(path, intro.transform, typeof(StraightPath));
			p.GetComponent<StraightPath>().duration = 1f;
			cutscene.paths.Add(p.GetComponent<StraightPath>());
		}

		GameObject bases = MatchPrefab("Bases");
		foreach (TeamColor color in new[] { TeamColor.Red, TeamColor.Blue, TeamColor.Green, TeamColor.Yellow })
		{
			GameObject plinth = MatchPrefab("Base_" + color, bases.transform);
			plinth.transform.position = new Vector3((int)color % 2 == 0 ? -10f : 10f, 0f, (int)color / 2 * 6f); // each team's side, as its spawns
			GameObject score = MatchPrefab("Base", plinth.transform, typeof(BoxCollider), typeof(Base), typeof(BaseBehaviour));
			score.GetComponent<Base>().teamColor = color;
			score.GetComponent<BoxCollider>().isTrigger = true; // the area a carrier scores in
			score.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			MatchPrefab("MountedHead", plinth.transform, typeof(BobUpDown), typeof(MountedHead));
			score.GetComponent<BaseBehaviour>().torches = Enumerable.Range(0, 2).Select(i => MatchPrefab("MountedTorch" + i, plinth.transform, typeof(MountedTorch)).GetComponent<MountedTorch>()).ToArray(); // the plinth's two torches
		}

		Color32[] colors = { new Color32(220, 40, 40, 255), new Color32(40, 80, 220, 255), new Color32(40, 180, 60, 255), new Color32(230, 200, 40, 255) };
		foreach (TeamSetup team in db.teams.teams)
		{
			Color32 color = colors[(int)team.teamColor];
			team.color = color;
			team.uiColors = new UIColors(color, color, color);
			team.selectable = (MatchType[])Enum.GetValues(typeof(MatchType));
			team.spawnColors.teamColors = Enumerable.Repeat((Color)color, 4).ToList();
		}

		foreach (LevelSetup level in db.levels.levels)
		{
			level.introCutscenePrefab = intro;
			level.basesPrefab = bases;
			level.CTHSpawnData = SpawnData("CTH");
			level.KOHSpawnData = SpawnData("KOH");
			level.FFASpawnData = SpawnData("FFA");
		}
	}

	// The HUD: a banner for each team, shown for the teams that play
	static GameObject HUD(string name)
	{
		GameObject hud = MatchPrefab(name, typeof(HUDController));
		hud.GetComponent<HUDController>().banners = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject banner = MatchPrefab("Banner" + (TeamColor)i, hud.transform, typeof(RectTransform), typeof(EasingController), typeof(Banner_PanelController));
			banner.GetComponent<Banner_PanelController>().teamColor = (TeamColor)i;
			banner.GetComponent<EasingController>().targetToAnimate = banner;
			return banner.GetComponent<EasingController>();
		}).ToArray();
		return hud;
	}

	// Sound: every clip profile of the Assets lists holds a blank clip, played through a prefab with an AudioSource
	static void MatchAudio()
	{
		AudioManager audio = GameManager.instance.audioManager;
		audio.announcerClipPrefab = audio.musicClipPrefab = audio.sfxClipPrefab = MatchPrefab("Clip", typeof(AudioSource));
		Assets assets = GameManager.instance.GetComponent<Assets>();
		foreach (object list in typeof(Assets).GetFields().Select(f => f.GetValue(assets)).Where(l => l != null))
		{
			foreach (AudioClipProfile profile in list.GetType().GetFields().Select(f => f.GetValue(list)).OfType<AudioClipProfile>().Where(p => p.clips.Count == 0))
			{
				profile.clips.Add(new AudioClip { name = profile.name });
			}
		}
	}

	// Spawn points for every formation of up to four teams of up to four players, a head spawn and two item spawns
	static SpawnDataProfile SpawnData(string name)
	{
		SpawnDataProfile data = ScriptableObject.CreateInstance<SpawnDataProfile>();
		data.name = name;
		data.spawnConfigs = new List<SpawnConfig>();
		foreach (string formation in new[] { "1_1", "2_2", "1_1_1", "1_1_1_1", "2_1", "1_2", "3_1", "1_3", "2_1_1", "1_2_1", "1_1_2" })
		{
			SpawnConfig config = new SpawnConfig { name = formation, teamSpawnConfigs = new List<TeamSpawnConfig>() };
			string[] sizes = formation.Split('_');
			for (int t = 0; t < sizes.Length; t++)
			{
				TeamSpawnConfig team = new TeamSpawnConfig { name = "Team" + t, teamSpawnPrefabs = new List<GameObject>() };
				for (int p = 0; p < int.Parse(sizes[t]); p++)
				{
					GameObject spawn = MatchPrefab("SpawnPoint", typeof(SpawnPoint));
					spawn.transform.position = new Vector3(t % 2 == 0 ? -6 : 6, 0, (t / 2) * 6 + p * 2);
					MatchPrefab("Player", spawn.transform);
					MatchPrefab("Base", spawn.transform);
					team.teamSpawnPrefabs.Add(spawn);
				}
				config.teamSpawnConfigs.Add(team);
			}
			data.spawnConfigs.Add(config);
		}
		GameObject head = MatchPrefab("HeadSpawn", typeof(SpawnPointHead));
		head.transform.position = new Vector3(0f, 0f, 3f); // off the origin: the AI takes a zero point for no target
		head.GetComponent<SpawnPointHead>().headSpotPivot = MatchPrefab("HeadSpot", head.transform).transform;
		data.headSpawnPointPrefab = head;
		data.itemSpawnpoints = new[] { MatchPrefab("ItemSpot1"), MatchPrefab("ItemSpot2") };
		data.itemSpawnpoints[0].transform.position = new Vector3(-4f, 0f, -5f);
		data.itemSpawnpoints[1].transform.position = new Vector3(4f, 0f, 9f);
		return data;
	}

	// A prefab as an asset: never active in a scene, its serialized fields filled as Unity's serializer would
	static GameObject MatchPrefab(string name, params Type[] components) => MatchPrefab(name, null, components);

	static GameObject MatchPrefab(string name, Transform parent, params Type[] components)
	{
		GameObject go = Host.CreatePrefab(name, parent);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			Serialize(c, go, 0);
		}
		return go;
	}
}
