// Match stats, titles and the stats menu: what a match counts for each player, the titles given at its end, the
// totals kept in the profiles, and the stats menu showing them
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class StatsTests
{
	// ---- a match as the match code drives the stats: players in the match's PlayerManager, the calls its parts make

	static StatsManager stats;
	static PlayerManager players;

	static void Match(MatchType type)
	{
		Scenes.Services();
		Host.RunFrame();
		stats = GameManager.instance.statsManager;
		MatchSettings.instance.matchType = type;
		Scenes.Activate(Scenes.Make("SceneController", typeof(SceneController)));
		Scenes.Activate(Scenes.Make("World", typeof(DynamicObjectsController)));
		GameObject go = Scenes.Make("MatchController", typeof(MatchController_CTH), typeof(PlayerManager));
		MatchController match = go.GetComponent<MatchController>();
		match.playerManager = players = go.GetComponent<PlayerManager>();
		match.matchType = type;
		SceneController.instance.matchController = match;
		stats.InitializeMatch();
	}

	static PlayerController Player(string name, TeamColor team)
	{
		GameObject go = Scenes.Make(name, typeof(UseHead), typeof(PhysController), typeof(PlayerController));
		PlayerController player = go.GetComponent<PlayerController>();
		player.playerName = name;
		player.teamColor = team;
		player.playerType = PlayerType.Human;
		player.useHead = go.GetComponent<UseHead>();
		player.physController = go.GetComponent<PhysController>();
		players.Add(player);
		return player;
	}

	// The match ends with the given team winning all its points (none: a draw), and the results are stored
	static PointsMatchState End(TeamColor winner)
	{
		PointsMatchState state = new PointsMatchState();
		state.Initialize();
		state.MatchStart();
		Host.RunFrames(10);
		for (int i = 0; winner != TeamColor.None && i < state.pointsPerRound; i++)
		{
			state.WinPoint(winner);
		}
		state.MatchEnd();
		stats.EndMatch(state);
		GameManager.instance.profileManager.SaveAll();
		return state;
	}

	static List<TitleType> Titles(PlayerController player) => stats.GetMatchStats(player.playerName).titles;

	[Fact]
	public void EveryKillDeathHitHeadCarryAndPointIsCountedForThePlayerWhoDidIt()
	{
		Game.Reset();
		Match(MatchType.CTH);
		PlayerController red = Player("Red", TeamColor.Red), blue = Player("Blue", TeamColor.Blue);
		stats.InitializeMatchStats();

		stats.AddSwordAttack(red.playerName);
		stats.AddDashAttack(blue.playerName);
		stats.AddStumble(red, blue);
		stats.AddThrowingPie(blue);
		stats.AddDeflect(red);
		stats.AddDeath(blue, red, AttackedWith.SwordSlashAttack);
		Host.RunFrames(60);
		stats.AddHeadGrabbed(red);
		stats.AddThrowingHead(red);
		stats.AddHeadGrabbed(blue);
		stats.AddLostHead(red, blue);
		stats.AddHeadGrabbed(red);
		stats.AddHeadPoint(red);

		Stats r = stats.GetMatchStats("Red"), b = stats.GetMatchStats("Blue");
		Assert.Equal((1, 0, 1, 1, 1, 1), (r.combat.kills, r.combat.deaths, r.combat.slashKills, r.combat.slashAttacks, r.combat.stumblesCaused, r.combat.deflects));
		Assert.Equal((0, 1, 1, 1, 1, 1), (b.combat.kills, b.combat.deaths, b.death.slash, b.combat.dashAttacks, b.combat.stumblesReceived, b.combat.pies));
		Assert.Equal((2, 1, 0, 1), (r.head.grabbed, r.head.thrown, r.head.lost, r.general.points));
		Assert.Equal((1, 0, 1, 0), (b.head.grabbed, b.head.thrown, b.head.lost, b.general.points));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void AtTheEndTheTitlesGoToThePlayersTheirRulesNameAndTheProfilesKeepTheTotals()
	{
		string data = Game.Reset();
		Scenes.Services();
		GameManager.instance.profileManager.Save(new ProfileData("Red", CharacterType.None));
		Match(MatchType.CTH);
		PlayerController red = Player("Red", TeamColor.Red), blue = Player("Blue", TeamColor.Blue);
		stats.InitializeMatchStats();
		stats.AddDeath(blue, red, AttackedWith.SwordSlashAttack);
		stats.AddHeadPoint(red);
		stats.AddDeath(blue, red, AttackedWith.SwordJumpAttack);
		End(TeamColor.Red);

		Assert.Contains(TitleType.StarPlayer, Titles(red));
		Assert.Contains(TitleType.Invincible, Titles(red));
		Assert.Contains(TitleType.Slasher, Titles(red));
		Assert.DoesNotContain(TitleType.StarPlayer, Titles(blue));
		Assert.Contains(TitleType.Newbie, Titles(blue));
		Assert.Contains(TitleType.TunnelVision, Titles(blue));
		Assert.Contains(TitleType.RespawnAddict, Titles(blue));
		Assert.Contains(TitleType.MyPresenceIsEnough, Titles(blue));

		Game.Reset(data);
		Scenes.Services();
		Stats saved = GameManager.instance.profileManager.GetProfile("Red").stats;
		Assert.Equal((1, 1, 1, 1, 2), (saved.general.matches, saved.general.wins, saved.general.points, saved.general.starPlayer, saved.combat.kills));
		Assert.Equal(100, saved.general.winRate);
		Assert.Empty(Game.Errors);
	}
	[Fact]
	public void TitleRulesForTiesADrawALoneWinnerAndASinglePlayer()
	{
		// a tie: nobody gets a "most" title, every top scorer is a star player
		Game.Reset();
		Match(MatchType.CTH);
		PlayerController red = Player("Red", TeamColor.Red), blue = Player("Blue", TeamColor.Blue);
		stats.InitializeMatchStats();
		stats.AddDeath(blue, red, AttackedWith.SwordSlashAttack);
		stats.AddDeath(red, blue, AttackedWith.SwordSlashAttack);
		End(TeamColor.None);
		foreach (PlayerController p in new[] { red, blue })
		{
			Assert.Contains(TitleType.StarPlayer, Titles(p));
			Assert.DoesNotContain(TitleType.Slasher, Titles(p));
			Assert.DoesNotContain(TitleType.Newbie, Titles(p));
			// a draw has no winner: no winners' titles, no losers' titles
			Assert.DoesNotContain(TitleType.Crusher, Titles(p));
			Assert.DoesNotContain(TitleType.TeamPlayer, Titles(p));
			Assert.Equal(0, stats.GetMatchStats(p.playerName).general.wins + stats.GetMatchStats(p.playerName).general.loses);
		}

		// one player alone beats two: he is the street fighter, they are losers
		Game.Reset();
		Match(MatchType.CTH);
		red = Player("Red", TeamColor.Red);
		PlayerController blue1 = Player("Blue1", TeamColor.Blue), blue2 = Player("Blue2", TeamColor.Blue);
		stats.InitializeMatchStats();
		End(TeamColor.Red);
		Assert.Contains(TitleType.StreetFighter, Titles(red));
		Assert.DoesNotContain(TitleType.Loser, Titles(red));
		Assert.Contains(TitleType.Loser, Titles(blue1));
		Assert.Contains(TitleType.Loser, Titles(blue2));
		Assert.DoesNotContain(TitleType.MaxLoser, Titles(blue1));

		// a single player is the star player, unbroken, and needs no consolation
		Game.Reset();
		Match(MatchType.CTH);
		red = Player("Red", TeamColor.Red);
		stats.InitializeMatchStats();
		End(TeamColor.Red);
		Assert.Contains(TitleType.StarPlayer, Titles(red));
		Assert.Contains(TitleType.Unbreakable, Titles(red));
		Assert.DoesNotContain(TitleType.ConsolationPrize, Titles(red));
		Assert.Empty(Game.Errors);
	}

	// ---- the stats menu

	static StatsMenuController StatsMenu()
	{
		Scenes.Services();
		ReInput.Host.DefineAction(0, "UIHorizontal");
		ReInput.Host.DefineAction(1, "UIVertical");
		ReInput.Host.DefineAction((int)GameInput.SUBMIT, "UISubmit");
		Scenes.Activate(Scenes.Make("EventSystem", typeof(EventSystem), typeof(RewiredStandaloneInputModule)));
		GameObject canvas = Scenes.Canvas("Menu");
		StatsMenuController menu = Scenes.StatsMenu(canvas.transform);
		Scenes.Activate(canvas);
		Host.RunFrames(2);
		return menu;
	}

	static string[] Column(StatsTabController tab, int column)
	{
		return tab.GetComponentsInParent<StatsMenuController>(true)[0].contentRows
			.Select(r => r.GetComponentInChildren<Stats_BaseRow>())
			.Where(r => r != null)
			.Select(r => new[] { r.column1, r.column2, r.column3, r.column4, r.column5, r.column6 }[column - 1].text)
			.ToArray();
	}

	static void Press(int action, int frames = 2)
	{
		ReInput.Host.Press(0, action);
		Host.RunFrames(frames);
	}

	[Fact]
	public void TheStatsMenuShowsTheSavedTotalsPageByPageAndTabByTab()
	{
		string data = Game.Reset();
		Scenes.Services();
		Host.RunFrame();
		for (int i = 1; i <= 9; i++)
		{
			ProfileData profile = new ProfileData("P" + i, CharacterType.None);
			profile.stats.general.matches = i;
			profile.stats.combat.kills = 10 * i;
			GameManager.instance.profileManager.Save(profile);
		}

		Game.Reset(data);
		StatsMenuController menu = StatsMenu();
		menu.Show(true);
		Host.RunFrames(2);

		Assert.True(menu.generalTab.gameObject.activeSelf);
		Assert.Equal(new[] { "P1", "P2", "P3", "P4", "P5", "P6", "P7", "P8" }, Column(menu.generalTab, 1));
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" }, Column(menu.generalTab, 2));

		Press(61);
		Assert.True(menu.playerTab.gameObject.activeSelf);
		Assert.False(menu.generalTab.gameObject.activeSelf);
		Assert.Equal("80", Column(menu.playerTab, 3)[7]);

		Press(1);
		Press((int)GameInput.SUBMIT);
		Assert.Equal(new[] { "P9" }, Column(menu.playerTab, 1));
		Assert.Equal(new[] { "90" }, Column(menu.playerTab, 3));
		Assert.Empty(Game.Errors);
	}
}
