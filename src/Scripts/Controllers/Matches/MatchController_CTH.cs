/*
 * Runs a points match in which players carry a head to a plinth. InitializeMatch spawns the bases,
 * spawn points, head, mounted heads, off-camera head marker, items and players, and only then runs
 * the base setup. ScorePoint takes the head out of play, closes the bases, scores through the
 * shared path in MatchController_Points and tells the plinth the team's new totals.
 * RestartEverything puts the head and bases back for the next point, and Update adds a one-shot
 * slow-motion check after each point.
 */
using UnityEngine;


public class MatchController_CTH : MatchController_Points
{
    // Constants
    const int SLOWMO_MIN_PLAYERS = 2;
    const float SLOWMO_MIN_DIST = 36.0f; // 6 meters (squared)
    const float SLOWMO_DURATION = 2.0f;


    // Internal
    internal HeadController headController;
    internal Head head;


    // Privates
    GameTimer gameTimer;


    // -------------------------------------------------------------------------
    // Public
    // -------------------------------------------------------------------------


    public override void Awake()
    {
        base.Awake();

        matchType = MatchType.CTH;
        headAvailable = true;
        plinthAvailable = true;

        gameTimer = GameManager.instance.gameTimer;
    }


    protected override void Update()
    {
        base.Update();

        ProcessSlowMotion();
    }


    internal override void ScorePoint(PlayerController playerWhoScored, BaseBehaviour plinth)
    {
        headController.Disable();

        playerWhoScored.useHead.DetachHead();
        DisableBases();

        statsManager.AddHeadPoint(playerWhoScored);

        playerManager.SetVibration(Assets.vibration.goalScored);

        // ProcessPointScored runs before plinth.ScorePoint, so GetRound and GetPoints already
        // include the point just won.
        TeamColor team = playerWhoScored.teamColor;
        ProcessPointScored(team);

        plinth.ScorePoint(GetRound(team), GetPoints(team));
    }


    protected override void InitializeMatch()
    {
        SpawnDataProfile profile = MatchSettings.instance.levelSetup.CTHSpawnData;
        Spawner spawner = SceneController.instance.spawner;

        spawner.SpawnBases();
        InitializeBases();

        spawner.SpawnSpawnPoints(profile);
        headController = spawner.SpawnHead(profile);

        // The head is cached once here and reused by other code through the internal field.
        head = headController.head;

        spawner.SpawnMountedHeads();

        headOutOfCamera = spawner.SpawnHeadOutOfCamera();

        spawner.SpawnItems(profile);

        spawner.SpawnPlayers();

        // The base setup runs last, after every object it may rely on has been spawned.
        base.InitializeMatch();
    }


    // -------------------------------------------------------------------------
    // Privates
    // -------------------------------------------------------------------------


    void ProcessSlowMotion()
    {
        // Once the flag is set, no further checks run until something clears it.
        if (slowMotionApplied) { return; }

        if (matchStage == MatchStage.AfterPoint)
        {
            // The check needs exactly two players alive; with three alive it is skipped.
            if (playerManager.GetNumberOfAlivePlayers() == SLOWMO_MIN_PLAYERS)
            {
                float distSqr = playerManager.GetMinSqrDistBetweenEnemies();
                // Enemies 5 m apart give 25, which is below 36 and triggers slow motion; 7 m gives
                // 49 and does not.
                if (distSqr < SLOWMO_MIN_DIST)
                {
                    gameTimer.ApplySlowMotion(SLOWMO_DURATION);
                    slowMotionApplied = true;
                }
            }
        }
    }


    protected override void RestartEverything()
    {
        base.RestartEverything();

        // The base restart runs first, and then the head and bases are restored for the next
        // point.
        headController.Restart(HeadRestartReason.PointScored);
        EnableBases();
    }


    internal override void OnRoundTimeEnd()
    {
        // The bases close before the base handler decides how the round ends.
        DisableBases();
        base.OnRoundTimeEnd();
    }
}
