// The debug tools: the debug menu's buttons, the console window's filters, the debug levels per component
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DebugTests
{
	// A level with its match going and the debug tools shown
	static PlayerManager LoadLevel(System.Action<MatchSettings> settings = null)
	{
		Game.Reset();
		Scenes.Services();
		settings?.Invoke(MatchSettings.instance);
		UnityEngine.SceneManagement.SceneManager.LoadScene("EgyptianPyramid");
		PlayerManager players = Object.FindObjectOfType<PlayerManager>();
		Host.RunUntil(() => players.players.Count == 2 && players.players.TrueForAll(p => p.characterHealth.IsAlive()), 1200);
		ShowDebug();
		return players;
	}

	// F1 shows the debug tools, as the player does it
	static void ShowDebug() => Key(KeyCode.F1);

	static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.RunFrame();
		Input.SetKey(key, false);
	}

	// A mouse click on the debug button or toggle labelled so, typed to the start
	static void Click(string label)
	{
		Assert.Equal(1, Program.Apply("click " + label));
		Host.RunFrame();
	}

	static GameObject Row(string message)
	{
		return GameObject.Find("GUI/DebugController/Console").GetComponentsInChildren<LogEntry_Data>(true).Single(r => r.messageText.text == message).gameObject;
	}

	[Fact]
	public void TheKillButtonKillsThatPlayer()
	{
		PlayerManager players = LoadLevel();
		PlayerController p1 = players.players.Single(p => p.playerNumber == PlayerNumber.P1);
		PlayerController p2 = players.players.Single(p => p.playerNumber == PlayerNumber.P2);

		Click("Kill P2");
		Assert.False(p2.characterHealth.IsAlive());
		Assert.True(p1.characterHealth.IsAlive());
		Click("Kill all");
		Assert.False(p1.characterHealth.IsAlive());
	}

	[Fact]
	public void APointButtonScoresForThatTeamThroughTheMatchRulesUntilItWinsTheRound()
	{
		LoadLevel();
		MatchController_Points match = (MatchController_Points)SceneController.instance.matchController;
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.Playing, 600));

		Click("Point Red");
		Assert.Equal(1, match.GetPoints(TeamColor.Red));
		Assert.Equal(0, match.GetPoints(TeamColor.Blue));
		Assert.Equal(MatchStage.AfterPoint, match.matchStage);
		Click("Point Red");
		Click("Point Red"); // the third of three
		Assert.Equal(1, match.GetRound(TeamColor.Red));
		Assert.Equal(MatchStage.EndCountdown, match.matchStage);
	}

	[Fact]
	public void AClickWhoseHandlerThrowsIsLoggedAndTheFramesGoOn()
	{
		PlayerManager players = LoadLevel(s => s.SetMatchType_LMS()); // no head in the level
		Click("Player camera"); // follows P1, then P2, then the head
		Click("Player camera");
		Click("Player camera");
		Assert.Contains(Game.Errors, e => e.Contains("NullReferenceException"));

		Click("Kill P2");
		Assert.False(players.players.Single(p => p.playerNumber == PlayerNumber.P2).characterHealth.IsAlive());
	}

	[Fact]
	public void CameraButtonsShowThatCameraAndEscapeTheNormalOne()
	{
		LoadLevel();
		CameraController cameras = Object.FindObjectOfType<CameraController>();

		Click("Fly camera");
		Assert.True(cameras.flyCamera.gameObject.activeInHierarchy);
		Assert.False(cameras.mainCamera.gameObject.activeInHierarchy);
		Click("Player camera");
		Assert.True(cameras.playerCamera.gameObject.activeInHierarchy);
		Assert.False(cameras.flyCamera.gameObject.activeInHierarchy);
		Assert.StartsWith("CAM: Player", Object.FindObjectOfType<DebugMenu>().debugInfo.text);
		Click("Turnaround camera");
		Assert.True(cameras.playerTurnAroundCamera.gameObject.activeInHierarchy);

		Input.SetKey(KeyCode.Escape, true);
		Host.RunFrame();
		Input.SetKey(KeyCode.Escape, false);
		Assert.True(cameras.mainCamera.gameObject.activeInHierarchy);
		Assert.False(cameras.playerTurnAroundCamera.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TeamMessageAndHideGuiButtonsReachTheMatch()
	{
		LoadLevel();
		TeamMessageWindow[] windows = Object.FindObjectOfType<Announcements_CanvasController>().messageWindows;
		Click("Team message Blue");
		Click("Team message Blue");
		Assert.Equal(TeamMessageType.AutoPass, windows[(int)TeamColor.Blue].row.GetCurrentMessage());

		Click("Hide GUI");
		GameObject gui = GameObject.FindGameObjectWithTag(Tags.GUI);
		Assert.All(gui.GetComponentsInChildren<Text>(), t => Assert.False(t.enabled));
		Assert.All(gui.GetComponentsInChildren<Image>(), i => Assert.False(i.enabled));
	}

	[Fact]
	public void ALogLineReachesTheConsoleUnderItsFilterAndAClickOnItShowsItsStackTrace()
	{
		LoadLevel();
		Debug.LogWarning("The head fell off the map");
		Debug.Log("Round started");
		Host.RunFrame();
		Assert.True(Row("The head fell off the map").activeInHierarchy);
		Assert.True(Row("Round started").activeInHierarchy);

		Click("Warnings");
		Assert.False(Row("The head fell off the map").activeInHierarchy);
		Assert.True(Row("Round started").activeInHierarchy);

		// the mouse on a row shows where it was logged
		ExecuteEvents.Execute(Row("Round started"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		Assert.Contains(nameof(ALogLineReachesTheConsoleUnderItsFilterAndAClickOnItShowsItsStackTrace), Object.FindObjectOfType<Console>().stacktraceText.text);
	}

	[Fact]
	public void APiesExplosionDrawsItsBlastSphereUnlessTheControllersDebugLevelIsAboveItsOwn()
	{
		LoadLevel();
		DebugController debug = Object.FindObjectOfType<DebugController>();
		debug.debugLevel = DebugLevel.Release;
		Assert.Null(Explode());
		debug.debugLevel = DebugLevel.Development;
		Assert.NotNull(Explode());
	}

	// A pie's explosion, spawned and set off in the same frame as a landing pie does it; the sphere it left, if any
	static GameObject Explode()
	{
		GameObject explosion = SceneController.instance.matchController.effectManager.SpawnPieExplosion(new Vector3(100, 0, 100));
		explosion.GetComponent<Explosion>().Explode(explosion.transform.position);
		Host.RunFrame();
		return GameObject.Find("DebugSphere(Clone)");
	}

	[Fact]
	public void EDropsARagdollOverTheLevel()
	{
		LoadLevel();
		int ragdolls = Object.FindObjectsOfType<Ragdoll>().Length;
		Key(KeyCode.E);
		Assert.Equal(ragdolls + 1, Object.FindObjectsOfType<Ragdoll>().Length);
	}

	[Fact]
	public void ResetStatsAndAchievementsClearsTheSteamStatsAndAchievements()
	{
		LoadLevel();
		SocialBridge social = GameManager.instance.socialClient.socialBridge;
		for (int i = 0; i < 99; i++) social.IncPiesThrown();
		Host.RunFrames(40);
		SteamUserStats.GetStat("PiesThrown", out int thrown);
		SteamUserStats.GetAchievement(AchievementType.ACH_SERIOUS_BAKER.ToString(), out bool baker);
		Assert.Equal(99, thrown);
		Assert.True(baker);

		Click("Reset stats and achievements");
		Host.RunFrames(40);
		SteamUserStats.GetStat("PiesThrown", out thrown);
		SteamUserStats.GetAchievement(AchievementType.ACH_SERIOUS_BAKER.ToString(), out baker);
		Assert.Equal(0, thrown);
		Assert.False(baker);
	}
}
