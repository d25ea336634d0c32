/*
 * Scores a point for holding the head long enough, with the time per point taken from
 * MatchSettings holdTime. Awake reads the timer type and the decay setting and turns the decay
 * setting into a multiplier. While the stage is Playing, Update either runs one shared timer,
 * tracked by teamHoldingHead and timeHoldingHead, or one timer per team in holdingTimes, indexed
 * by the TeamColor value. A timer that passes the threshold calls ScorePoint, which scores through
 * the base ProcessPointScored. That changes the stage and so stops the hold processing until
 * RestartEverything resets the head and all timers. Slow motion after a point works the same way
 * as in the head-carry mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MatchController_KOH : MatchController_Points
{
    // Constants
    const int SLOWMO_MIN_PLAYERS = 2;
    const float SLOWMO_MIN_DIST = 36.0f; // 6 meters (squared)
    const float SLOWMO_DURATION = 2.0f;


    // Internal
    internal HeadController headController;
    internal Head head;
    internal float timeHoldingHead;
    /// <summary>
    /// This list is read by (int)TeamColor index, so it needs four entries, which ResetHoldingTimes
    /// provides from Awake onward.
    /// </summary>
    internal List<float> holdingTimes = new List<float>();
    internal TeamColor teamHoldingHead = TeamColor.None;


    // Privates
    GameTimer gameTimer;
    KOHTimerType kohTimerType;
    KOHDecayTime kohDecayTime;
    float kohDecayTimeValue;
    /// <summary>
    /// This default is always replaced in Awake.
    /// </summary>
    float holdTimePerPoint = 5.0f;


    // -------------------------------------------------------------------------
    // Public
    // -------------------------------------------------------------------------


    public override void Awake()
    {
        base.Awake();

        matchType = MatchType.KOH;
        headAvailable = true;
        gameTimer = GameManager.instance.gameTimer;
        holdTimePerPoint = MatchSettings.instance.holdTime;
        kohTimerType = MatchSettings.instance.kohTimerType;
        kohDecayTime = MatchSettings.instance.kohDecayTime;

        // The multiplier scales decay per second without the head: Half removes 0.5 s for each
        // second unheld, and Off removes nothing. A value not listed here leaves the multiplier at
        // 0, so there is no decay.
        if (kohDecayTime == KOHDecayTime.Off)
        {
            kohDecayTimeValue = 0.0f;
        }
        else if (kohDecayTime == KOHDecayTime.Normal)
        {
            kohDecayTimeValue = 1.0f;
        }
        else if (kohDecayTime == KOHDecayTime.Double)
        {
            kohDecayTimeValue = 2.0f;
        }
        else if (kohDecayTime == KOHDecayTime.Half)
        {
            kohDecayTimeValue = 0.5f;
        }
        else if (kohDecayTime == KOHDecayTime.Quarter)
        {
            kohDecayTimeValue = 0.25f;
        }

        ResetHoldingTimes();
    }


    protected override void Update()
    {
        base.Update();

        ProcessHeadHold();
        ProcessSlowMotion();
    }


    internal TeamColor GetLeader()
    {
        // The comparison is strict and starts at 0, so a tie keeps the lowest index. If every time
        // is 0, the method returns -1 cast to TeamColor.
        float maxTime = 0.0f;
        int winner = -1;
        for (int i = 0; i < holdingTimes.Count; i++)
        {
            float time = holdingTimes[i];
            if (time > maxTime)
            {
                maxTime = time;
                winner = i;
            }
        }
        return (TeamColor)winner;
    }


    public float GetPointPercent()
    {
        // Progress of the shared timer: 2.5 s held out of 5 s gives 0.5.
        return timeHoldingHead / holdTimePerPoint;
    }


    public float GetPointPercent(TeamColor teamColor)
    {
        float time = holdingTimes[(int)teamColor];
        return time / holdTimePerPoint;
    }


    internal bool IsLeader(TeamColor color)
    {
        return GetLeader() == color;
    }

    public void ScorePoint(PlayerController playerWhoScored)
    {
        // The capture effect spawns where the scorer's body stands, before the head is disabled
        // and detached.
        effectManager.SpawnHeadCaptured(playerWhoScored.body.transform.position);
        headController.Disable();

        playerWhoScored.useHead.DetachHead();
        statsManager.AddHeadPoint(playerWhoScored);

        playerManager.SetVibration(Assets.vibration.goalScored);

        ProcessPointScored(playerWhoScored.teamColor);
    }


    protected override void InitializeMatch()
    {
        SpawnDataProfile profile = MatchSettings.instance.levelSetup.KOHSpawnData;
        Spawner spawner = SceneController.instance.spawner;

        spawner.SpawnSpawnPoints(profile);
        headController = spawner.SpawnHead(profile);

        head = headController.head;

        headOutOfCamera = spawner.SpawnHeadOutOfCamera();

        spawner.SpawnItems(profile);

        spawner.SpawnPlayers();

        base.InitializeMatch();
    }


    protected override void RestartEverything()
    {
        base.RestartEverything();

        headController.Restart(HeadRestartReason.PointScored);

        // Both shared and per-team progress are cleared, so every point starts from zero.
        timeHoldingHead = 0.0f;
        teamHoldingHead = TeamColor.None;

        ResetHoldingTimes();
    }


    // -------------------------------------------------------------------------
    // Privates
    // -------------------------------------------------------------------------


    void ProcessHeadHold()
    {
        if (matchStage != MatchStage.Playing) { return; }
        // Any timer type other than Shared uses the per-team timers.
        if (kohTimerType == KOHTimerType.Shared) { ProcessHeadHold_Shared(); }
        else { ProcessHeadHold_Individual(); }
    }


    void ProcessHeadHold_Individual()
    {
        // All four teams are processed every frame, so a team that does not hold the head only
        // decays.
        ProcessHeadHold_Team(TeamColor.Red);
        ProcessHeadHold_Team(TeamColor.Blue);
        ProcessHeadHold_Team(TeamColor.Green);
        ProcessHeadHold_Team(TeamColor.Yellow);
    }


    void ProcessHeadHold_Shared()
    {
        if (head.HasOwner())
        {
            if (head.IsOwner(teamHoldingHead))
            {
                timeHoldingHead += Time.deltaTime;

                // The check is strictly greater: with 5 s per point, the point scores on the first
                // frame in which the total goes past 5.
                if (timeHoldingHead > holdTimePerPoint)
                {
                    // The timer is not reset here. The stage change from scoring stops further
                    // accumulation, and RestartEverything clears the timer.
                    ScorePoint(head.GetOwner());
                }
            }
            else
            {
                // A new holder starts at this frame's delta, and the previous team's progress is
                // lost.
                timeHoldingHead = Time.deltaTime;
                teamHoldingHead = head.GetOwnerTeam();
            }
        }
        else
        {
            // Reduces remaining time to score if head is not in any owner
            timeHoldingHead -= Time.deltaTime * kohDecayTimeValue;

            // When the timer decays to zero the holder is cleared. With decay Off the time never
            // drops, so progress survives a drop until another team takes the head.
            if (timeHoldingHead <= 0.0f)
            {
                timeHoldingHead = 0.0f;
                teamHoldingHead = TeamColor.None;
            }
        }
    }


    void ProcessHeadHold_Team(TeamColor team)
    {
        if (head.IsOwner(team))
        {
            float holdingTime = holdingTimes[(int)team] + Time.deltaTime;

            // The check uses the total including this frame, and that total is stored after the
            // check.
            if (holdingTime > holdTimePerPoint)
            {
                ScorePoint(head.GetOwner());
            }

            holdingTimes[(int)team] = holdingTime;
        }
        else
        {
            // Reduces remaining time to score if head is not in any owner
            float holdingTime = holdingTimes[(int)team] - Time.deltaTime * kohDecayTimeValue;
            // The value is clamped so that a team's time never goes below zero.
            if (holdingTime <= 0.0f) { holdingTime = 0.0f; }

            holdingTimes[(int)team] = holdingTime;
        }
    }


    void ProcessSlowMotion()
    {
        if (slowMotionApplied) { return; }

        if (matchStage == MatchStage.AfterPoint)
        {
            if (playerManager.GetNumberOfAlivePlayers() == SLOWMO_MIN_PLAYERS)
            {
                float distSqr = playerManager.GetMinSqrDistBetweenEnemies();
                if (distSqr < SLOWMO_MIN_DIST)
                {
                    gameTimer.ApplySlowMotion(SLOWMO_DURATION);
                    slowMotionApplied = true;
                }
            }
        }
    }


    void ResetHoldingTimes()
    {
        // The list always holds four zeroed entries, one for each team handled in
        // ProcessHeadHold_Individual.
        holdingTimes.Clear();
        holdingTimes.Add(0.0f);
        holdingTimes.Add(0.0f);
        holdingTimes.Add(0.0f);
        holdingTimes.Add(0.0f);
    }
}
