// A local match of each mode on a level scene, played to its results by the game's own code; the players are placed
// where they touch what they reach (the head, their base, a sword, the fall below the ground) and the physics step sends
// the messages
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MatchTests
{
	// Builds the services, lets the settings be chosen, loads the level and runs the intro and countdown
	static MatchController Play(Action<MatchSettings> settings, string level = "Vulcano")
	{
		Game.Reset();
		Scenes.Services();
		settings(MatchSettings.instance);
		SceneManager.LoadScene(level);
		Wait(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 20);
		Assert.Equal(MatchStage.Playing, SceneController.instance.matchController.matchStage);
		return SceneController.instance.matchController;
	}

	// Runs frames of a tenth of a second (or the step given) until the condition holds or the seconds have passed
	static bool Wait(Func<bool> condition, float seconds, float step = 0.1f)
	{
		float frame = Host.FrameTime;
		Host.FrameTime = step;
		try { return Host.RunUntil(condition, (int)(seconds / step)); }
		finally { Host.FrameTime = frame; }
	}

	static PlayerController Player(PlayerNumber number) => Object.FindObjectsOfType<PlayerController>().Single(p => p.playerNumber == number);

	// The player placed in the fall below the ground (the level's death area)
	static void Fall(PlayerController player)
	{
		player.model.position = Object.FindObjectOfType<DeathArea>().GetComponent<Collider>().bounds.center;
	}

	// Once the victim can be hit, the killer slashes and the victim is placed in the sword's reach
	static void Slash(PlayerController killer, PlayerController victim)
	{
		Assert.True(Wait(() => victim.characterHealth.IsAlive() && victim.characterHealth.state == HealthState.normal, 10));
		Assert.True(Host.RunUntil(() => killer.animState.IsEmpty(), 60));
		Rewired.ReInput.Host.Press(killer.inputSetup.playerId, 3);
		Assert.True(Host.RunUntil(() => killer.meleeController.isSlashAttackDamage, 60));
		Game.InReach(killer, victim);
		Assert.True(Host.RunUntil(() => !victim.characterHealth.IsAlive(), 10));
	}

	static void Click(string name)
	{
		Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == name && b.IsInteractable()).onClick.Invoke();
		Host.RunFrame();
	}

	static void Submit()
	{
		Rewired.ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		Host.RunFrame();
	}

	// What the HUD's banner of the team reads
	static string Banner(TeamColor team) => Object.FindObjectsOfType<Banner_PanelController>().Single(b => b.teamColor == team).pointsText.text;

	// The results screen: the panels of the winning team show the happy face
	static string[] Winners()
	{
		Results_CanvasController results = Object.FindObjectOfType<Results_CanvasController>();
		return results.playerResultsPanels.Where(p => p.isActiveAndEnabled && p.characterImage.sprite.name == "resultsFaceHappy")
			.Select(p => p.playerNameTuple.GetComponentInParent<PlayerResults_PanelController>().name).ToArray();
	}

	static void RunToResults(MatchController match)
	{
		Wait(() => match.matchStage == MatchStage.Results, 60);
		Assert.Equal(MatchStage.Results, match.matchStage);
		// each player's card shows the player's kills and deaths of the match
		Assert.All(Object.FindObjectOfType<Results_CanvasController>().playerResultsPanels.Take(2),
			p => Assert.Matches("^\\d$", p.matchResultsCard.killsTuple.text.text));
	}

	// The red player, placed where the head lies (the body round it), grabs it
	static void Grab(PlayerController player, Head head)
	{
		Game.AtHead(player, head);
		Assert.True(Host.RunUntil(() => head.GetOwner() == player, 600));
	}

	[Fact]
	public void CaptureTheHeadIsWonByTakingTheHeadToTheBase()
	{
		MatchController match = Play(s => s.SetMatchSettings_CTH(1, 1, RoundTimeType.Infinite, false));
		PlayerController red = Player(PlayerNumber.P1);
		Grab(red, ((MatchController_CTH)match).head);
		Assert.True(Host.RunUntil(() => red.useHead.CanScore(), 600));

		Base redBase = Object.FindObjectsOfType<Base>().Single(b => b.teamColor == TeamColor.Red);
		red.model.position = redBase.transform.position; // the carrier in his base
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.EndCountdown, 10));
		Assert.Equal(1, match.GetRound(TeamColor.Red));
		// the match's last point lights the base's two torches with the large fire
		Assert.All(redBase.GetComponent<BaseBehaviour>().torches, t => Assert.NotNull(t.fireSpot.Find(Assets.vfx.torchFireLarge.name + "(Clone)")));

		RunToResults(match);
		Assert.Equal(new[] { "Player1" }, Winners());
	}

	[Fact]
	public void KingOfTheHillIsWonByHoldingTheHeadLongEnough()
	{
		// two people: a CPU would come and take the head
		MatchController match = Play(s => { s.SetMatchSettings_KOH(1, 1, RoundTimeType.Infinite, false, 2f, KOHTimerType.Individual, KOHDecayTime.Normal); Game.Humans(TeamColor.Red, TeamColor.Blue); });
		MatchController_KOH koh = (MatchController_KOH)match;
		PlayerController red = Player(PlayerNumber.P1);
		Grab(red, koh.head);
		Host.RunFrames(60);
		Assert.Equal(MatchStage.Playing, match.matchStage);
		Assert.InRange(koh.GetPointPercent(TeamColor.Red), 0.4f, 0.6f);

		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.EndCountdown, 120));
		Assert.Equal(1, match.GetRound(TeamColor.Red));
		RunToResults(match);
		Assert.Equal(new[] { "Player1" }, Winners());
	}

	[Fact]
	public void LastManStandingIsWonByTheLastTeamAlive()
	{
		MatchController match = Play(s => { s.SetMatchType_LMS(); s.SetMatchSettings_LMS(2, RoundTimeType.Infinite, false); });
		Fall(Player(PlayerNumber.P2));
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.AfterPoint, 300));
		Assert.Equal(1, match.GetRound(TeamColor.Red));
		Host.RunFrame();
		Assert.Equal("1", Banner(TeamColor.Red)); // the rounds won, in a match of two
		TMPro.TextMeshProUGUI score = Object.FindObjectOfType<Announcements_CanvasController>().placeholdersScores[(int)TeamColor.Red];
		Assert.True(score.isActiveAndEnabled); // the round's score shows at its end
		Assert.Equal("1", score.text);
		Assert.True(Wait(() => match.matchStage == MatchStage.Playing, 20));
		Assert.True(Player(PlayerNumber.P2).characterHealth.IsAlive());

		Fall(Player(PlayerNumber.P2));
		RunToResults(match);
		Assert.Equal(2, match.GetRound(TeamColor.Red));
		Assert.Equal(0, match.GetRound(TeamColor.Blue));
		Assert.Equal(new[] { "Player1" }, Winners());
	}

	[Fact]
	public void HeadHuntersIsWonByTheKillsOfTheRound()
	{
		MatchController match = Play(s => { s.SetMatchType_HHS(); s.SetMatchSettings_HHS(2, RoundTimeType.Infinite, false); });
		PlayerController red = Player(PlayerNumber.P1), blue = Player(PlayerNumber.P2);

		Slash(red, blue);
		Assert.Equal(1, match.GetPoints(TeamColor.Red));
		Assert.Equal(MatchStage.Playing, match.matchStage);
		Host.RunFrame();
		Assert.Equal("1", Banner(TeamColor.Red)); // the points, in a match of one round
		Assert.Equal("0", Banner(TeamColor.Blue));
		Slash(red, blue);
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.EndCountdown, 120));
		Assert.Equal(1, match.GetRound(TeamColor.Red));
		RunToResults(match);
		Assert.Equal(new[] { "Player1" }, Winners());
	}

	// Pause in the match: restart the point, then leave for the title screen, each confirmed by "submit"
	[Fact]
	public void PauseRestartsThePointAndReturnsToTheTitle()
	{
		MatchController match = Play(s => s.SetMatchSettings_CTH(1, 3, RoundTimeType.Infinite, false));
		Pause_CanvasController pause = Object.FindObjectOfType<Pause_CanvasController>();
		PlayerController blue = Player(PlayerNumber.P2);
		Fall(blue);
		Assert.True(Host.RunUntil(() => blue.characterHealth.IsDead(), 10));

		Rewired.ReInput.Host.Press(0, ControllerButtons.Start);
		Host.RunFrame();
		Assert.True(pause.paused);
		Assert.True(pause.mainPanel.restartPoint.activeSelf);
		Click("RestartPoint");
		Submit(); // the confirmation's default button
		Assert.False(pause.paused);
		Assert.True(blue.characterHealth.IsAlive());

		Rewired.ReInput.Host.Press(0, ControllerButtons.Start);
		Host.RunFrame();
		Click("TitleScreen");
		Submit();
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 600));
	}

	// ---- the rules the modes rest on

	// The round time running out with no single leader ends a one-round match in a draw: no winner on the results
	[Fact]
	public void RoundTimeWithNoLeaderEndsAOneRoundMatchInADraw()
	{
		MatchController match = Play(s => { s.SetMatchSettings_CTH(1, 3, RoundTimeType.OneMinute, false); Game.Humans(TeamColor.Red, TeamColor.Blue); });
		Assert.True(Wait(() => match.matchStage == MatchStage.EndCountdown, 70, 0.5f));
		RunToResults(match);
		Assert.Empty(Winners());
	}

	// Points make rounds and rounds make the match; the score on screen is the points of a one-round match, else the rounds
	[Fact]
	public void PointsWinRoundsAndRoundsWinTheMatch()
	{
		Game.Reset();
		Scenes.Services();
		MatchSettings.instance.SetMatchSettings_CTH(2, 2, RoundTimeType.Infinite, false);
		PointsMatchState state = new PointsMatchState();
		state.Initialize();

		state.WinPoint(TeamColor.Blue);
		Assert.Equal(new[] { TeamColor.Blue }, state.GetTeamsInRoundPoint());
		Assert.Null(state.GetTeamsInMatchPoint());
		state.WinPoint(TeamColor.Blue);
		Assert.True(state.IsCurrentRoundEnd());
		Assert.False(state.IsMatchEnd());
		Assert.Equal(1, state.GetDisplayScore(TeamColor.Blue));

		state.StartNewRound();
		state.WinPoint(TeamColor.Red);
		state.WinPoint(TeamColor.Blue);
		Assert.Equal(new[] { TeamColor.Blue }, state.GetTeamsInMatchPoint());
		state.WinPoint(TeamColor.Red);
		Assert.False(state.IsMatchEnd());
		Assert.Equal(new[] { TeamColor.Red, TeamColor.Blue }, state.GetMatchLeaders());
		Assert.Equal(TeamColor.None, state.GetMatchLeader());

		state.WinCurrentRound(TeamColor.Blue);
		Assert.True(state.IsMatchEnd());
		Assert.Equal(TeamColor.Blue, state.GetMatchLeader());
		Assert.False(state.IsPerfect());
	}
}
