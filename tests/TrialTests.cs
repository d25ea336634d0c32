// The Tower of Trials from the trials menu: choosing a trial, playing it to its goal or its failure, the result and
// the next trial, the medal's unlocks, the leaderboard; then the medal and unlock rules. In a trial the player and the
// enemies are placed where they touch (a sword, a pie, the head, the line, an eye) and the physics step sends the messages
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class TrialTests
{
	static TrialManager Menu()
	{
		Game.Reset();
		Game.Load("Trials");
		return GameManager.instance.trialManager;
	}

	// From the menu: the selected trial is played; its description shows in the tower, "submit" starts the countdown
	static MatchController_Trials Play()
	{
		ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		return Played();
	}

	static MatchController_Trials Played()
	{
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<MatchController_Trials>() != null, 600));
		TrialsMain_PanelController info = Object.FindObjectOfType<TrialsMain_PanelController>();
		Assert.True(Host.RunUntil(() => info.mainPanel.activeSelf, 600));
		Host.RunFrames(5);
		ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		MatchController_Trials match = Object.FindObjectOfType<MatchController_Trials>();
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.Playing, 600));
		return match;
	}

	static PlayerController Human() => Object.FindObjectsOfType<PlayerController>().Single(p => p.playerType == PlayerType.Human);
	static PlayerController[] Cpus() => Object.FindObjectsOfType<PlayerController>().Where(p => p.playerType == PlayerType.CPU).ToArray();

	// The player's slash reaching an enemy: the enemy placed in front of the player, in the sword's reach
	static void Slash(PlayerController player, PlayerController enemy)
	{
		Assert.True(Host.RunUntil(() => player.animState.IsEmpty(), 300));
		ReInput.Host.Press(0, 3);
		Assert.True(Host.RunUntil(() => player.meleeController.isSlashAttackDamage, 120));
		Game.InReach(player, enemy);
		Assert.True(Host.RunUntil(() => enemy.characterHealth.IsDead(), 10));
		Host.RunUntil(() => !player.meleeController.IsAnyDamage(), 120);
	}

	static TrialResultPanel_Controller Result()
	{
		TrialResultPanel_Controller result = Object.FindObjectOfType<TrialResultPanel_Controller>();
		Assert.True(Host.RunUntil(() => result.trialButtons.activeSelf, 300));
		return result;
	}

	static void Step(float direction)
	{
		ReInput.Host.SetAxis(0, "UIHorizontal", direction);
		Host.RunFrame();
		ReInput.Host.SetAxis(0, "UIHorizontal", 0f);
		Host.RunFrames(10);
	}

	[Fact]
	public void ATrialIsChosenWithItsDifficultyAndGoalsAndPlayedOnItsTower()
	{
		Menu();
		TrialsMain_PanelController info = Object.FindObjectOfType<TrialsMain_PanelController>();
		for (int i = 0; i < 3; i++) Step(1f);
		Assert.Equal("PieKillingMachine", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
		Assert.True(info.trialDifficulty.difficulty2.gameObject.activeSelf); // two stars
		Assert.False(info.trialDifficulty.difficulty3.gameObject.activeSelf);
		Assert.Equal("10", info.goldObjectiveText.text);
		ReInput.Host.Press(0, (int)GameInput.SUBMIT); // locked: no medal in the trial before it
		Host.RunFrames(30);
		Assert.Equal("Trials", SceneManager.GetActiveScene().name);

		for (int i = 0; i < 3; i++) Step(-1f);
		Assert.False(info.trialDifficulty.difficulty2.gameObject.activeSelf); // one star
		MatchController_Trials match = Play();
		Assert.Equal("TowerOfTrials", SceneManager.GetActiveScene().name);
		Assert.Equal(TrialType.KillEmAll, match.trialType);
		Assert.Equal(3, Cpus().Length);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void KillEmAllIsWonByKillingTheEnemiesAndItsTimeEarnsTheMedal()
	{
		TrialManager trials = Menu();
		Play();
		PlayerController player = Human();
		Host.RunFrames(60); // one second into the trial
		foreach (PlayerController cpu in Cpus())
		{
			Slash(player, cpu);
		}

		TrialResultPanel_Controller result = Result();
		Assert.Equal("goldMedal", result.medalPlaceholder.sprite.name);
		Assert.True(result.medalPlaceholder.gameObject.activeSelf);
		Assert.Equal(MedalType.Gold, trials.GetMedal(TrialType.KillEmAll));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void KillEmAllIsLostWhenItsTimeRunsOut()
	{
		TrialManager trials = Menu();
		Play();
		TrialResultPanel_Controller result = Object.FindObjectOfType<TrialResultPanel_Controller>();
		Host.FrameTime = 0.25f;
		try
		{
			Assert.False(Host.RunUntil(() => result.trialResultsPanel.activeSelf, 4 * 59)); // a minute to kill three
			Assert.True(Host.RunUntil(() => result.trialResultsPanel.activeSelf, 4 * 2));
		}
		finally
		{
			Host.FrameTime = 1f / 60f;
		}
		Result();
		Assert.False(result.medalPlaceholder.gameObject.activeSelf);
		Assert.False(result.nextTrialButton.activeSelf);
		Assert.Equal(MedalType.None, trials.GetMedal(TrialType.KillEmAll));
		Assert.False(trials.IsUnlocked(TrialType.KillEmAllWithPies));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void PieKillingMachineCountsTheEnemiesKilledWithPiesInItsTime()
	{
		TrialManager trials = Menu();
		trials.LoadTrial(TrialType.PieKillingMachine); // as its button does once the trial before has a medal
		Played();
		PlayerController player = Human();
		Stats stats = GameManager.instance.statsManager.GetMatchStats(player.playerName);
		while (stats.combat.pieKills < 3) // a pie's blast may take the enemies next to the one hit
		{
			PlayerController cpu = null;
			Assert.True(Host.RunUntil(() => (cpu = Cpus().FirstOrDefault(c => c.characterHealth.IsAlive())) != null, 600));
			Assert.True(Host.RunUntil(() => player.animState.IsEmpty(), 120)); // the last throw is over
			ReInput.Host.Hold(0, 5);
			Host.RunFrames(1);
			ReInput.Host.Release(0, 5);
			ThrowingPie pie = null;
			Assert.True(Host.RunUntil(() => (pie = Object.FindObjectOfType<ThrowingPie>()) != null && pie.GetComponent<Rigidbody>().velocity != Vector3.zero, 60));
			// once it is beyond its blast (4) from the player, the enemy is placed just ahead of it, in its way
			Vector3 start = player.model.position;
			Assert.True(Host.RunUntil(() => Vector3.ProjectOnPlane(pie.transform.position - start, Vector3.up).magnitude > 5f, 60));
			Vector3 way = Vector3.ProjectOnPlane(pie.GetComponent<Rigidbody>().velocity, Vector3.up).normalized;
			cpu.model.position = Vector3.ProjectOnPlane(pie.transform.position, Vector3.up) + way;
			Assert.True(Host.RunUntil(() => cpu.characterHealth.IsDead(), 10));
			Host.RunFrames(30);
		}
		TrialResultPanel_Controller result = Object.FindObjectOfType<TrialResultPanel_Controller>();
		Host.FrameTime = 0.25f;
		try
		{
			Assert.True(Host.RunUntil(() => result.trialResultsPanel.activeSelf, 4 * 61));
		}
		finally
		{
			Host.FrameTime = 1f / 60f;
		}
		Result();
		Assert.Equal("bronzeMedal", result.medalPlaceholder.sprite.name); // three of the ten for gold
		Assert.Equal(MedalType.Bronze, trials.GetMedal(TrialType.PieKillingMachine));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void EscapeEndsAtTheFirstKillWithNoMedal()
	{
		TrialManager trials = Menu();
		trials.LoadTrial(TrialType.Escape);
		Played();
		PlayerController cpu = null;
		Assert.True(Host.RunUntil(() => (cpu = Cpus().FirstOrDefault()) != null, 300));
		Host.RunFrames(60);
		Slash(Human(), cpu);

		TrialResultPanel_Controller result = Result();
		Assert.False(result.medalPlaceholder.gameObject.activeSelf);
		Assert.Equal(MedalType.None, trials.GetMedal(TrialType.Escape));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void BastetsTrialCountsTheLapsTheHeadIsCarriedOverTheLineBeforeTheCurseRunsOut()
	{
		TrialManager trials = Menu();
		trials.LoadTrial(TrialType.BastetTrial);
		MatchController_Trials match = Played();
		PlayerController player = Human();
		Game.AtHead(player, match.head); // the player reaches Bastet's head
		Assert.True(Host.RunUntil(() => ((Bastet)match.head).GetOwner() == player, 60));
		CursBastette_LineArea line = Object.FindObjectOfType<CursBastette_LineArea>();
		for (int lap = 0; lap < 3; lap++)
		{
			Vector3 at = line.transform.position;
			player.model.position = at; // and carries it over the line, which moves to the other side
			Assert.True(Host.RunUntil(() => line.transform.position != at, 10));
			Host.RunFrames(10);
		}
		TrialResultPanel_Controller result = Object.FindObjectOfType<TrialResultPanel_Controller>();
		Host.FrameTime = 0.25f;
		try
		{
			Assert.True(Host.RunUntil(() => result.trialResultsPanel.activeSelf, 4 * 300)); // the line moves on when a lap's time is up
		}
		finally
		{
			Host.FrameTime = 1f / 60f;
		}
		Result();
		Assert.Equal(MedalType.Bronze, trials.GetMedal(TrialType.BastetTrial)); // three laps of the ten for gold
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void TheResultShowsTheLeaderboardAndGoesOnToTheNextTrial()
	{
		TrialManager trials = Menu();
		trials.SetScore(TrialType.KillEmAllWithPies, 1500); // two golds: this trial's is the third, Badb's head
		trials.SetScore(TrialType.KillingMachine, 12);
		Play();
		PlayerController player = Human();
		foreach (PlayerController cpu in Cpus())
		{
			Slash(player, cpu);
		}
		// the unlock shows over the result; the press that closes it, once the result's buttons are due, leaves the result up
		UnlockPanelController unlock = Object.FindObjectOfType<UnlockPanelController>();
		Assert.Equal(GameManager.instance.textManager.GetText("UNL_TIT_BDB"), unlock.txtTitle.text);
		Host.RunFrames(180);
		ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		Host.RunFrames(120);
		Assert.False(unlock.gameObject.activeSelf);
		Assert.Equal(TrialType.KillEmAll, Object.FindObjectOfType<MatchController_Trials>()?.trialType);
		TrialResultPanel_Controller result = Result();
		int score = GameManager.instance.socialClient.socialBridge.GetBestScore("KillEmAll");
		Assert.True(score > 0);
		Assert.Equal("1. " + trials.GetPersonaName(), result.friendScoresPanel.row1.txtName.text);
		Assert.True(result.nextTrialButton.activeSelf);

		ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<MatchController_Trials>()?.trialType == TrialType.KillEmAllWithPies, 600));
		Assert.True(trials.IsUnlocked(TrialType.KillEmAllWithPies));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void GoldMedalsUnlockWhatTheUnlockablesSayAndTheMenuKeepsTheMedals()
	{
		TrialManager trials = Menu();
		trials.SetScore(TrialType.KillEmAll, 1500); // 15 s: gold
		trials.SetScore(TrialType.KillEmAllWithPies, 1500);
		Assert.False(Database.instance.heads.IsUnlocked(HeadType.Badb));

		trials.SetScore(TrialType.KillingMachine, 12); // 12 kills: the third gold
		Assert.True(Database.instance.heads.IsUnlocked(HeadType.Badb));
		UnlockPanelController panel = Object.FindObjectOfType<UnlockPanelController>();
		Assert.Equal(GameManager.instance.textManager.GetText("UNL_TIT_BDB"), panel.txtTitle.text);
		Assert.False(Database.instance.levels.IsUnlocked(SelectableLevelType.TowerOfTrials)); // the tower arena waits for ten

		Host.RunFrames(60);
		SceneManager.LoadScene("Trials");
		Host.RunFrames(2);
		Trials_PanelController tower = Object.FindObjectsOfType<Trials_PanelController>().Single(t => t.totLevel == TowerOfTrialsLevel.Level1);
		Assert.Equal(new[] { "goldMedal", "goldMedal", "goldMedal" }, tower.medalImages.Take(3).Select(m => m.gameObject.activeSelf ? m.sprite.name : "-"));
		Assert.False(tower.medalImages[3].gameObject.activeSelf);
		Assert.Equal(new[] { false, false, false, false, true }, tower.trialLocks.Take(5).Select(l => l.activeSelf));
		Assert.True(panel.gameObject.activeSelf);
		ReInput.Host.Press(0, (int)GameInput.SUBMIT); // its accept closes it
		Host.RunFrame();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Empty(Game.Errors);
	}

	// Pause, a button of the trial's menu, and "submit" on its confirmation
	static void PauseAnd(string button)
	{
		ReInput.Host.Press(0, ControllerButtons.Start);
		Host.RunFrame();
		Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == button).onClick.Invoke();
		Host.RunFrame();
		ReInput.Host.Press(0, (int)GameInput.SUBMIT);
		Host.RunFrame();
	}

	[Fact]
	public void ThePauseMenuRestartsTheTrialGoesToTheNextAndBackToTrialSelect()
	{
		TrialManager trials = Menu();
		trials.SetScore(TrialType.KillEmAll, 5000); // a medal opens the next trial
		MatchController_Trials match = Play();
		PauseAnd("RestartTrial");
		Assert.True(Host.RunUntil(() => match == null, 600));
		Played();
		PauseAnd("NextTrial");
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<MatchController_Trials>()?.trialType == TrialType.KillEmAllWithPies, 600));
		Played();

		// the pies trial: the blue team alone, its six CPUs spawned in turn, a team message in the blue team's window
		Input.SetKey(KeyCode.F1, true);
		Host.RunFrame();
		Input.SetKey(KeyCode.F1, false);
		for (int i = 0; i < 2; i++) Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == "Team message Blue").onClick.Invoke();
		Host.FrameTime = 0.25f;
		try
		{
			Assert.True(Host.RunUntil(() => Cpus().Length == 6, 4 * 20));
		}
		finally
		{
			Host.FrameTime = 1f / 60f;
		}
		Assert.Equal(TeamMessageType.AutoPass, Object.FindObjectOfType<Announcements_CanvasController>().messageWindows[(int)TeamColor.Blue].row.GetCurrentMessage());
		Assert.Empty(Game.Errors);
		PauseAnd("TrialSelect");
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Trials", 600));
	}

	[Fact]
	public void TheTreasureRoomRollsItsEyesAndAnEyeKillsThePlayerItReaches()
	{
		Game.Reset();
		Game.Load("TreasureRoom");
		MatchController match = SceneController.instance.matchController;
		Assert.True(Host.RunUntil(() => match.matchStage == MatchStage.Playing, 3000));
		GameObject stalagmites = Object.FindObjectOfType<TreasureRoomController>().stalagmitesRdr.gameObject;
		Assert.True(Host.RunUntil(() => !stalagmites.activeSelf, 120)); // faded after the intro

		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<EyeBall_HitBoxController>() != null, 60 * 12));
		EyeBall_HitBoxController eye = Object.FindObjectOfType<EyeBall_HitBoxController>();
		PlayerController player = Human();
		player.model.position = eye.transform.position; // in the eye's way
		Assert.True(Host.RunUntil(() => player.characterHealth.IsDead(), 10));
		Assert.Equal(AttackedWith.EyeBall, player.characterHealth.attackedWith);
		Assert.Empty(Game.Errors);
	}

	// ---- the rules

	[Fact]
	public void AMedalIsEarnedByTimeUnderTheGoalOrByTimeOrPointsOverIt()
	{
		TrialManager trials = Menu();
		// Kill 'em all: 20 / 40 / 60 s, lower is better (the score is in hundredths of a second)
		Assert.Equal(new[] { MedalType.Gold, MedalType.Silver, MedalType.Bronze, MedalType.None, MedalType.None },
			new[] { 2000, 2001, 6000, 6001, 0 }.Select(s => trials.GetMedal(TrialType.KillEmAll, s)));
		// Escape: survive 60 / 40 / 20 s, higher is better
		Assert.Equal(new[] { MedalType.Gold, MedalType.Silver, MedalType.Bronze, MedalType.None },
			new[] { 6000, 5999, 2000, 1999 }.Select(s => trials.GetMedal(TrialType.Escape, s)));
		// Killing machine: 10 / 6 / 3 kills
		Assert.Equal(new[] { MedalType.Gold, MedalType.Silver, MedalType.Bronze, MedalType.None },
			new[] { 10, 9, 3, 2 }.Select(s => trials.GetMedal(TrialType.KillingMachine, s)));
		Assert.Equal(MedalType.None, trials.GetMedal(TrialType.KillingMachine, -1)); // never played

		// a worse score keeps the medal won
		trials.SetScore(TrialType.KillEmAll, 1500);
		trials.SetScore(TrialType.KillEmAll, 5000);
		Assert.Equal(MedalType.Gold, trials.GetMedal(TrialType.KillEmAll));
	}

	[Fact]
	public void ATrialOpensWithAMedalInTheOneBeforeAndTheSecondTowerWithFiveGolds()
	{
		TrialManager trials = Menu();
		Assert.True(trials.IsUnlocked(TrialType.KillEmAll));
		Assert.False(trials.IsUnlocked(TrialType.KillEmAllWithPies));

		trials.SetScore(TrialType.KillEmAll, 5000); // bronze
		Assert.True(trials.IsUnlocked(TrialType.KillEmAllWithPies));
		Assert.True(trials.IsNextUnlocked(TrialType.KillEmAll));
		Assert.False(trials.IsUnlocked(TrialType.KillingMachine));

		foreach (TrialType trial in new[] { TrialType.KillEmAllWithPies, TrialType.DeflectPies, TrialType.CaptureTheHead })
			trials.SetScore(trial, 1000);
		trials.SetScore(TrialType.KillEmAll, 1000);
		Assert.False(trials.IsUnlocked(TrialType.SkadiTrial)); // four golds, a medal in the trial before
		trials.SetScore(TrialType.KillingMachine, 10);
		Assert.True(trials.IsUnlocked(TrialType.SkadiTrial)); // five golds
		Assert.False(trials.IsUnlocked(TrialType.GrabTheHead));

		// back on the menu, the tower shown, the way to the second tower opens
		SceneManager.LoadScene("Trials");
		Host.RunFrames(2);
		Trials_CanvasController menu = Object.FindObjectOfType<Trials_CanvasController>();
		Assert.False(menu.nextTowerButton.activeSelf);
		Assert.True(Host.RunUntil(() => menu.nextTowerButton.activeSelf, 90));
		menu.OnClickNextTower();
		Assert.True(Host.RunUntil(() => menu.previousTowerButton.activeSelf, 90));
		Assert.True(menu.trialControllers[1].gameObject.activeSelf);
		Assert.False(menu.nextTowerButton.activeSelf);
		Assert.Empty(Game.Errors);
	}
}
