/*
 * Runs a trial match on the shared match flow, passing trial-specific work to a TrialHandler built
 * from the TrialSetup chosen in MatchSettings. When loading is confirmed, the tower intro either
 * plays or is skipped. In both cases the description panel appears after a short delay. Reading
 * the panel starts the AI, the mid-point camera and the countdown. The countdown's start triggers
 * the handler's initial spawn and its end starts the trial, while goals and head landings are
 * forwarded to the handler. TrialFinished freezes play, may store a new best score and shows the
 * results panel.
 */
using UnityEngine;

public class MatchController_Trials : MatchController {
	/// <summary>
	/// Signature raised through ScoreModified by NotifyScoreChange; the totals and round values are
	/// 0 when the caller leaves them out.
	/// </summary>
	internal delegate void ScoreModifiedCallback(TeamColor teamColor, int score, int scoreTotal, int rounds, int roundsTotal);
	internal event ScoreModifiedCallback ScoreModified;

	internal HeadController headController;
	internal Head head;

	internal TrialType trialType;
	/// <summary>
	/// Static, so they outlive this component: each tower level plays its intro on its first load
	/// and skips it on later loads while these flags stay set.
	/// </summary>
	static bool tower1CutsceneShown = false;
	static bool tower2CutsceneShown = false;

	/// <summary>
	/// Slow motion is considered only when exactly this many players are alive.
	/// </summary>
	const int SLOWMO_MIN_PLAYERS = 2;
	/// <summary>
	/// Compared with a squared distance, so it stands for a distance of 6 units.
	/// </summary>
	const float SLOWMO_MIN_DIST  = 36f;
	const float SLOWMO_DURATION  = 2f;
	/// <summary>
	/// Seconds between the intro ending or being skipped and the description panel appearing.
	/// </summary>
	const float TRIAL_INFO_DELAY = 0.5f;

	/// <summary>
	/// Kept between calls; TrialFinished refills it by ref from the leaderboard.
	/// </summary>
	private FriendScores friendScores = new FriendScores();

	private TrialsMain_PanelController 	trialDescriptionPanel	= null;
	private TrialResultPanel_Controller trialResultsPanel 		= null;
	private GameTimer 			gameTimer		= null;
	private SocialBridge 		socialBridge 	= null;
	private TrialSetup 			trialSetup;
	private TrialHandler 		trialHandler;
	private TrialManager 		trialManager;
	private DynamicObjectsController dynamicObjects;
	/// <summary>
	/// Only spawned when the profile needs a head, so TrialFinished checks it for null before
	/// hiding it.
	/// </summary>
	protected GameObject 		headOutOfCamera	= null;

	/// <summary>
	/// headAvailable starts false here and is set from the trial profile only in InitializeMatch.
	/// The DescriptionRead subscription is what later starts the match, and it needs a description
	/// panel in the scene, since += on a null reference throws.
	/// </summary>
	public override void Awake() {
		base.Awake();

		this.matchType			= MatchType.TRI;
		this.headAvailable		= false;

		gameTimer				= GameManager.instance.gameTimer;
		dynamicObjects			= FindObjectOfType<DynamicObjectsController>();
		trialDescriptionPanel	= FindObjectOfType<TrialsMain_PanelController>();
		trialResultsPanel		= FindObjectOfType<TrialResultPanel_Controller>();
		socialBridge			= GameManager.instance.socialClient.socialBridge;
		trialManager			= GameManager.instance.trialManager;

		trialDescriptionPanel.DescriptionRead += OnDescriptionRead;
	}

	/// <summary>
	/// Unsubscribes so the panel stops calling into this controller once it is destroyed.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		trialDescriptionPanel.DescriptionRead -= OnDescriptionRead;
	}

	/// <summary>
	/// Chooses between the full intro and SkipIntro per tower level; the flag is set after the
	/// choice, so only the first load sees the intro. For any other level type neither path runs
	/// here.
	/// </summary>
	internal override void OnAfterLoadingConfirm() {
		SelectableLevelType currSelectableLevelType = MatchSettings.instance.levelSetup.type;
		if (currSelectableLevelType == SelectableLevelType.TowerOfTrials) {

			if(tower1CutsceneShown) {
				SkipIntro();
			} else {
				PlayIntro();
			}
			tower1CutsceneShown = true;
		} else if (currSelectableLevelType == SelectableLevelType.TowerOfTrials2) {

			if(tower2CutsceneShown) {
				SkipIntro();
			} else {
				PlayIntro();
			}
			tower2CutsceneShown = true;
		}
	}

	/// <summary>
	/// Handler for the panel's DescriptionRead event; this is the step that starts the AI and the
	/// countdown.
	/// </summary>
	internal void OnDescriptionRead() {
		aiDirector.StartMatch();
		cameraController.EnableMidPointCamera();

		trialDescriptionPanel.Hide();
		startTimer.StartCountdown();
	}

	/// <summary>
	/// Detaches the head from the scorer and disables the head controller and bases before the
	/// handler records the point, then RestartPoint resets the point.
	/// </summary>
	internal override void ScorePoint(PlayerController playerWhoScored, BaseBehaviour plinth) {
		headController.Disable();
		playerWhoScored.useHead.DetachHead();

		DisableBases();

		playerManager.SetVibration(Assets.vibration.goalScored);

		trialHandler.ScorePoint(playerWhoScored);

		RestartPoint();
	}

	internal override void StartTimerFinished() {
		base.StartTimerFinished();

		trialHandler.StartTrial();
	}

	/// <summary>
	/// Spawns the trial's first actors and limits players to pivoting while the countdown runs.
	/// </summary>
	internal override void StartTimerStarted() {
		base.StartTimerStarted();

		trialHandler.InitialSpawn();
		playerManager.SetPlayersToPivotOnly();
	}

	internal override void HeadLanded(Vector3 landPosition) {
		base.HeadLanded (landPosition);

		trialHandler.HeadLanded(landPosition);
	}

	#region Implemented by Trial Modes
	/// <summary>
	/// Sets trialType and trialSetup just as InitializeMatch does, and assigns timerController,
	/// which InitializeMatch passes to the handler as its timer banner; the handler gets whatever
	/// this field holds at that moment.
	/// </summary>
	internal HUDController InstantiateHUD() {
		trialType 	= MatchSettings.instance.trialType;
		trialSetup	= Database.instance.trialsSetup.GetTrialSetup(trialType);

		timerController = Utils.InstantiateTimer(trialSetup.profile.timerPrefab);

		return Utils.InstantiateHUD(trialSetup.hudPrefab);
	}

	internal void NotifyPlayerDetected(PlayerController playerController) {
		trialHandler.OnPlayerDetected(playerController);
	}

	/// <summary>
	/// Raises ScoreModified only when there is a subscriber.
	/// </summary>
	internal void NotifyScoreChange(TeamColor teamColor, int score, int scoreTotal = 0, int round = 0, int roundsTotal = 0) {
		if (this.ScoreModified != null)
			this.ScoreModified(teamColor, score, scoreTotal, round, roundsTotal);
	}

	/// <summary>
	/// Ends the trial: sets the Results stage, hides UI, stops vibration and locomotion, then
	/// compares the handler's score with the stored best and shows the results.
	/// </summary>
	internal void TrialFinished() {
		matchStage = MatchStage.Results;
		if (headOutOfCamera != null) {
			headOutOfCamera.SetActive(false);
		}

		bool isNewBestScore = false;
		// Read before SetScore below, so IsBestScore compares against the previous record.
		int currBestScore = trialManager.GetBestScore(trialSetup.name);

		//Apply blur
		CameraController.EnableBlur ();

		//Hide banners
		if (timerController != null)
			timerController.Hide();

		if (hudController != null)
			hudController.Hide();

		//Stop vibration
		playerManager.StopVibration();

		//Disable players
		playerManager.DisablePlayersLocomotion();

		//Hide head info
		playerManager.HidePlayersUI();

		int currScore = trialHandler.GetScore();
		MedalType earnedMedal = trialHandler.GetMedal();

		// Only a run that earns a medal plays the win sound and can store a new best score;
		// without a medal the stored best is left as it was.
		if(earnedMedal != MedalType.None) {
			audioManager.PlaySfx(Assets.ui.matchWin);

			isNewBestScore = trialHandler.IsBestScore(currBestScore);
			if(isNewBestScore)
				trialManager.SetScore(trialSetup.type, currScore);
		} else {
			audioManager.PlaySfx(Assets.ui.matchLose);
		}
		audioManager.PlayFrontend(2.0f);
		
		// add played count
		socialBridge.IncTrialsPlayed();

		trialManager.GetLeaderboard(trialSetup.name, ref friendScores);

		/**
		 * Just can earn some medal OR it's the last trial.
		 */
		bool showNextOption = false;
		// Values not below TrialType.Count leave showNextOption false; otherwise it is true when a
		// medal was earned or the next trial is already unlocked.
		if(trialType < TrialType.Count) {
			showNextOption = (earnedMedal != MedalType.None) || trialManager.IsNextUnlocked(trialType);
		}

		//Show result
		trialResultsPanel.ShowResult(trialHandler, trialManager.GetPersonaName(), isNewBestScore, earnedMedal, currScore,
			trialSetup.profile.leaderboardEntryType, friendScores, showNextOption);

		//Set controller to menu input state
		inputManager.ApplyMapping(MappingType.MenuMain);
	}
	#endregion

	/// <summary>
	/// Builds the trial from its setup: instantiates the handler prefab, copies the profile flags
	/// that RestartEverything checks, and spawns only what the profile asks for. Base
	/// initialization runs last, after these fields and objects are set.
	/// </summary>
	protected override void InitializeMatch() {
		//Instantiate trial
		trialType			= MatchSettings.instance.trialType;
		trialSetup			= Database.instance.trialsSetup.GetTrialSetup(trialType);
		GameObject trialObj = (GameObject)Instantiate(trialSetup.handler);
		trialHandler		= trialObj.GetComponent<TrialHandler>();

		TrialProfile profile = trialSetup.profile;
		trialHandler.SetTrialProfile(profile);
		trialHandler.SetTimerBanner(timerController);

		headAvailable		= profile.needsHead;
		plinthAvailable		= profile.needsBases;
		refillItems			= profile.refillItems;

		//Spawn prefabs
		SpawnDataProfile spawnProfile	= trialHandler.spawnDataProfile;
		Spawner spawner					= SceneController.instance.spawner;

		spawner.SpawnSpawnPoints(spawnProfile);

		if(profile.needsBases) {
			spawner.SpawnBases();
			InitializeBases();
		}

		// headController, head and headOutOfCamera are assigned only here, so RestartEverything
		// guards the head with headAvailable and TrialFinished checks for null.
		if(profile.needsHead) {
			headController	= spawner.SpawnHead(spawnProfile);
			head			= headController.head;
			spawner.SpawnMountedHeads();
			headOutOfCamera = spawner.SpawnHeadOutOfCamera();
		}

		spawner.SpawnItems(spawnProfile);

		if(profile.route != null) {
			GameObject routeRef = profile.route;
			dynamicObjects.InstantiateProp(routeRef, routeRef.name);
		}

		//Initialize cameras
		Camera cam							= CameraController.GetMainCamera();
		MidPointCamera midPointCamera		= cam.GetComponent<MidPointCamera>();
		midPointCamera.fixedCamera			= profile.needsFixedCamera;

		base.InitializeMatch();
	}

	/// <summary>
	/// Invoke finds the method by its name string, so renaming ShowTrialInfo stops the panel from
	/// appearing without a compile error.
	/// </summary>
	protected override void OnIntroFinished() {
		matchInfoController.Hide();

		Invoke("ShowTrialInfo", TRIAL_INFO_DELAY);
	}

	void ShowTrialInfo() {
		trialDescriptionPanel.ShowInfo(trialSetup);

		GameManager.instance.audioManager.PlayUI(Assets.ui.transitionIn);
	}

	/// <summary>
	/// Does what the end of the intro would: switches to the mid-point camera, starts the level
	/// theme, signals the last intro phase and schedules the panel.
	/// </summary>
	void SkipIntro() {
		cameraController.EnableMidPointCamera();

		GameManager.instance.audioManager.PlayLevelThm();

		NotifyIntroLastPhase();

		Invoke("ShowTrialInfo", TRIAL_INFO_DELAY);
	}

	/// <summary>
	/// Head and bases restart only when the profile turned them on, since headController is unset
	/// otherwise.
	/// </summary>
	protected override void RestartEverything() {
		base.RestartEverything();

		if(headAvailable) {
			headController.Restart(HeadRestartReason.PointScored);
		}

		if(plinthAvailable) {
			EnableBases();
		}
	}

	/// <summary>
	/// Applies slow motion once while slowMotionApplied stays set, and only after a point with
	/// exactly two players alive. For example, enemies 5 units apart give 25 &lt; 36 and trigger 2
	/// seconds of slow motion; 7 units apart give 49 and do not.
	/// </summary>
	void ProcessSlowMotion() {
		if(slowMotionApplied) {
			return;
		}

		if(matchStage == MatchStage.AfterPoint && playerManager.GetNumberOfAlivePlayers() == SLOWMO_MIN_PLAYERS) {
			float minSqrDistBetweenEnemies = playerManager.GetMinSqrDistBetweenEnemies();

			if(minSqrDistBetweenEnemies < SLOWMO_MIN_DIST) {
				gameTimer.ApplySlowMotion(SLOWMO_DURATION);
				slowMotionApplied = true;
			}
		}
	}
}
