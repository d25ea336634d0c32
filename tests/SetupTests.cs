// The flow before a level: title -> game mode -> player select (join, characters, teams, CPUs) -> level select and
// match settings -> loading -> the level, through the start's scenes and pressed buttons; then the rules it checks
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SetupTests
{
	static string Scene => SceneManager.GetActiveScene().name;

	static void Press(int player, string action, int frames = 3)
	{
		if (Scenes.ActionId(action) >= 0) ReInput.Host.Press(player, Scenes.ActionId(action)); else ReInput.Host.Press(player, action);
		Host.RunFrames(frames);
	}

	static void Push(int player, string axis, float value)
	{
		ReInput.Host.SetAxis(player, axis, value);
		Host.RunFrame();
		ReInput.Host.SetAxis(player, axis, 0f);
		Host.RunFrames(2);
	}

	// The scene loaded and its transition over
	static void GoTo(string scene)
	{
		Assert.True(Host.RunUntil(() => Scene == scene, 1200), "never reached " + scene);
		Host.RunUntil(() => !GameManager.instance.levelManager.transitionController.IsTransitioning(), 600);
	}

	// Player select for a mode, players 0 and 1 joined
	static void TwoPlayers(MatchType mode)
	{
		Game.Reset();
		Scenes.Services();
		typeof(MatchSettings).GetMethod("SetMatchType_" + mode, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(MatchSettings.instance, null);
		Game.Load("PlayerSelect");
		Press(0, "START");
		Press(1, "START");
	}

	// Both ready, then the move on to the level select
	static void ReadyAndGo()
	{
		Press(0, "SUBMIT");
		Press(1, "SUBMIT", 60);
		Press(0, "SUBMIT");
		GoTo("LevelSelect");
		Host.RunFrames(5);
	}

	static PlayerSetup Player(int id) => MatchSettings.instance.playerSetups.Single(p => p.inputSetup.playerId == id);

	[Fact]
	public void PlayOnTheTitleOpensTheModesAndAModeOpensPlayerSelect()
	{
		Game.Reset();
		typeof(MainMenuController).GetField("firstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		typeof(MainMenu_CanvasController).GetField("messageOverlayShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		Game.Load("Title");
		Press(0, "START", 30);
		Press(0, "SUBMIT");
		GoTo("GameModeSelect");
		Host.RunFrames(5);
		GameModeSelectController modes = Object.FindObjectOfType<GameModeSelectController>();
		Assert.Equal("Capture the Head", modes.txtTitle.text);
		Push(0, "UIHorizontal", 1f);
		Assert.Equal("King of the Head", modes.txtTitle.text);
		Assert.Equal(GameManager.instance.textManager.GetText("GMS_KOH_DSC"), modes.txtDescription.text);
		Press(0, "SUBMIT");
		GoTo("PlayerSelect");
		Assert.Equal(MatchType.KOH, MatchSettings.instance.matchType);
	}

	[Fact]
	public void PlayersJoinTakeACharacterAndGoOnWhenAllAreReady()
	{
		TwoPlayers(MatchType.LMS);
		Player_PanelNavigator card = Object.FindObjectOfType<PlayerSelect_CanvasController>().playerPanels[1];
		Assert.True(card.IsPlayerSettings());
		Assert.Equal("Robot", card.settingsPanel.characterSelector.buttonText.text);
		ReadyAndGo();
		Assert.Equal(2, MatchSettings.instance.playerSetups.Count(p => p.playerType == PlayerType.Human));
		Assert.Equal(CharacterType.Robot, Player(1).characterSetup.type);
		Assert.Equal(PlayerNumber.P2, Player(1).playerNumber);
	}

	[Fact]
	public void PlayersChangeTeamsAndACpuJoinsATeam()
	{
		TwoPlayers(MatchType.HHS);
		Assert.Equal(TeamColor.Red, Player0Card().teamSetup.teamColor);
		Push(1, "UIVertical", -1f);           // from the character down to the team
		Push(1, "UIHorizontal", 1f);
		ReInput.Host.Hold(0, (int)GameInput.RESET);
		Host.RunFrames(2);
		Press(0, Scenes.CpuActions[(int)TeamColor.Yellow]);
		ReInput.Host.Release(0, (int)GameInput.RESET);
		ReadyAndGo();
		Assert.NotEqual(TeamColor.Blue, Player(1).teamSetup.teamColor);
		PlayerSetup cpu = MatchSettings.instance.playerSetups.Single(p => p.playerType == PlayerType.CPU);
		Assert.Equal(TeamColor.Yellow, cpu.teamSetup.teamColor);
		Assert.Equal(3, MatchSettings.instance.teams.GetTeamsWithPlayers().Count);
	}

	static PlayerSetup Player0Card() => Object.FindObjectOfType<PlayerSelect_CanvasController>().playerPanels[0].GetPlayerSetup();

	[Fact]
	public void TheLevelAndTheModeSettingsChosenGoToTheLevel()
	{
		TwoPlayers(MatchType.CTH);
		ReadyAndGo();
		Push(0, "UIHorizontal", 1f);          // the next level on the map
		Press(0, "Settings");
		Push(0, "UIHorizontal", 1f);          // one point more to win
		Press(0, "UICancel");                 // back applies the settings
		Press(0, "UISubmit");                 // next: the head
		Press(0, "UIStart");                  // play
		GoTo("ForestRuins");
		Assert.Equal(SelectableLevelType.ForestRuins, MatchSettings.instance.levelSetup.type);
		Assert.Equal(MatchSettings.instance.defaultSettings.settingsProfile.cthModeSettings.points + 1, MatchSettings.instance.winScore);
		Assert.Equal(HeadType.Agyo, MatchSettings.instance.headSetup.type);
	}

	[Fact]
	public void TheMatchSettingsChosenReachTheLevelThroughTheLoadingScene()
	{
		TwoPlayers(MatchType.KOH);
		ReadyAndGo();
		Press(0, "Settings");                 // the match settings: down to the round time, one step shorter
		for (int i = 0; i < 5; i++) Push(0, "UIVertical", -1f);
		Push(0, "UIHorizontal", -1f);
		TextManager texts = GameManager.instance.textManager;
		Assert.Equal(texts.GetRoundTimeText(RoundTimeType.ThreeMinutes), Object.FindObjectOfType<KOH_Settings_PanelController>().roundTimeSlider.targetText.text);
		Press(0, "61");                       // the items tab: down to the items that spawn, All on
		for (int i = 0; i < 4; i++) Push(0, "UIVertical", -1f);
		Press(0, "UISubmit");
		Assert.True(Object.FindObjectOfType<ItemSettingsTabController>().ispPie.isOn);
		Press(0, "UICancel");                 // back applies them
		Press(0, "UISubmit");
		Press(0, "UIStart");
		GoTo("Loading");
		Assert.False(LevelManager.IsSceneStandalone());
		GoTo("EgyptianPyramid");
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingSceneManager>() == null, 600));
		MatchController match = SceneController.instance.matchController;
		Assert.IsType<MatchController_KOH>(match);
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.Playing, 1200));
		Assert.Equal(2, Object.FindObjectsOfType<PlayerController>().Length);
		Assert.Equal(RoundTimeType.ThreeMinutes, MatchSettings.instance.roundTime);
		Assert.NotEmpty(Object.FindObjectsOfType<ItemSpawner>());
		Assert.All(Object.FindObjectsOfType<ItemSpawner>(), spawner => Assert.True(spawner.HasItem()));
	}

	// ---- the rules

	[Fact]
	public void OnePlayerOrOneTeamIsNotEnoughToGoOn()
	{
		TwoPlayers(MatchType.CTH);
		PlayerSelect_CanvasController select = Object.FindObjectOfType<PlayerSelect_CanvasController>();
		Push(1, "UIVertical", -1f);
		Push(1, "UIHorizontal", -1f);         // player 2 to the red team too
		Press(0, "SUBMIT");
		Press(1, "SUBMIT", 60);
		Assert.False(select.allReadyPanel.activeSelf);
		Press(0, "SUBMIT", 60);
		Assert.Equal("PlayerSelect", Scene);
		Press(1, "UICancel");                 // player 2 not ready, then leaves
		Press(1, "UICancel", 60);
		Assert.False(select.allReadyPanel.activeSelf);
		Assert.True(select.playerPanels[1].IsWaiting());
	}

	[Fact]
	public void ALockedLevelSaysHowToUnlockItAndDoesNotPlay()
	{
		TwoPlayers(MatchType.LMS);
		ReadyAndGo();
		LevelSelect_CanvasController select = Object.FindObjectOfType<LevelSelect_CanvasController>();
		while (select.GetCurrentLevel().type != SelectableLevelType.Vulcano) Push(0, "UIHorizontal", 1f);
		Press(0, "UISubmit");
		Assert.True(select.levelLockedPopup.gameObject.activeSelf);
		Assert.Equal("Play " + Database.instance.GetUnlockableSetup(UnlockableType.Vulcano).amountToUnlock + " matches to unlock this level.", select.levelLockedPopup.howToUnlockText.text);
		Press(0, "UISubmit", 60);             // accept
		Assert.False(select.levelLockedPopup.gameObject.activeSelf);
		Assert.Equal("LevelSelect", Scene);
		Assert.Null(MatchSettings.instance.levelSetup);
	}
}
