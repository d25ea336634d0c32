/*
 * Runs a last-man-standing match with no head, no plinth and no respawns. Each kill during Playing
 * asks the player manager for the last team standing. If there is one, a one-second window opens.
 * When Update sees that window expire, ProcessExtraTimeEnd checks again: a surviving team gets an
 * FFA stat point and a point through the base ProcessPointScored, and if nobody survives, a draw
 * is shown. When the round time ends, the match ends directly.
 */
using UnityEngine;


public class MatchController_LMS : MatchController_Points
{
    // Const
    const float EXTRA_KILL_TIME = 1.0f;


    // Privates
    bool isExtraKillTime;
    float extraKillTimeEnd;


    // -------------------------------------------------------------------------
    // Public
    // -------------------------------------------------------------------------


    public override void Awake()
    {
        base.Awake();

        matchType = MatchType.LMS;
        headAvailable = false;
        plinthAvailable = false;
        canRespawn = false;
    }


    protected override void Update()
    {
        base.Update();

        if (matchStage != MatchStage.Playing) { return; }
        if (!isExtraKillTime) { return; }

        if (Time.time >= extraKillTimeEnd)
        {
            isExtraKillTime = false;
            ProcessExtraTimeEnd();
        }
    }


    internal override void ProcessRoundTimeEnded()
    {
        Debug.Log("LMS Round Time is over!!");
        if (roundTimer != null) { roundTimer.PauseAndHide(); }
        cameraController.RetargetMovingObjects();

        ProcessMatchEnd();
    }


    internal override void Kill(PlayerController deadPlayer, PlayerController killerPlayer)
    {
        if (matchStage != MatchStage.Playing) { return; }

        // The outcome depends only on who is still alive, not on which player killed whom.
        TeamColor team = playerManager.GetLastManStanding();
        if (team != TeamColor.None)
        {
            isExtraKillTime = true;
            // Each qualifying kill restarts the window one second from now.
            extraKillTimeEnd = Time.time + EXTRA_KILL_TIME;
        }
    }


    protected override void InitializeMatch()
    {
        SpawnDataProfile profile = MatchSettings.instance.levelSetup.FFASpawnData;
        Spawner spawner = SceneController.instance.spawner;

        spawner.SpawnSpawnPoints(profile);
        spawner.SpawnItems(profile);
        spawner.SpawnPlayers();

        base.InitializeMatch();
    }


    // -------------------------------------------------------------------------
    // Privates
    // -------------------------------------------------------------------------


    void ProcessExtraTimeEnd()
    {
        // The check is repeated because the last survivors may die during the window, which leaves
        // TeamColor.None and leads to a draw.
        TeamColor team = playerManager.GetLastManStanding();
        if (team != TeamColor.None)
        {
            GameTeam gameTeam = playerManager.GetTeam(team);
            statsManager.AddFFAPoints(gameTeam, 1);
            ProcessPointScored(team);
        }
        else
        {
            // All dead, nobody scores
            ShowDraw();
        }
    }


    void ShowDraw()
    {
        // This mirrors a scored point by setting AfterPoint and starting the kill timer, but no
        // point is won and lastRestartReason keeps its previous value.
        matchStage = MatchStage.AfterPoint;

        if (roundTimer != null) { roundTimer.PauseAndHide(); }

        audioManager.PlaySfx(Assets.ui.matchDraw);
        announcementsController.ShowDraw();
        announcementsController.ActivateKillTimer(DELAY_BEFORE_POINT_RESET);
    }
}
