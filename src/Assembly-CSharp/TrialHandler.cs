/*
 * Base MonoBehaviour for one trial run. Awake caches the scene and game managers, and Start builds
 * the CPU spawn points from spawnPointsPrefabs. InitialSpawn, StartTrial and Restart then drive
 * the run, while subclasses override the virtual hooks for scoring, medals and per-frame work.
 * Update does nothing until StartTrial sets started. From then on it polls IsTrialComplete and, on
 * the first true result, records the elapsed time, calls EndTrial and reports TrialFinished to the
 * match controller. The SpawnBot overloads share botNumber, which both numbers CPU names and
 * indexes the spawn point lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TrialHandler : MonoBehaviour {

	/// <summary>
	/// Next colour slot for SpawnAllBotsInDifferentTeams; it is post-incremented per bot and
	/// wrapped by GetTeamColor, so successive bots cycle through cpuColors.
	/// </summary>
	protected int cpuTeamColorIdx;
	protected PlayerController mainPlayer;
	protected string playerName;
	protected TrialProfile trialProfile;
	protected TrialType trialType;

	protected AudioManager audioManager;
	protected DynamicObjectsController dynamicObjects;
	protected MatchController_Trials matchController;
	protected PlayerManager playerManager;
	protected Spawner spawner;
	protected StatsManager statsManager;
	protected Timer_Banner_PanelController timerBanner;
	protected TrialManager trialManager;

	public SpawnDataProfile spawnDataProfile;
	public GameObject[] spawnPointsPrefabs;
	public bool useRandomSpawn = true;
	/// <summary>
	/// Both times start at float.MaxValue as an unset marker; StartTrial stores startTime and
	/// Update derives elapsedTime once the trial completes.
	/// </summary>
	protected float startTime = float.MaxValue;
	protected float elapsedTime = float.MaxValue;
	protected List<PlayerController> cpus = new List<PlayerController>();
	protected List<SpawnPoint> spawnPoints = new List<SpawnPoint>();
	protected GameObject prop;

	/// <summary>
	/// Count of bots spawned so far and the index the next SpawnBot or SpawnBotOrdered call reads;
	/// it is incremented before naming, so names run CPU_1, CPU_2 and so on.
	/// </summary>
	private int botNumber = 0;
	private bool complete = false;
	private TeamColor[] cpuColors = {TeamColor.Red, TeamColor.Green, TeamColor.Yellow};
	/// <summary>
	/// Spawn point indices 0..n-1 in pick order, read only by SpawnBot(TeamColor, bool).
	/// </summary>
	private List<int> indices = new List<int>();
	private bool started = false;

    // Awake is called when the script instance is being loaded.
    protected virtual void Awake() {

		matchController = (MatchController_Trials)SceneController.instance.matchController;
		playerManager = matchController.playerManager;
		spawner = SceneController.instance.spawner;
		audioManager = GameManager.instance.audioManager;
		statsManager = GameManager.instance.statsManager;
		trialManager = GameManager.instance.trialManager;
		dynamicObjects = FindObjectOfType<DynamicObjectsController>();

	}

	// Use this for initialization
	protected virtual void Start () {

		complete = false;
		LoadCustomSpawnpoints();

	}

	// Update is called once per frame
	void Update () {

		if (!started)
			return;

		// complete is set before EndTrial so the end sequence runs once; later frames fall through
		// to the else branch, where concrete tasks and score updates keep running.
		if(!complete && IsTrialComplete()){
			complete = true;
			elapsedTime = Time.time - startTime;
			EndTrial();
			matchController.TrialFinished();
		}
		else{
			DoConcreteTasks();
			UpdateScore();
		}

	}

	#region Internal methods

	internal virtual void EndTrial() {
		
	}

	internal virtual MedalType GetMedal() {

		return MedalType.None;

	}

	internal CharacterSetup GetMainCharacterSetup() {

		return mainPlayer.character;

	}

	internal virtual string GetPrettyPrintScore(int score) {

		return string.Empty;

	}

	internal virtual int GetScore() {
		
		return 0;

	}

	internal virtual void HeadLanded(Vector3 landPosition) {

	}

	/// <summary>
	/// The prop is created first because subclasses place it right after this call; the human
	/// player is looked up from playerManager.players only after players are spawned and restarted.
	/// </summary>
	internal virtual void InitialSpawn() {

		if (trialProfile.requiresProps) {
			prop = dynamicObjects.InstantiateProjector(trialProfile.props, trialProfile.props.transform.position, trialProfile.props.transform.rotation, trialProfile.props.name);
		}

		SceneController.instance.spawner.SpawnPlayers();
		playerManager.RestartAllPlayers(RestartReason.MatchStart);
		mainPlayer = GetMainPlayer();
		playerName = mainPlayer.playerName;

		if (timerBanner != null)
			timerBanner.SetupTimer(trialProfile.timerMode, trialProfile.maxTime);

		// Forced so the HUD gets an initial score even when nothing has changed yet.
		UpdateScore(true);
	}

	/// <summary>
	/// An oldScore of -1 counts as no previous score. With SortMethod.ASC a lower score wins (40
	/// beats 45), otherwise a higher one; an equal score is never a new best.
	/// </summary>
	internal bool IsBestScore(int oldScore) {

		if (oldScore == -1)
			return true;

		if (trialProfile.sortMethod == SortMethod.ASC) {
			return GetScore() < oldScore;
		}

		return oldScore < GetScore();
	}

	internal virtual void InitializeTeams() {

	}

	internal virtual void OnPlayerDetected(PlayerController playerController) {
		
	}

	/// <summary>
	/// Clears completion, both times and match stats; started is left as it is, so Update keeps
	/// polling.
	/// </summary>
	internal virtual void Restart() {

		complete = false;

		startTime = float.MaxValue;
		elapsedTime = float.MaxValue;

		statsManager.InitializeMatch();

	}

	internal virtual void ScorePoint(PlayerController playerWhoScored) {

	}

	internal void SetTimerBanner(HUDController banner) {
		if (banner != null) {
			timerBanner = banner.gameObject.GetComponentInChildren<Timer_Banner_PanelController>();
		}
	}

	internal void SetTrialProfile(TrialProfile trialProfile) {

		this.trialProfile = trialProfile;
		
	}

	internal virtual void StartTrial() {

		startTime = Time.time;
		started = true;
		if (timerBanner != null)
			timerBanner.ActivateTimer();

	}

	#endregion

	#region Protected methods

	protected virtual void DoConcreteTasks() {

	}

	/// <summary>
	/// Groups consecutive spawn points into teams of cpusPerTeam, which must be non-zero for the
	/// integer division. With cpusPerTeam 2, indices 0-1 get Red, 2-3 Green, 4-5 Yellow, and 6
	/// wraps back to Red through GetTeamColor.
	/// </summary>
	protected virtual TeamColor GetSpawnpointColor(int idx) {

		int teamIdx = idx/trialProfile.cpusPerTeam;

		TeamColor teamColor = GetTeamColor(teamIdx);
		return teamColor;
	}

	protected TeamColor GetTeamColor(int idx) {

		int colorIdx = idx%cpuColors.Length;
		TeamColor teamColor = cpuColors[colorIdx];

		return teamColor;
	}

	protected virtual bool IsTrialComplete() {

		return complete;

	}

	protected void OnMatchInitialized() {

	}

	/// <summary>
	/// Every spawn point gets one bot, all with the Red team setup.
	/// </summary>
	protected void SpawnAllBots() {
		TeamSetup teamSetup = Database.instance.GetTeamSetup(TeamColor.Red);
		for(int i = 0; i < spawnPoints.Count; i++){
			SpawnBot(spawnPoints[i],teamSetup);
		}
	}

	protected void SpawnAllBotsInDifferentTeams() {

		for (int i = 0; i < spawnPoints.Count; i++) {
			TeamSetup teamSetup = Database.instance.GetTeamSetup(GetTeamColor(cpuTeamColorIdx++));
			SpawnBot(spawnPoints[i], teamSetup);
		}
	}

	/// <summary>
	/// Picks the spawn point through indices at botNumber, so bots follow the shuffled order when
	/// useRandomSpawn is set; botNumber must stay below the spawn point count.
	/// </summary>
	protected PlayerController SpawnBot(TeamColor teamColor = TeamColor.Red, bool hasProjectors = true){
		TeamSetup teamSetup = Database.instance.GetTeamSetup(teamColor);

		return SpawnBot(spawnPoints[indices[botNumber]], teamSetup, hasProjectors);
	}

	/// <summary>
	/// Unlike the overload above, takes spawn points in creation order.
	/// </summary>
	protected PlayerController SpawnBotOrdered(TeamColor teamColor = TeamColor.Red) {

		TeamSetup teamSetup = Database.instance.GetTeamSetup(teamColor);
		
		return SpawnBot(spawnPoints[botNumber], teamSetup);
	}

	/// <summary>
	/// Shared by all spawn paths: spawns the bot as P2 with the profile's behaviour and level,
	/// spawns it at once and records it in cpus.
	/// </summary>
	protected PlayerController SpawnBot(SpawnPoint spawnPoint, TeamSetup cpuTeamSetup, bool hasProjectors = true) {
		
		botNumber ++;

		PlayerController playerController = spawner.SpawnBot(cpuTeamSetup, "CPU_" + botNumber, PlayerNumber.P2, spawnPoint, trialProfile.behaviour, trialProfile.level, hasProjectors);
		playerController.Spawn(RestartReason.None);
		cpus.Add(playerController);

		return playerController;

	}
	
	protected virtual void UpdateScore(bool forceUpdate = false) {      

	}

	#endregion

	#region Private methods

	/// <summary>
	/// Returns the first human in the player list, or null if there is none; any further human is
	/// logged as an error and ignored.
	/// </summary>
	private PlayerController GetMainPlayer() {

		PlayerController rv = null;
		
		List<PlayerController> players = playerManager.players;
		for (int i = 0; i < players.Count; i++) {
			if (players[i].playerType == PlayerType.HUMAN) {
				if (rv == null) {
					rv = players[i];
				} else {
					Debug.LogError("ERROR: More than 1 player in a Challenge");
				}
			}
		}

		return rv;
	}

	/// <summary>
	/// With no prefabs, spawnPoints stays empty. Otherwise spawn points are made in prefab order
	/// with colours from GetSpawnpointColor, while indices holds 0..n-1, passed to
	/// Shuffle.ShuffleList when useRandomSpawn is true.
	/// </summary>
	private void LoadCustomSpawnpoints() {

		if (spawnPointsPrefabs.Length == 0)
			return;

		indices.AddRange(Enumerable.Range(0, spawnPointsPrefabs.Length));
		if (useRandomSpawn) {
			Shuffle.ShuffleList<int>(indices);
		}
		
		for(int i = 0; i < spawnPointsPrefabs.Length; i++){
			SpawnPoint spawnPoint = spawner.SpawnSpawnPoint (spawnPointsPrefabs [i], PlayerType.CPU, GetSpawnpointColor(i));

			spawnPoints.Add(spawnPoint);
		}
		
	}

	#endregion

}
