// Steam jobs from the start's services: a trial result reaches the Steam stats, an achievement is set once its
// threshold is crossed, a trial's score goes to its leaderboard and the friends' scores panel shows it
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SteamTests
{
	// Services behind the licence guards (with the save folder given, a restart), and the "Kill 'em all" trial's medal
	// times (seconds, lower is better)
	static TrialManager Start(string dataDir = null)
	{
		Game.Reset(dataDir);
		Scenes.Services();
		Host.RunFrames(2);
		TrialProfile profile = Database.instance.trialsSetup.GetTrialSetup(TrialType.KillEmAll).profile;
		profile.goldThreshold = 30; profile.silverThreshold = 45; profile.bronzeThreshold = 60;
		profile.sortMethod = SortMethod.ASC;
		profile.leaderboardEntryType = LeaderboardEntryType.Milliseconds;
		return GameManager.instance.trialManager;
	}

	static int Stat(string name)
	{
		SteamUserStats.GetStat(name, out int value);
		return value;
	}

	static bool Achieved(AchievementType type)
	{
		SteamUserStats.GetAchievement(type.ToString(), out bool achieved);
		return achieved;
	}

	[Fact]
	public void ATrialResultIsStoredInTheSteamStats()
	{
		TrialManager trials = Start();

		trials.SetScore(TrialType.KillEmAll, 5000); // 50 s: silver
		Host.RunFrames(2);

		Assert.Equal(1, Stat("TrialsCompleted"));
		Assert.Equal(0, Stat("TrialsGold"));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void GoldenTrialistIsSetWhenTheFirstGoldIsWonAndNotBefore()
	{
		TrialManager trials = Start();

		trials.SetScore(TrialType.KillEmAll, 5000); // silver
		Host.RunFrames(60);
		Assert.False(Achieved(AchievementType.ACH_GOLDEN_TRIALIST));

		trials.SetScore(TrialType.KillEmAll, 2500); // 25 s: gold
		Host.RunFrames(60);
		Assert.True(Achieved(AchievementType.ACH_GOLDEN_TRIALIST));
		Assert.Equal(1, Stat("TrialsGold"));
		Assert.Equal(1, Stat("AchievementsUnlocked")); // the game counted Steam's "achievement stored" answer
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ATrialScoreGoesToItsLeaderboardAndTheFriendsPanelShowsIt()
	{
		TrialManager trials = Start();
		string player = trials.GetPersonaName();

		trials.SetScore(TrialType.KillEmAll, 2500);
		Host.RunFrames(120);

		// What Steam holds now, read with the game's own leaderboard reader
		Leaderboard board = new Leaderboard { name = "KillEmAll" };
		board.cbFindResult.Set(SteamUserStats.FindLeaderboard(board.name));
		Host.RunFrames(120);
		Assert.Equal(2500, Assert.Single(board.entries).score);
		Assert.Equal(player, board.entries[0].name);

		// The friends' scores panel, as the trials menu fills it
		GameObject go = Scenes.Make("FriendsScore", typeof(FriendsScore_PanelController));
		FriendsScore_PanelController panel = go.GetComponent<FriendsScore_PanelController>();
		Scenes.Activate(go, g => panel.rowBackgrounds = new[] { Row(g), Row(g), Row(g) });
		FriendScores scores = new FriendScores();
		trials.GetLeaderboard("KillEmAll", ref scores);
		panel.ShowInfo(LeaderboardEntryType.Milliseconds, scores, player);

		Assert.Equal("1. " + player, panel.row1.txtName.text);
		Assert.Equal("25 s", panel.row1.txtValue.text);
		Assert.Equal("-", panel.row2.txtName.text);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void AMedalAnAchievementAndALeaderboardScoreAreStillThereAfterARestart()
	{
		TrialManager trials = Start();
		trials.SetScore(TrialType.KillEmAll, 2500); // gold
		Host.RunFrames(120);
		Assert.True(Achieved(AchievementType.ACH_GOLDEN_TRIALIST));

		trials = Start(Application.persistentDataPath);
		Host.RunFrames(120);
		Assert.Equal(MedalType.Gold, trials.GetMedal(TrialType.KillEmAll));
		Assert.True(trials.IsUnlocked(TrialType.KillEmAllWithPies));
		Assert.Equal(2500, trials.GetBestScore("KillEmAll"));
		Assert.True(Achieved(AchievementType.ACH_GOLDEN_TRIALIST));
		Assert.Equal(1, Stat("TrialsGold"));
		Assert.Empty(Game.Errors);
	}

	static Image Row(GameObject panel) => Scenes.Make("RowBackground", panel.transform, typeof(Image)).GetComponent<Image>();

	[Fact]
	public void EachThresholdRuleSetsItsAchievementOnlyOnceCrossed()
	{
		Start();
		SocialBridge bridge = GameManager.instance.socialClient.socialBridge;

		bridge.CheckForGodsSake(599f);
		bridge.CheckNoColor(5f);
		bridge.CheckTousPourUn(3);
		bridge.CheckTrialist(19);
		bridge.CheckUltraTrialist(19);
		bridge.CheckGoldenTrialist(0);
		float now = Time.time;
		List<float> kills = new List<float> { now - 6f, now - 4f, now - 1f, now };
		bridge.CheckExterminator(ref kills);
		foreach (AchievementType type in new[] { AchievementType.ACH_FOR_GODS_SAKE, AchievementType.ACH_NO_COLOR, AchievementType.ACH_TOUS_POUR_UN,
			AchievementType.ACH_TRIALIST, AchievementType.ACH_ULTRA_TRIALIST, AchievementType.ACH_GOLDEN_TRIALIST, AchievementType.ACH_EXTERMINATOR })
			Assert.False(Achieved(type), type.ToString());

		bridge.CheckForGodsSake(600f);
		bridge.CheckNoColor(4.9f);
		bridge.CheckTousPourUn(4);
		bridge.CheckTrialist(20);
		bridge.CheckUltraTrialist(20);
		bridge.CheckGoldenTrialist(1);
		kills.Add(now);
		bridge.CheckExterminator(ref kills);
		foreach (AchievementType type in new[] { AchievementType.ACH_FOR_GODS_SAKE, AchievementType.ACH_NO_COLOR, AchievementType.ACH_TOUS_POUR_UN,
			AchievementType.ACH_TRIALIST, AchievementType.ACH_ULTRA_TRIALIST, AchievementType.ACH_GOLDEN_TRIALIST, AchievementType.ACH_EXTERMINATOR })
			Assert.True(Achieved(type), type.ToString());
	}

	[Fact]
	public void GodhunterIsSetOnceTheOtherSixteenAre()
	{
		Start();
		Host.RunFrames(2);
		SocialBridge bridge = GameManager.instance.socialClient.socialBridge;
		bridge.CheckForGodsSake(600f);
		bridge.CheckNoColor(1f);
		bridge.CheckTousPourUn(4);
		bridge.CheckTrialist(20);
		bridge.CheckUltraTrialist(20);
		bridge.CheckGoldenTrialist(1);
		float now = Time.time;
		List<float> kills = new List<float> { now, now, now, now };
		bridge.CheckExterminator(ref kills);
		bridge.LastStatPageViewed();
		for (int i = 0; i < 500; i++)
		{
			bridge.IncPiesDies();
			bridge.IncPointsScored();
			if (i < 100) { bridge.IncJumpAttackKills(); bridge.IncTrialsPlayed(); bridge.IncPiesThrown(); }
			if (i < 10) { bridge.IncPiesDeflects(); bridge.IncZeusKills(); }
		}
		Host.RunFrames(60);
		Assert.Equal(15, Stat("AchievementsUnlocked"));
		Assert.False(Achieved(AchievementType.ACH_GODHUNTER));

		GameTeam alone = new GameTeam(TeamColor.Red); // one player who beat three CPU players
		alone.AddPlayer(null);
		for (int i = 0; i < 3; i++) alone.AddEnemy(Scenes.Make("Cpu", typeof(PlayerController)).GetComponent<PlayerController>());
		alone.enemies.ForEach(p => p.playerType = PlayerType.CPU);
		bridge.CheckIWorkAlone(alone);
		Host.RunFrames(60);
		Assert.True(Achieved(AchievementType.ACH_GODHUNTER));
	}
}
