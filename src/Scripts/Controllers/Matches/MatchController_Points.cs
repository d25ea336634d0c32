/*
 * Shared base for point-based match modes, built around a PointsMatchState and an optional round
 * timer. Awake finds the announcements controller and initializes the state. Start creates the
 * round timer only when a positive round time and a prefab are both set, and subscribes
 * OnRoundTimeEnd; OnDestroy unsubscribes it. ProcessPointScored and ProcessRoundTimeEnded route
 * each outcome into ending the match, ending the round or continuing, and set matchStage and
 * lastRestartReason. RestartEverything later reads lastRestartReason to start a new round or to
 * announce match or round point. After the match ends, Update counts countdownUntilResults down
 * once per second and then shows the results.
 */
using UnityEngine;
using System.Collections.Generic;


public class MatchController_Points : MatchController
{
    // Constants
    public const int DELAY_BEFORE_POINT_RESET = 9;


    // Protected
    protected float secondTimer;
    protected Announcements_CanvasController announcementsController;
    protected RoundTime_CanvasController roundTimer;
    protected GameObject headOutOfCamera;
    protected PointsMatchState matchState = new PointsMatchState();


    // Inspector
    public int countdownUntilResults = DELAY_BEFORE_POINT_RESET - 2;


    // -------------------------------------------------------------------------
    // Public
    // -------------------------------------------------------------------------


    public override void Awake()
    {
        base.Awake();

        announcementsController = FindObjectOfType<Announcements_CanvasController>();
        matchState.Initialize();
    }


    public override void Start()
    {
        base.Start();

        // Without both conditions roundTimer stays null, which is why every use of it checks for
        // null.
        if (MatchSettings.instance.roundTime > 0 && roundTimePrefab)
        {
            roundTimer = Utils.InstantiateByTag<RoundTime_CanvasController>(roundTimePrefab, "GUI/GUI", "RoundTime");
            int totalSeconds = MatchSettings.instance.GetRoundTimeInSeconds();
            roundTimer.SetupTimer(totalSeconds);

            roundTimer.TimerFinished += OnRoundTimeEnd;
        }
    }


    protected virtual void Update()
    {
        UpdateEndMatchTimer();
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (roundTimer != null) { roundTimer.TimerFinished -= OnRoundTimeEnd; }
    }


    internal bool CanCelebrate(PlayerController playerController)
    {
        // A player can celebrate only while a point or the match has just ended, and only if their
        // team leads the current round.
        return ((matchStage == MatchStage.AfterPoint || matchStage == MatchStage.EndCountdown) && matchState.IsCurrentRoundLeader(playerController.teamColor));
    }


    internal TeamColor GetLastScoringTeam()
    {
        return matchState.lastScoringTeam;
    }


    internal override int GetPoints(TeamColor c)
    {
        return matchState.GetCurrentRoundPoints(c);
    }


    internal override int GetRound(TeamColor c)
    {
        return matchState.GetRounds(c);
    }


    internal List<TeamColor> GetRoundLeaders()
    {
        return matchState.GetCurrentRoundLeaders();
    }


    internal virtual void ProcessPointScored(TeamColor team)
    {
        // The timer pauses so it does not run between points; RestartPoint restores it.
        if (roundTimer != null) { roundTimer.PauseAndHide(); }

        matchState.WinPoint(team);

        cameraController.RetargetMovingObjects();

        // Match end is checked first because a single winning point can finish both the round and
        // the match.
        if (matchState.IsMatchEnd())
        {
            ProcessMatchEnd();
        }
        else if (matchState.IsCurrentRoundEnd())
        {
            ProcessRoundEnd(team);
        }
        else
        {
            ProcessRoundContinues(team);
        }
    }


    internal virtual void ProcessRoundTimeEnded()
    {
        if (roundTimer != null) { roundTimer.PauseAndHide(); }

        cameraController.RetargetMovingObjects();

        List<TeamColor> currentRoundLeaders = matchState.GetCurrentRoundLeaders();
        // A sole leader wins the round. On a tie, a one-round match ends, and otherwise the round
        // ends with no winner.
        if (currentRoundLeaders.Count == 1)
        {
            TeamColor teamColor = currentRoundLeaders[0];
            matchState.WinCurrentRound(teamColor);

            if (matchState.IsMatchEnd())
            {
                ProcessMatchEnd();
            }
            else
            {
                ProcessRoundEnd(teamColor);
            }
        }
        else
        {
            if (matchState.roundsPerMatch == 1)
            {
                ProcessMatchEnd();
            }
            else
            {
                ProcessRoundEnd(TeamColor.None);
            }
        }
    }


    internal override void RestartPoint()
    {
        // The paused timer value is restored before the base restart runs.
        if (roundTimer != null) { roundTimer.RestoreLastPauseValue(); }
        base.RestartPoint();
    }


    // -------------------------------------------------------------------------
    // Countdowns
    // -------------------------------------------------------------------------


    internal override void StartTimerStarted()
    {
        base.StartTimerStarted();

        // Players restart and are limited to pivoting until StartTimerFinished.
        playerManager.RestartAllPlayers(RestartReason.MatchStart);
        playerManager.SetPlayersToPivotOnly();
    }


    internal override void StartTimerFinished()
    {
        if (roundTimer != null) { roundTimer.UnpauseAndShow(); }

        base.StartTimerFinished();

        // The state is told the match has started only after the base countdown has finished.
        matchState.MatchStart();
    }


    internal override void OnRoundTimeEnd()
    {
        ProcessRoundTimeEnded();
    }


    // -------------------------------------------------------------------------
    // Privates
    // -------------------------------------------------------------------------


    protected void ProcessMatchEnd()
    {
        // EndCountdown is the stage that UpdateEndMatchTimer waits for. Clearing lastRestartReason
        // means no new round can be started from the old reason.
        matchStage = MatchStage.EndCountdown;
        lastRestartReason = MatchRestartReason.None;

        if (headOutOfCamera != null) { headOutOfCamera.SetActive(false); }

        PlayMatchEndUI();
        // Invoke finds the method by its name string after 3 seconds, so renaming
        // PlayMatchEndVoice would silently stop the voice.
        Invoke("PlayMatchEndVoice", 3.0f);

        matchState.MatchEnd();

        hudController.Hide();

        announcementsController.ShowWinner(matchState);
        announcementsController.ActivateCountdownTimer(countdownUntilResults);
    }


    protected void ProcessRoundEnd(TeamColor teamColor)
    {
        // LMS never has its round timer restarted here.
        if (matchType != MatchType.LMS && roundTimer != null) { roundTimer.Restart(); }

        matchStage = MatchStage.AfterPoint;
        // RoundEnd makes the next RestartEverything start a new round.
        lastRestartReason = MatchRestartReason.RoundEnd;
        audioManager.PlayUI(Assets.ui.roundEnd);

        announcementsController.ShowRoundWinner(matchState, teamColor);
        announcementsController.ActivateKillTimer(DELAY_BEFORE_POINT_RESET);
    }


    protected void ProcessRoundContinues(TeamColor teamColor)
    {
        matchStage = MatchStage.AfterPoint;
        lastRestartReason = MatchRestartReason.PointEnd;
        audioManager.PlayUI(Assets.ui.pointScored);
        Invoke("PlayPointScoredVoice", 3.0f); // Wait 3 seconds for the UI sfx volume to go down

        announcementsController.ShowPointScored(matchState, teamColor);
        announcementsController.ActivateKillTimer(DELAY_BEFORE_POINT_RESET);

        var teams = matchState.GetTeamsInRoundPoint();
        // The level music rises whenever any team stands at round point.
        if (teams != null) { audioManager.PlayLevelHighThm(); }
    }


    void PlayMatchEndVoice()
    {
        var leaders = matchState.GetMatchLeaders();
        if (leaders.Count == 1)
        {
            TeamColor leader = leaders[0];
            if (leader == TeamColor.Blue) { audioManager.PlayAnnouncer(Assets.comment.wonMatchBlue, true); }
            else if (leader == TeamColor.Green) { audioManager.PlayAnnouncer(Assets.comment.wonMatchGreen, true); }
            else if (leader == TeamColor.Red) { audioManager.PlayAnnouncer(Assets.comment.wonMatchRed, true); }
            else if (leader == TeamColor.Yellow) { audioManager.PlayAnnouncer(Assets.comment.wonMatchYellow, true); }
        }
        else
        {
            audioManager.PlayAnnouncer(Assets.comment.draw, true);
        }
    }


    void PlayMatchEndUI()
    {
        var leaders = matchState.GetMatchLeaders();
        if (leaders.Count == 1)
        {
            audioManager.PlaySfx(Assets.ui.matchWin);
        }
        else
        {
            audioManager.PlaySfx(Assets.ui.matchDraw);
        }
    }


    void PlayPointScoredVoice()
    {
        audioManager.PlayAnnouncer(Assets.comment.points);
    }


    protected override void RestartEverything()
    {
        base.RestartEverything();

        // Play message on screen
        announcementsController.HideAll();
        // After a round end a new round begins. Otherwise match point is announced, and outside
        // LMS round point as well.
        if (lastRestartReason == MatchRestartReason.RoundEnd)
        {
            matchState.StartNewRound();

            announcementsController.ShowRoundStart();
            audioManager.PlayAnnouncer(Assets.comment.roundStart, true);
            if (matchType != MatchType.LMS && roundTimer != null) { roundTimer.Restart(); }
        }
        else
        {
            var matchPointTeams = matchState.GetTeamsInMatchPoint();
            if (matchPointTeams != null)
            {
                // If every team is at match point, for example both teams in a two-team match,
                // everything-or-nothing plays instead of match point.
                if (matchPointTeams.Count != playerManager.GetNumberOfTeams())
                {
                    audioManager.PlayAnnouncer(Assets.comment.matchPoint, true);
                    statsManager.AddTeamMessage(matchPointTeams, TeamMessageType.MatchPoint);
                }
                else
                {
                    audioManager.PlayAnnouncer(Assets.comment.everythingOrNothing, true);
                    statsManager.AddTeamMessage(matchPointTeams, TeamMessageType.EverythingOrNothing);
                }
            }
            else
            {
                if (matchType != MatchType.LMS)
                {
                    var roundPointTeams = matchState.GetTeamsInRoundPoint();
                    if (roundPointTeams != null)
                    {
                        audioManager.PlayAnnouncer(Assets.comment.roundPoint, true);
                        statsManager.AddTeamMessage(roundPointTeams, TeamMessageType.RoundPoint);
                    }
                }
            }
        }
        // Kill time is reset and the timer resumes on every restart, whichever branch ran.
        announcementsController.ResetKillTime();
        if (roundTimer != null) { roundTimer.UnpauseAndShow(); }
    }


    // -------------------------------------------------------------------------
    // Privates
    // -------------------------------------------------------------------------


    void ShowResultsView()
    {
        // Leaving EndCountdown stops UpdateEndMatchTimer, so the results open only once.
        matchStage = MatchStage.Results;

        if (roundTimer != null) { roundTimer.PauseAndHide(); }

        // Adds some effects
        CameraController.EnableBlur();
        playerManager.StopVibration();
        playerManager.DisablePlayersLocomotion();
        playerManager.HidePlayersUI();

        // Change Input Mapping
        inputManager.ApplyMapping(MappingType.MatchResults);


        // Match stats are recorded before the profiles are saved.
        statsManager.EndMatch(matchState);
        profileManager.SaveAll();

        Results_CanvasController results = FindObjectOfType<Results_CanvasController>();
        results.ShowResultsView(matchState);
    }


    private void UpdateEndMatchTimer()
    {
        if (matchStage != MatchStage.EndCountdown) { return; }

        // Leftover time is dropped when the timer resets. Starting from 7, the display shows 6, 5
        // and so on down to 0, and the results open on that seventh tick.
        secondTimer += Time.deltaTime;
        if (secondTimer >= 1.0f)
        {
            secondTimer = 0.0f;
            announcementsController.UpdateCountdownTimer(--countdownUntilResults);
            if (countdownUntilResults <= 0)
            {
                ShowResultsView();
            }
        }
    }
}
