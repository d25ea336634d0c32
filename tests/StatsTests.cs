// Match stats, titles and the stats menu: what a match counts for each player, the titles given at its end, the
// totals kept in the profiles, and the stats menu showing them; in the match the players are placed where they touch
// what they reach (the head, a sword, their base) and the physics step sends the messages
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

public class StatsTests : System.IDisposable
{
	// Frames of a twentieth of a second keep the match short; the next test finds the usual frame time
	public StatsTests() { Host.FrameTime = 1f / 20f; }
	public void Dispose() { Host.FrameTime = 1f / 60f; }

	// ---- a match on the Vulcano level: capture the head, one point wins; the first player (pad 0) plays for Red, the others
	// (pads 1, 2...) for Blue

	static PlayerController[] Level(params string[] names) => Level(RoundTimeType.Infinite, names);

	static PlayerController[] Level(RoundTimeType time, params string[] names)
	{
		Scenes.Services();
		MatchSettings settings = MatchSettings.instance;
		settings.SetMatchSettings_CTH(1, 1, time, false);
		settings.SetLevelSettings(Database.instance.heads.GetHeadSetup(HeadType.Gaia), Database.instance.levels.GetLevelSetup(SelectableLevelType.Vulcano));
		Teams teams = new Teams();
		var setups = new List<PlayerSetup>();
		for (int n = 0; n < names.Length; n++)
		{
			TeamData team = n < 2 ? teams.AddTeam(Database.instance.teams.GetTeamSetup(n == 0 ? TeamColor.Red : TeamColor.Blue)) : teams[1];
			PlayerSetup setup = new PlayerSetup(PlayerType.Human, (PlayerNumber)(n + 1), names[n], Database.instance.characters.characters[0],
				new InputSetup { playerId = n }, team.teamSetup, AIBehaviour.None, AILevel.Easy);
			team.AddPlayer(setup);
			setups.Add(setup);
		}
		settings.SetPlayers(setups, teams);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Vulcano");
		Host.RunUntil(() => SceneController.instance?.matchController?.matchStage == MatchStage.Playing, 3000);
		PlayerController[] players = Object.FindObjectsOfType<PlayerController>().OrderBy(p => p.playerNumber).ToArray();
		Host.RunUntil(() => players.All(p => p.animState.IsIdle()), 300);
		return players;
	}

	static Head TheHead => ((MatchController_CTH)SceneController.instance.matchController).head;

	// The player placed where the head is (the body round it) takes it
	static void Grab(PlayerController player)
	{
		Game.AtHead(player, TheHead);
		Assert.True(Host.RunUntil(() => TheHead.GetOwner() == player, 60));
	}

	// The victim placed in front of the player, in the sword's reach; the player slashes
	static void Slash(PlayerController player, PlayerController victim)
	{
		Game.InReach(player, victim);
		ReInput.Host.Press(player.inputSetup.playerId, 3);
		Assert.True(Host.RunUntil(() => player.meleeController.isSlashAttackDamage, 60));
		Assert.True(Host.RunUntil(() => victim.characterHealth.IsDead(), 2));
		Assert.True(Host.RunUntil(() => player.animState.IsEmpty(), 60));
	}

	// The carrier placed in his base: the point
	static void Score(PlayerController player)
	{
		Assert.True(Host.RunUntil(() => player.useHead.CanScore(), 120));
		Base home = Object.FindObjectsOfType<Base>().Single(b => b.teamColor == player.teamColor);
		player.model.position = home.transform.position;
		Assert.True(Host.RunUntil(() => SceneController.instance.matchController.matchStage != MatchStage.Playing, 2));
	}

	// Red takes the head from Blue with a slash and scores the match's point
	static void Play(PlayerController red, PlayerController blue)
	{
		Grab(blue);
		Slash(red, blue);
		Grab(red);
		Score(red);
	}

	static void RunToResults()
	{
		Assert.True(Host.RunUntil(() => SceneController.instance.matchController.matchStage == MatchStage.Results, 600));
		Host.RunFrames(2);
	}

	static List<TitleType> Titles(string player) => GameManager.instance.statsManager.GetMatchStats(player).titles;

	// Every error logged but the locale's missing texts (the data's part)
	static void NoErrors() => Assert.DoesNotContain(Game.Errors, e => !e.StartsWith("No translation"));

	[Fact]
	public void EveryKillDeathHitHeadCarryAndPointIsCountedForThePlayerWhoDidIt()
	{
		Game.Reset();
		PlayerController[] p = Level("Ana", "Bo");
		Play(p[0], p[1]);

		StatsManager stats = GameManager.instance.statsManager;
		Stats r = stats.GetMatchStats("Ana"), b = stats.GetMatchStats("Bo");
		Assert.Equal((1, 1, 1, 1, 0), (r.combat.slashAttacks, r.combat.kills, r.combat.slashKills, r.combat.carrierKills, r.combat.deaths));
		Assert.Equal((1, 0, 1), (r.head.grabbed, r.head.lost, r.general.points));
		Assert.Equal((0, 0, 1, 1), (b.combat.slashAttacks, b.combat.kills, b.combat.deaths, b.death.slash));
		Assert.Equal((1, 1, 0), (b.head.grabbed, b.head.lost, b.general.points));
		NoErrors();
	}

	static string[] Shown(IconTextTuple[] tuples) => tuples.Where(t => t.gameObject.activeSelf).Select(t => t.text.text).ToArray();

	[Fact]
	public void AtTheEndTheTitlesGoToThePlayersTheirRulesNameAndTheResultsCardsShowThem()
	{
		Game.Reset();
		PlayerController[] p = Level("Ana", "Bo");
		Play(p[0], p[1]);
		RunToResults();
		Results_CanvasController results = Object.FindObjectOfType<Results_CanvasController>();

		// Ana scored and killed without dying; Bo died by the sword and lost the head
		Assert.Equal(new[] { TitleType.StarPlayer, TitleType.Slasher, TitleType.Unbreakable, TitleType.Invincible, TitleType.Survivor }, Titles("Ana"));
		Assert.Equal(new[] { TitleType.MyPresenceIsEnough, TitleType.Newbie, TitleType.RespawnAddict, TitleType.SlipperyHands }, Titles("Bo"));

		// each card shows its player's first three titles: the Database's icon and text
		MatchResultsCardController red = results.playerResultsPanels[0].matchResultsCard, blue = results.playerResultsPanels[1].matchResultsCard;
		Assert.Equal(new[] { "Star player", "Slasher", "Unbreakable" }, Shown(red.titles));
		Assert.Equal(new[] { "My presence is enough", "Newbie", "Respawn addict" }, Shown(blue.titles));
		Assert.Same(Database.instance.titlesSetup.GetTitleSetup(TitleType.Newbie).icon, blue.titles[1].icon.sprite);
		Assert.Equal(("1", "0", "1"), (red.killsTuple.text.text, red.deathsTuple.text.text, red.pointsTuple.text.text));
		Assert.Equal(("0", "1", "0"), (blue.killsTuple.text.text, blue.deathsTuple.text.text, blue.pointsTuple.text.text));

		// Ana accepts: her match stats, seven a page, the kills last on the first
		ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		Host.RunFrames(2);
		MatchStatsCardController stats = results.playerResultsPanels[0].matchStatsCard;
		Assert.False(red.gameObject.activeSelf);
		Assert.Equal(("Slash accuracy", "100%"), (stats.statTuples[4].key.text, stats.statTuples[4].value.text));
		Assert.Equal(("Kills", "1"), (stats.statTuples[6].key.text, stats.statTuples[6].value.text));
		Assert.True(blue.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TitleRulesForATieADrawAndALonePlayerBeatingTwo()
	{
		// a tie: each kills the other once, then the minute runs out with no point: a draw
		Game.Reset();
		PlayerController[] p = Level(RoundTimeType.OneMinute, "Ana", "Bo");
		Slash(p[0], p[1]);
		Assert.True(Host.RunUntil(() => p[1].characterHealth.IsAlive() && p[1].animState.IsIdle(), 1200));
		Slash(p[1], p[0]);
		Host.FrameTime = 0.5f;
		RunToResults();
		foreach (string name in new[] { "Ana", "Bo" })
		{
			// every top scorer is a star player; a "most" title goes to nobody when the most is shared
			Assert.Contains(TitleType.StarPlayer, Titles(name));
			Assert.DoesNotContain(TitleType.Slasher, Titles(name));
			Assert.DoesNotContain(TitleType.Newbie, Titles(name));
			// no winner: nobody wins or loses, no winners' titles
			Stats stats = GameManager.instance.statsManager.GetMatchStats(name);
			Assert.Equal((1, 0, 0), (stats.general.matches, stats.general.wins, stats.general.loses));
			Assert.DoesNotContain(TitleType.StreetFighter, Titles(name));
			Assert.DoesNotContain(TitleType.Loser, Titles(name));
		}

		// one player alone beats two: he is the street fighter, they are losers (not max losers: those are three)
		Host.FrameTime = 1f / 20f;
		Game.Reset();
		p = Level("Ana", "Bo", "Cy");
		Grab(p[0]);
		Score(p[0]);
		RunToResults();
		Assert.Contains(TitleType.StreetFighter, Titles("Ana"));
		Assert.DoesNotContain(TitleType.Loser, Titles("Ana"));
		foreach (string name in new[] { "Bo", "Cy" })
		{
			Assert.Contains(TitleType.Loser, Titles(name));
			Assert.DoesNotContain(TitleType.MaxLoser, Titles(name));
			Assert.DoesNotContain(TitleType.StarPlayer, Titles(name));
		}
		NoErrors();
	}

	// ---- unlocks by matches played: each match's end counts one; the third unlocks the Flag's head, the fifth Vulcano,
	// each shown on the unlock panel, which a press closes

	[Fact]
	public void TheThirdMatchUnlocksTheFlagAndTheFifthVulcano()
	{
		Game.Reset();
		Game.Load("GameModeSelect"); // the menus' data: the Flag and Vulcano locked
		var shown = new List<string>();
		for (int match = 1; match <= 5; match++)
		{
			PlayerController[] p = Level("Ana", "Bo");
			Grab(p[0]);
			Score(p[0]);
			RunToResults();
			shown.Add(Object.FindObjectOfType<UnlockPanelController>()?.txtTitle.text ?? "");
			ReInput.Host.Press(0, (int)GameInput.SUBMIT);
			Host.RunFrames(10);
			Assert.Equal(match >= 3, Database.instance.heads.IsUnlocked(HeadType.Flag));
		}
		Assert.Equal(new[] { "", "", "New head: Flag", "", "New level: Vulcano" }, shown);
		Assert.True(Database.instance.levels.IsUnlocked(SelectableLevelType.Vulcano));
		NoErrors();
	}

	// ---- the stats menu

	static string[] Column(StatsTabController tab, int column)
	{
		return tab.GetComponentsInParent<StatsMenuController>(true)[0].contentRows
			.Select(r => r.GetComponentInChildren<Stats_BaseRow>())
			.Where(r => r != null)
			.Select(r => new[] { r.column1, r.column2, r.column3, r.column4, r.column5, r.column6 }[column - 1].text)
			.ToArray();
	}

	static void Press(int action, int frames = 10)
	{
		ReInput.Host.Press(0, action);
		Host.RunFrames(frames);
	}

	[Fact]
	public void TheProfilesTotalsAreSavedAndTheStatsMenuShowsThemPageByPageAndTabByTab()
	{
		string data = Game.Reset();
		Scenes.Services();
		for (int i = 1; i <= 8; i++)
		{
			GameManager.instance.profileManager.Save(new ProfileData("P" + i, CharacterType.None));
		}
		GameManager.instance.profileManager.Save(new ProfileData("Ana", CharacterType.None));
		PlayerController[] p = Level("Ana", "Bo");
		Play(p[0], p[1]);
		RunToResults();
		NoErrors();

		// a new run of the game: the title, its Stats button (the eighth)
		Game.Reset(data);
		typeof(MainMenuController).GetField("firstTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		typeof(MainMenu_CanvasController).GetField("messageOverlayShown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		Game.Load("Title");
		Host.RunFrames(60);
		Press((int)GameInput.SUBMIT);
		for (int i = 0; i < 7; i++) Press(0);
		Press((int)GameInput.SUBMIT);
		StatsMenuController menu = Object.FindObjectOfType<StatsMenuController>();
		Assert.True(menu.generalTab.gameObject.activeInHierarchy);
		Assert.Equal(new[] { "P1", "P2", "P3", "P4", "P5", "P6", "P7", "P8" }, Column(menu.generalTab, 1));
		Assert.False(menu.txtNoProfilesAvailable.gameObject.activeSelf);

		// up to the session switch, submit: no session stats yet in this run, said in place of the rows; the switch keeps
		// the focus, submit again: the totals
		for (int i = 0; i < 3; i++) Press(1);
		Press((int)GameInput.SUBMIT);
		Assert.Empty(Column(menu.generalTab, 1));
		Assert.True(menu.txtNoStatsAvailable.gameObject.activeSelf);
		Press((int)GameInput.SUBMIT);
		Assert.Equal("P1", Column(menu.generalTab, 1)[0]);
		Assert.False(menu.txtNoStatsAvailable.gameObject.activeSelf);

		// NEXT: the player tab; up to the page buttons, submit: the second page, Ana's points, kills, deaths, star player
		Press(61);
		Assert.True(menu.playerTab.gameObject.activeSelf);
		Assert.False(menu.generalTab.gameObject.activeSelf);
		Press(1);
		Press((int)GameInput.SUBMIT);
		Assert.Equal(new[] { "Ana" }, Column(menu.playerTab, 1));
		Assert.Equal(new[] { "1", "1", "0", "1" }, new[] { 2, 3, 4, 5 }.Select(c => Column(menu.playerTab, c)[0]));

		// PREV: the general tab, on its first page; up and right to the next page button: Ana's matches, points, win rate
		Press(62);
		Assert.True(menu.generalTab.gameObject.activeSelf);
		Assert.Equal("P1", Column(menu.generalTab, 1)[0]);
		Press(1);
		Press(0);
		Press((int)GameInput.SUBMIT);
		Assert.Equal(new[] { "Ana", "1", "1", "100%" }, new[] { 1, 2, 3, 4 }.Select(c => Column(menu.generalTab, c)[0]));
		NoErrors();
	}
}
