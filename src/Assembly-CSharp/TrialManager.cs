/*
 * Keeps one medal per trial and turns trial scores into medals, unlocks, achievements and
 * leaderboard uploads. It also fills MatchSettings before loading a trial level. The medals array
 * is indexed by the trial enum value. RefreshMedals rebuilds it from the social bridge's best
 * scores whenever leaderboard data arrives, while SetScore only raises one trial's medal locally
 * after a run. GetMedal sends each trial type to a threshold rule from its TrialProfile, some
 * counting points and some time. InitializeInstance must supply trialsSetup, and Start the
 * selectable teams, before medals, scores or LoadTrial are used.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TrialManager : MonoBehaviour {

	/// <summary>
	/// Size of medals; the loops over indices 0 to 19 cover the same twenty slots.
	/// </summary>
	private const int numOfMedals = 20;
	internal const int NUM_FRIENDS = 3;

	InputManager inputManager;
	SocialBridge socialBridge;
	/// <summary>
	/// Trial most recently passed to LoadTrial, read by ReloadTrial and LoadNextTrial.
	/// </summary>
	TrialType lastTrial;
	LevelManager levelManager;
	List<TeamSetup> teamsSetup;
	TextManager textManager;
	TrialsSetup trialsSetup;
	Unlocker unlocker;

	MedalType[] medals = new MedalType[numOfMedals];
	
	public delegate void MedalsRefreshedCallback();
	public event MedalsRefreshedCallback MedalsRefreshed;

	// Awake is called when the script instance is being loaded.
	void Awake() {
		
		inputManager = GameManager.instance.inputManager;
		levelManager = GameManager.instance.levelManager;
		socialBridge = GameManager.instance.socialClient.socialBridge;
		textManager = GameManager.instance.textManager;
		unlocker = GameManager.instance.unlocker;

		ClearMedals();

		// Medals are recomputed each time the social bridge reports leaderboard data.
		socialBridge.LeaderboardDataReceived += new SocialBridge.LeaderboardDataReceivedCallback(RefreshMedals);

	}

	void OnDestroy() {

		// A new delegate for the same instance method compares equal, so this removes the handler
		// added in Awake.
		socialBridge.LeaderboardDataReceived -= new SocialBridge.LeaderboardDataReceivedCallback(RefreshMedals);

	}

	// Use this for initialization
	void Start () {

		TeamsSetup teams = Database.instance.teams;
		teamsSetup = teams.GetSelectable(MatchType.TRI);

	}

	internal int GetBestScore(string trialName) {

		return socialBridge.GetBestScore(trialName);

	}

	internal int GetCntGold() {

		int cntGold = 0;
		for (int trialIdx=0; trialIdx<=19; trialIdx++) {
			if (medals[trialIdx] != MedalType.Gold)
				continue;
			cntGold++;
		}

		return cntGold;
	}

	internal TrialSetup GetTrialSetup(TrialType trialType) {

		return trialsSetup.GetTrialSetup(trialType);

	}

	internal string GetTrialName(TrialType trialType) {

		TrialSetup trialSetup = trialsSetup.GetTrialSetup(trialType);
		string trialTextId = trialSetup.titleTextId;

		string trialName = textManager.GetText(trialTextId);
		return trialName;
	}

	internal void GetLeaderboard(string trialName, ref FriendScores scores) {

		socialBridge.GetLeaderboard(trialName, ref scores);

	}

	internal string GetPersonaName() {

		return socialBridge.GetPersonaName();

	}

	/// <summary>
	/// Cached value only; it reflects the last RefreshMedals or SetScore.
	/// </summary>
	internal MedalType GetMedal(TrialType trialType) {

		return medals[(int)trialType];

	}

	/// <summary>
	/// Negative scores give no medal. Point trials use the score truncated to int. Time trials use
	/// it scaled by 0.01, so a stored 4550 is compared as 45.5 against the thresholds. Trial types
	/// not listed in the switch get no medal.
	/// </summary>
	internal MedalType GetMedal(TrialType trialType, float score) {

		if (score < 0)
			return MedalType.None;

		TrialProfile trialProfile = trialsSetup.GetTrialSetup(trialType).profile;
		MedalType medal = MedalType.None;

		int intScore = (int)score;
		float floatScore = score*0.01f;

		switch (trialType) {
			case TrialType.AgyoTrial: medal = GetBasketWithHeadsMedal(trialProfile, intScore); break; // Agyo trial: Medals by collected heads
            case TrialType.DeflectPies: medal = GetDeflectNPiesMedal(trialProfile, floatScore); break; // Deflect x pies trial: Medals by time
			case TrialType.Escape: medal = GetDodgeMedal(trialProfile, floatScore); break; // Dodge mode trial: Medals by time
			case TrialType.PieKillingMachine: medal = GetPieKillingMachineMedal(trialProfile, intScore); break; // Pie machine trial: Medals by points
			case TrialType.KillEmAllWithPies: medal = GetHitTargetWithPiesMedal(trialProfile, floatScore); break; // Hit target with pies trial: Medals by time
			case TrialType.KillingMachine: medal = GetKillEnemiesInTimeMedal(trialProfile, intScore); break; // Kill enemies in time: Medals by points
			case TrialType.KillEmAll: medal = GetKillNEnemiesMedal(trialProfile, floatScore); break; // Kill N enemies: Medals by time
			case TrialType.JumpAttackKillingMachine: medal = GetKillNWithJumpAttackMedal(trialProfile, intScore); break; // Kill with jump attack: Medals by kills
			case TrialType.DashKillingMachine: medal = GetSlideSlalomMedal(trialProfile, intScore); break; // Slide slalom trial: Medals by points
			case TrialType.CaptureTheHead: medal = GetWinAgainstCPUMedal(trialProfile, floatScore); break; // Play against CPU trial: medal by time
			case TrialType.GrabTheHead: // Score as many points as you can by keeping holding the head
			case TrialType.SkadiTrial: // Go bowling with heads: Medals by bowling points
			case TrialType.NamazuTrial: // Keep a specific head as long as possible: percentage
			case TrialType.ZeusTrial: // Score as many point as you can avoiding lightning: points
			case TrialType.BastetTrial: // Keep X Heads: points
			case TrialType.TezcatlipocaTrial: // Keep a specific head as long as possible: points
			case TrialType.KillEmInTeam: // Destroy all CPUs with your teammates: points
			case TrialType.MasterOfItems: // Aztec trial: Medals by points
				medal = GetTrialMedalByPoints(trialProfile, intScore); break;
			case TrialType.GaiaTrial: // Stay as much time as you can over the lava: time
			case TrialType.ItemRain: // Headless trial: Medals by accummulated time (the one that is least headless)
				medal = GetTrialMedalByAccumulatedTime(trialProfile, floatScore); break;
			default: break;
		}

		return medal;
	}

	/// <summary>
	/// Enum.Parse throws on an unrecognised name; the catch logs it and the method falls back to
	/// KillEmAll.
	/// </summary>
	internal TrialType GetTrialTypeByString(string param) {

		TrialType trialType = TrialType.KillEmAll;
		try {
			trialType = (TrialType)Enum.Parse(typeof(TrialType), param);
		} catch (Exception) {
			Debug.LogErrorFormat("Parse: Can't convert {0} to enum, please check the spell.", param);
		}
		return trialType;

	}

	internal void InitializeInstance() {

		trialsSetup = Database.instance.trialsSetup;

	}

	/// <summary>
	/// MasterOfItems is treated as the last trial, so it never has a next one to unlock.
	/// </summary>
	internal bool IsNextUnlocked(TrialType trialType) {

		bool isNextUnlocked = trialType<TrialType.MasterOfItems && IsUnlocked(trialType+1);
		return isNextUnlocked;

	}

	/// <summary>
	/// Nothing is unlocked before the social bridge is initialised. KillEmAll is always open, and
	/// SkadiTrial depends on the gold count through the unlocker. Every other trial opens once the
	/// trial with the previous enum value holds any medal.
	/// </summary>
	internal bool IsUnlocked(TrialType trialType) {

		if (!socialBridge.IsInitialized())
			return false;

		if (trialType == TrialType.KillEmAll)
			return true;

		if (trialType == TrialType.SkadiTrial) {
			return unlocker.IsUnlockedTowerMedium(GetCntGold());
		}

		if (medals[(int)trialType-1] != MedalType.None) {
			// Previous trial passed -> unlock this one
			return true;
		}

		return false;
	}

	internal void ReloadTrial() {

		LoadTrial(lastTrial);

	}

	/// <summary>
	/// Advances by enum value and wraps from MasterOfItems back to KillEmAll.
	/// </summary>
	internal void LoadNextTrial() {

		TrialType nextTrialType = TrialType.KillEmAll;
		if (lastTrial!=TrialType.MasterOfItems) {
			nextTrialType = lastTrial+1;
		}

		LoadTrial(nextTrialType);

	}

	/// <summary>
	/// Builds the roster and fills MatchSettings with players, head, level, match and pie settings.
	/// It records lastTrial and only then loads the level, so the scene finds its settings already
	/// in place.
	/// </summary>
	internal void LoadTrial(TrialType trialType) {

		Levels towerLevel;

		int playerId = inputManager.GetPlayerIdForMainWithJoystick();
		TeamsController teamsController = new TeamsController();
		teamsController.AddTeams(teamsSetup);

		TeamController blueTeam = teamsController.GetTeam(TeamColor.Blue);
		// The human goes on Blue, with the player id of the main joystick.
		blueTeam.AddNewPlayerSetupToTeam(PlayerNumber.P1, playerId);

		TrialProfile trialProfile = trialsSetup.GetTrialSetup(trialType).profile;
		if (trialProfile.cpuSpawnType == CPUSpawnType.UseSpawnData) {
			TeamController redTeam = teamsController.GetTeam(TeamColor.Red);
			// CPUs are added only for UseSpawnData profiles, as player numbers after P1; with
			// numOfEnemies 3 they are P2, P3 and P4.
			for(int cpuNumber=1; cpuNumber<=trialProfile.numOfEnemies; cpuNumber++) {
				redTeam.AddNewCPUSetupToTeam((PlayerNumber)(cpuNumber+1), trialProfile.behaviour, trialProfile.level);
			}
		}

		MatchSettings.instance.SetPlayers(teamsController.GetTeamsData());

		// Bastet is the default when the profile needs no head, because a head setup is always
		// passed to SetLevelSettings.
		HeadType headType = HeadType.Bastet;
		if (trialProfile.needsHead) {
			headType = trialProfile.head;
		}
		HeadSetup headSetup = Database.instance.GetHeadSetup(headType);
		
		towerLevel = GetTowerLevel(trialType);

		LevelSetup levelSetup = Database.instance.GetLevelSetup((SelectableLevelType)towerLevel);
		MatchSettings.instance.SetLevelSettings(headSetup, levelSetup);
		MatchSettings.instance.SetMatchSettings_TRI(trialType, trialProfile.numOfRounds, trialProfile.numOfPoints, trialProfile.teamKills);
		MatchSettings.instance.SetItemSettings(ItemType.Pie, trialProfile.numOfPies);

		lastTrial = trialType;

		levelManager.LoadPlayableLevel(towerLevel);
	}

	/// <summary>
	/// Overwrites every medal with the one earned by the server's best score, replacing any medal
	/// SetScore raised locally. MedalsRefreshed listeners are notified before achievements are
	/// checked.
	/// </summary>
	internal void RefreshMedals() {

		if (!socialBridge.IsInitialized())
			return;

		for (int trialIdx = 0; trialIdx <= 19; trialIdx++) {
			TrialType trialType = (TrialType)trialIdx;
			string trialId = trialsSetup.GetTrialSetup(trialType).name;
			int trialScore = socialBridge.GetBestScore(trialId);
			medals[trialIdx] = GetMedal(trialType, trialScore);
		}

		if (MedalsRefreshed != null)
			MedalsRefreshed();

		CheckTrialAchievements();
	}

	/// <summary>
	/// Called with a finished run's score. The local medal only goes up; an equal or lower medal is
	/// kept and the achievement check is skipped. The unlocker always gets the old and new gold
	/// counts, which are equal when nothing improved, and the score is always uploaded.
	/// </summary>
	internal void SetScore(TrialType trialType, int score) {

		TrialSetup trialSetup = trialsSetup.GetTrialSetup(trialType);

		int oldCntGold = GetCntGold();
		int newCntGold = oldCntGold;

		int oldGoldCount = oldCntGold;

		MedalType oldMedal = medals[(int)trialType]; 	// The medal we had in previous trial execution. It may not be the latest medal from the server (takes a few seconds to updates)
		MedalType newMedal = GetMedal(trialType, score);// The new medal gotten after this execution

		// Compares MedalType by its underlying values.
		if (oldMedal < newMedal) {

			medals[(int)trialType] = newMedal;
			newCntGold = GetCntGold();
			CheckTrialAchievements();
		}

		unlocker.CheckIfNewGoldInTrialUnlocksAnything(oldGoldCount, newCntGold);

		socialBridge.UploadLeaderboardScore(trialSetup, score);
	}

	/// <summary>
	/// A trial counts as completed with any medal; the gold count feeds both gold-based checks.
	/// </summary>
	void CheckTrialAchievements() {

		int practitionerTrialsCompleted = 0;
		int goldenTrialsCompleted = 0;

		practitionerTrialsCompleted = GetCntCompleted();
		goldenTrialsCompleted = GetCntGold();

		socialBridge.CheckTrialist(practitionerTrialsCompleted);
		socialBridge.CheckGoldenTrialist(goldenTrialsCompleted);
		socialBridge.CheckUltraTrialist(goldenTrialsCompleted);
	}

	void ClearMedals() {

		for (int trialIdx = 0; trialIdx <= 19; trialIdx++) {
			medals[trialIdx] = MedalType.None;
		}
		
	}

	/// <summary>
	/// Any positive score earns at least Bronze, so bronzeThreshold is not read, and zero or less
	/// earns nothing. With gold 10 and silver 5, 3 points is Bronze and 7 is Silver.
	/// </summary>
	MedalType GetBasketWithHeadsMedal(TrialProfile trialProfile, int points) {

		MedalType medal = MedalType.None;

		if ( 0 < points) {
			if (trialProfile.goldThreshold <= points)
				medal = MedalType.Gold;
			else if (trialProfile.silverThreshold <= points)
				medal = MedalType.Silver;
			else
				medal = MedalType.Bronze;
		}

		return medal;
	}

	internal int GetCntCompleted() {

		int cntCompleted = 0;
		for (int trialIdx=0; trialIdx<=19; trialIdx++) {
			if (medals[trialIdx] == MedalType.None)
				continue;
			cntCompleted++;
		}

		return cntCompleted;
	}

	/// <summary>
	/// Faster is better, so each threshold is an upper limit. With gold 30, silver 45 and bronze
	/// 60, a time of 40.0 earns Silver and 61.0 earns nothing.
	/// </summary>
	MedalType GetDeflectNPiesMedal(TrialProfile trialProfile, float time) {

		if (time <= 0.0f) // No time at all, so no medal
			return MedalType.None;

		MedalType medal = MedalType.None;

		if (time <= trialProfile.goldThreshold)
			medal = MedalType.Gold;
		else if (time <= trialProfile.silverThreshold)
			medal = MedalType.Silver;
		else if (time <= trialProfile.bronzeThreshold)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Longer survival is better, so each threshold is a minimum. There is no zero check, so a time
	/// of 0 earns a medal if a threshold is 0 or below.
	/// </summary>
	MedalType GetDodgeMedal(TrialProfile trialProfile, float time) {

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= time)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= time)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= time)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Higher points are better; each threshold is a minimum, checked from gold down.
	/// </summary>
	MedalType GetPieKillingMachineMedal(TrialProfile trialProfile, int points) {

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= points)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= points)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= points)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Same faster-is-better rule as GetDeflectNPiesMedal.
	/// </summary>
	MedalType GetHitTargetWithPiesMedal(TrialProfile trialProfile, float time) {

		if (time <= 0.0f) // No time at all, so no medal
			return MedalType.None;
		
		MedalType medal = MedalType.None;
		
		if (time <= trialProfile.goldThreshold)
			medal = MedalType.Gold;
		else if (time <= trialProfile.silverThreshold)
			medal = MedalType.Silver;
		else if (time <= trialProfile.bronzeThreshold)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Same points rule as GetPieKillingMachineMedal.
	/// </summary>
	MedalType GetKillEnemiesInTimeMedal(TrialProfile trialProfile, int points) {

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= points)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= points)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= points)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Same faster-is-better rule as GetDeflectNPiesMedal.
	/// </summary>
	MedalType GetKillNEnemiesMedal(TrialProfile trialProfile, float time) {

		if (time <= 0.0f) // No time at all, so no medal
			return MedalType.None;

		MedalType medal = MedalType.None;
		
		if (time <= trialProfile.goldThreshold)
			medal = MedalType.Gold;
		else if (time <= trialProfile.silverThreshold)
			medal = MedalType.Silver;
		else if (time <= trialProfile.bronzeThreshold)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Same points rule as GetPieKillingMachineMedal, applied to kill counts.
	/// </summary>
	MedalType GetKillNWithJumpAttackMedal(TrialProfile trialProfile, int points) {

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= points)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= points)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= points)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Same points rule as GetPieKillingMachineMedal.
	/// </summary>
	MedalType GetSlideSlalomMedal(TrialProfile trialProfile, int points) {

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= points)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= points)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= points)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Returns the level where the trial will be played.
	/// </summary>
	/// <returns>The tower level.</returns>
	Levels GetTowerLevel(TrialType trialType) {

		Levels towerLevel;

		// Trials up to SkadiTrial in enum order play in the first tower, and all later ones in the
		// second.
		if (trialType <= TrialType.SkadiTrial) {
			towerLevel = Levels.TowerOfTrials;
		} else {
			towerLevel = Levels.TowerOfTrials2;
		}

		return towerLevel;
	}

	/// <summary>
	/// Same faster-is-better rule as GetDeflectNPiesMedal.
	/// </summary>
	MedalType GetWinAgainstCPUMedal(TrialProfile trialProfile, float time) {

		if (time <= 0.0f) // No time at all, so no medal
			return MedalType.None;

		MedalType medal = MedalType.None;
		
		if (time <= trialProfile.goldThreshold)
			medal = MedalType.Gold;
		else if (time <= trialProfile.silverThreshold)
			medal = MedalType.Silver;
		else if (time <= trialProfile.bronzeThreshold)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Shared points rule for the eight trial types grouped above its call in GetMedal.
	/// </summary>
	MedalType GetTrialMedalByPoints(TrialProfile trialProfile, int points) {

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= points)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= points)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= points)
			medal = MedalType.Bronze;

		return medal;
	}

	/// <summary>
	/// Longer accumulated time is better; zero or less earns nothing, and otherwise each threshold
	/// is a minimum.
	/// </summary>
	MedalType GetTrialMedalByAccumulatedTime(TrialProfile trialProfile, float time) {

		if (time <= 0.0f) // No time at all, so no medal
			return MedalType.None;

		MedalType medal = MedalType.None;

		if (trialProfile.goldThreshold <= time)
			medal = MedalType.Gold;
		else if (trialProfile.silverThreshold <= time)
			medal = MedalType.Silver;
		else if (trialProfile.bronzeThreshold <= time)
			medal = MedalType.Bronze;

		return medal;
	}

}
