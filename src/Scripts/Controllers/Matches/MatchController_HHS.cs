/*
 * Scores a free-for-all match by kills, with no head or plinth. Killing a player of another team
 * gains the killer's team a point, and killing a teammate loses one. When a point ends the current
 * round, a one-second window for extra kills opens instead of ending at once. Update watches that
 * window, and when it runs out, ProcessExtraTimeEnd writes each team's positive round points to
 * the stats and ends the match. When the round time ends, a sole leader wins the round and the
 * match ends either way.
 */
using UnityEngine;


public class MatchController_HHS : MatchController_Points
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

        matchType = MatchType.HHS;
        headAvailable = false;
        plinthAvailable = false;
    }


    protected override void Update()
    {
        base.Update();

        // The window is only checked during Playing; in any other stage it simply waits.
        if (matchStage != MatchStage.Playing) { return; }
        if (!isExtraKillTime) { return; }

        if (Time.time >= extraKillTimeEnd)
        {
            isExtraKillTime = false;
            ProcessExtraTimeEnd();
        }
    }


    internal override void Kill(PlayerController deadPlayer, PlayerController killerPlayer)
    {
        // Kills outside the Playing stage change no score.
        if (matchStage != MatchStage.Playing) { return; }

        TeamColor deadTeam = deadPlayer.teamColor;
        TeamColor killerTeam = killerPlayer.teamColor;

        if (deadTeam != killerTeam)
        {
            ProcessPointScored(killerTeam);
        }
        else
        {
            ProcessPointLost(killerTeam);
        }
    }


    /// <summary>
    /// This replaces the base scoring path entirely, so no point or round announcements play here.
    /// Each point scored while the round is at its end pushes the window back by another second.
    /// </summary>
    internal override void ProcessPointScored(TeamColor team)
    {
        matchState.WinPoint(team);
        if (matchState.IsCurrentRoundEnd())
        {
            isExtraKillTime = true;
            // A point at Time.time 42.3 keeps the window open until 43.3.
            extraKillTimeEnd = Time.time + EXTRA_KILL_TIME;
        }
    }


    internal override void ProcessRoundTimeEnded()
    {
        if (roundTimer != null) { roundTimer.PauseAndHide(); }
        cameraController.RetargetMovingObjects();

        var leaders = matchState.GetCurrentRoundLeaders();
        // On a tie no round is awarded, but the match still ends.
        if (leaders.Count == 1)
        {
            TeamColor team = leaders[0];
            matchState.WinCurrentRound(team);
        }

        ProcessMatchEnd();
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


    void ProcessPointLost(TeamColor team)
    {
        matchState.RemovePoint(team);

        // A lost point cancels the window only if the round is no longer at its end.
        if (!matchState.IsCurrentRoundEnd())
        {
            isExtraKillTime = false;
        }
    }


    void ProcessExtraTimeEnd()
    {
        if (roundTimer != null) { roundTimer.PauseAndHide(); }

        int[] points = matchState.GetCurrentRoundPoints();
        for (int i = 0; i < points.Length; i++)
        {
            // The array index is cast straight to TeamColor, so the order of the points array must
            // match the enum values.
            TeamColor color = (TeamColor)i;
            GameTeam team = playerManager.GetTeam(color);
            int levelPoints = points[i];
            // Teams with zero or negative round points add no stats.
            if (levelPoints > 0) { statsManager.AddFFAPoints(team, levelPoints); }
        }

        ProcessMatchEnd();
    }
}
