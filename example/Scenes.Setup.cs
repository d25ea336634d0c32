// The flow before a level: the game mode select (its buttons in a row: CTH, KOH, LMS, HHS, Trials), the player select
// (four cards: "N START" joins player N, "N UIHorizontal 1" steps the character, "N UIVertical -1" then
// "N UIHorizontal 1" steps the team, "N SUBMIT" readies, and once all are ready "N SUBMIT" goes on; holding RESET
// and pressing a CPU colour adds a CPU), the level select (the map slider "0 UIHorizontal 1", next "0 UIStart",
// match settings "0 Settings", play "0 UISubmit" on the head panel) and the loading scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	public static readonly string[] CpuActions = { "CPURed", "CPUBlue", "CPUGreen", "CPUYellow" };

	public static void GameModeSelect()
	{
		UIInput();
		SetupData();
		GameObject canvas = Canvas("GameModeSelect", typeof(GameModeSelectController));
		GameModeSelectController modes = canvas.GetComponent<GameModeSelectController>();
		GameObject panel = Ui("Modes", canvas.transform, 0, 0, typeof(GameModeSelect_PanelController));
		GameModeSelect_PanelController buttons = modes.panelController = panel.GetComponent<GameModeSelect_PanelController>();
		buttons.canvasController = modes;
		buttons.gameModeButtons = new[]
		{
			Button(panel, "CaptureTheHead", 0, modes.OnClickCaptureTheHead),
			Button(panel, "KingOfTheHead", 1, modes.OnClickKingOfTheHead),
			Button(panel, "LastManStanding", 2, modes.OnClickLastManStanding),
			Button(panel, "Headhunters", 3, modes.OnClickHeadhunters),
			Button(panel, "Trials", 4, modes.OnClickTrials),
		};
		ModeTexts(modes);
		Activate(canvas, FixEasings);
	}

	public static void PlayerSelect()
	{
		UIInput();
		SetupData();
		GameObject canvas = Canvas("PlayerSelect", typeof(PlayerSelect_CanvasController));
		PlayerSelect_CanvasController select = canvas.GetComponent<PlayerSelect_CanvasController>();
		select.playerPanels = Enumerable.Range(0, 4).Select(i => Card(select, i)).ToArray();
		Activate(canvas, go => select.allReadyPanel.SetActive(false));
		Sounds();
	}

	// A player card: waiting, CPU colours, settings (character, team, profile; ready and back) and ready (back)
	static Player_PanelNavigator Card(PlayerSelect_CanvasController select, int index)
	{
		GameObject card = Ui("Player" + (index + 1), select.transform, 300 * index, 0, typeof(Player_PanelNavigator));
		Player_PanelNavigator nav = card.GetComponent<Player_PanelNavigator>();
		nav.canvasController = select;
		nav.waitingPanel = Ui("Waiting", card.transform, 0, 0, typeof(Waiting_PanelController)).GetComponent<Waiting_PanelController>();
		nav.waitingPanel.mainPanel = nav;
		nav.aiWaitingPanel = Ui("AddCPU", card.transform, 0, 0, typeof(AITeams_PanelController)).GetComponent<AITeams_PanelController>();
		nav.aiWaitingPanel.cpuTeams = new[] { nav.OnRedCPU, nav.OnBlueCPU, (UnityAction)nav.OnGreenCPU, nav.OnYellowCPU }
			.Select((call, i) => Action(nav.aiWaitingPanel.gameObject, CpuActions[i], CpuActions[i], "", call)).ToArray();
		Settings_PanelController settings = nav.settingsPanel = Ui("Settings", card.transform, 0, 0, typeof(Settings_PanelController)).GetComponent<Settings_PanelController>();
		settings.mainPanel = nav;
		settings.characterSelector = Ui("Character", settings.transform, 0, 0, typeof(PrevNextSelectorCharacter)).GetComponent<PrevNextSelectorCharacter>();
		settings.teamSelector = Ui("Team", settings.transform, 0, -50, typeof(PrevNextSelectorTeam)).GetComponent<PrevNextSelectorTeam>();
		settings.profileSelector = Ui("Profile", settings.transform, 0, 50, typeof(PrevNextSelectorProfile)).GetComponent<PrevNextSelectorProfile>();
		nav.readyButton = settings.readyButton = Action(settings.gameObject, "Ready", "UISubmit", "", settings.OnClickReady);
		settings.backButton = Action(settings.gameObject, "Back", "UICancel", "", settings.OnClickCancel);
		nav.readyPanel = Ui("Ready", card.transform, 0, 0, typeof(Ready_PanelController)).GetComponent<Ready_PanelController>();
		nav.readyPanel.mainPanel = nav;
		nav.readyPanel.backButton = Action(nav.readyPanel.gameObject, "Back", "UICancel", "", nav.readyPanel.OnClickCancel);
		return nav;
	}

	public static void LevelSelect()
	{
		UIInput();
		SetupData();
		GameObject canvas = Canvas("LevelSelect", typeof(Difficulty_PanelController));
		// the map starts before the canvas, which shows the level the map chose
		GameObject main = Ui("Main", canvas.transform, 0, 0, typeof(LevelSelect_MainPanelController), typeof(MapLocations));
		LevelSelect_CanvasController select = canvas.AddComponent<LevelSelect_CanvasController>();
		select.difficulty = canvas.GetComponent<Difficulty_PanelController>();
		select.pictureRenderer = Make("Picture", canvas.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		select.camera = Make("Camera", canvas.transform, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.Blur)).GetComponent<Camera>();
		// the buttons first, so that a panel closing by a press doesn't reach them in the same frame
		select.buttonsPanel = Ui("Buttons", canvas.transform, 0, -300);
		Action(select.buttonsPanel, "Next", "UISubmit", "", select.OnClickNext);
		Action(select.buttonsPanel, "MatchSettings", "Settings", "", select.OnClickMatchSettings);
		Action(select.buttonsPanel, "Back", "UICancel", "", select.OnClickBack);

		LevelSelect_MainPanelController levels = select.mainController = main.GetComponent<LevelSelect_MainPanelController>();
		levels.canvasController = main.GetComponent<MapLocations>().matchSettingsController = select;
		levels.locationHandler = main.GetComponent<MapLocations>();
		select.firstButton = levels.levelSelector = Ui("Level", main.transform, 0, 0, typeof(AdvancedSlider)).GetComponent<AdvancedSlider>();
		levels.levelSelector.wholeNumbers = true;
		levels.levelSelector.onValueChanged.AddListener(v => levels.OnMapLocationModified());

		GameObject customize = Ui("Customize", canvas.transform, 0, 0, typeof(LevelSelect_CustomizePanelController));
		LevelSelect_CustomizePanelController heads = select.customizeController = customize.GetComponent<LevelSelect_CustomizePanelController>();
		heads.canvasController = select;
		select.firstCustomizeButton = heads.headSelector = Ui("Head", customize.transform, 0, 0, typeof(AdvancedSlider)).GetComponent<AdvancedSlider>();
		heads.headSelector.wholeNumbers = true;
		heads.headSelector.onValueChanged.AddListener(v => heads.OnChangeHead());
		customize.AddComponent<ShownLog>().texts = new[] { heads.headDescription = Make("Description", customize.transform, typeof(Text)).GetComponent<Text>() }; // logs the head shown
		Action(customize, "Play", "UIStart", "", select.OnClickPlay);
		Action(customize, "Back", "UICancel", "", select.OnClickBackFromHeadSettings);

		select.settingsController = MatchSettingsMenu(canvas, select.OnClickBackFromMatchSettings);
		select.levelLockedPopup = Ui("LevelLocked", canvas.transform, 0, 0, typeof(LockedLevelPanelController)).GetComponent<LockedLevelPanelController>();
		select.levelLockedPopup.gameObject.AddComponent<ShownLog>().texts = new[] { select.levelLockedPopup.howToUnlockText = Make("HowToUnlock", select.levelLockedPopup.transform, typeof(Text)).GetComponent<Text>() }; // logs what unlocks the level
		Action(select.levelLockedPopup.gameObject, "Accept", "UISubmit", "", select.OnClickAcceptFromLevelLocked);
		select.levelLockedPopup.gameObject.SetActive(false);
		Activate(canvas, go => select.settingsController.gameObject.SetActive(false));
		Sounds();
	}

	// The match settings: the general tab with each mode's settings (rows stacked upwards: "0 UIVertical 1" moves up,
	// "0 UIHorizontal 1" raises a value) and the items tab ("0 61"/"0 62" change tab); back applies them
	static SettingsMenuController MatchSettingsMenu(GameObject canvas, UnityAction back)
	{
		GameObject menu = Ui("MatchSettings", canvas.transform, 0, 0, typeof(SettingsMenuController));
		SettingsMenuController settings = menu.GetComponent<SettingsMenuController>();
		AdvancedButton generalHeader = Button(menu, "GeneralHeader", 0, null), itemsHeader = Button(menu, "ItemsHeader", 1, null);
		Trigger(generalHeader.gameObject, UnityEngine.EventSystems.EventTriggerType.Select, settings.OnSelectedTabGeneral);
		Trigger(itemsHeader.gameObject, UnityEngine.EventSystems.EventTriggerType.Select, settings.OnSelectedTabItems);
		GeneralSettingsTabController general = Ui("General", menu.transform, 0, 0, typeof(GeneralSettingsTabController)).GetComponent<GeneralSettingsTabController>();
		settings.generalTab = general;
		general.mainController = settings;
		general.mainTabButton = generalHeader;
		general.nextButton = itemsHeader;
		general.cthSettings = ModeSettings<CTH_Settings_PanelController>(general, ("points", 1, 10), ("rounds", 1, 5));
		general.kohSettings = ModeSettings<KOH_Settings_PanelController>(general, ("points", 1, 10), ("rounds", 1, 5), ("time", 5, 60), ("timerStyle", 0, 1), ("decayTime", 0, 4));
		general.lmsSettings = ModeSettings<LMS_Settings_PanelController>(general, ("rounds", 1, 28));
		general.hhsSettings = ModeSettings<HHS_Settings_PanelController>(general, ("kills", 1, 28));
		ModeSettings_PanelController[] modes = { general.cthSettings, general.kohSettings, general.lmsSettings, general.hhsSettings };
		general.firstSelected = (int)MatchSettings.instance.matchType < modes.Length ? modes[(int)MatchSettings.instance.matchType].firstSelected : null;
		ItemSettingsTabController items = Ui("Items", menu.transform, 0, 0, typeof(ItemSettingsTabController)).GetComponent<ItemSettingsTabController>();
		settings.itemsTab = items;
		items.prevButton = generalHeader;
		ItemRows(settings, items);
		items.gameObject.SetActive(false);
		settings.backButton = Action(menu, "Back", "UICancel", "COM_BCK", back);
		settings.defaultButton = Action(menu, "Default", "RestoreDefaults", "OPT_CAM_DEF", settings.OnClickRestore);
		return settings;
	}

	// A mode's settings: its named sliders (each "<name>Slider" with its range) over the round time and team kills rows
	static T ModeSettings<T>(GeneralSettingsTabController tab, params (string name, int min, int max)[] rows) where T : ModeSettings_PanelController
	{
		T mode = Ui(typeof(T).Name, tab.transform, 0, 0, typeof(T)).GetComponent<T>();
		int y = 0;
		foreach ((string name, int min, int max) in rows.Concat(new[] { ("roundTime", 0, 4) }))
		{
			AdvancedSlider slider = Ui(name, mode.transform, 0, -50 * y++, typeof(AdvancedSlider)).GetComponent<AdvancedSlider>();
			slider.wholeNumbers = true;
			slider.minValue = min;
			slider.maxValue = max;
			typeof(T).GetField(name + "Slider").SetValue(mode, slider);
			mode.firstSelected = mode.firstSelected ?? slider;
		}
		mode.teamKillsSlider = Ui("teamKills", mode.transform, 0, -50 * y, typeof(OnOffSelector)).GetComponent<OnOffSelector>();
		mode.teamKillsSlider.txtKeyOff = "COM_OFF";
		mode.teamKillsSlider.txtKeyOn = "COM_ONN";
		ModeRows(mode);
		mode.gameObject.SetActive(false);
		return mode;
	}

	// What the Database's assets hold for the flow: every character and team selectable, the levels with a scene
	// selectable and unlocked but Vulcano (unlocked by matches played) and the Tower of Trials (by ten gold medals), the
	// heads unlocked but Badb and Flag
	static void SetupData()
	{
		MatchPrefabs();
		Database db = Database.instance;
		if (db.characters.characters[0].selectPlayer.clips.Count > 0)
		{
			return;
		}
		foreach (CharacterSetup character in db.characters.characters)
		{
			character.selectable = true;
			character.selectPlayer.clips.Add(new AudioClip { name = character.name + "Select" });
			character.unselectPlayer.clips.Add(new AudioClip { name = character.name + "Unselect" });
		}
		foreach (LevelSetup level in db.levels.levels)
		{
			level.selectable = Host.SceneBuilders.ContainsKey(level.type.ToString());
			level.unlocked = level.type != SelectableLevelType.Vulcano && level.type != SelectableLevelType.TowerOfTrials;
			level.locationIndex = (int)level.type;
			level.defaultInMap = level.type == SelectableLevelType.EgyptianPyramid;
		}
		foreach (HeadSetup head in db.heads.heads)
		{
			head.selectable = true;
			head.unlocked = head.type != HeadType.Badb && head.type != HeadType.Flag;
		}
	}

	// Where the menu's sounds are played: the scene's dynamic objects
	static void Sounds()
	{
		GameObject world = Make("World", typeof(DynamicObjectsController));
		Activate(world, go => go.GetComponent<DynamicObjectsController>().audioClips = Make("audioClips", go.transform).transform);
	}
}
