using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the countdown after a point ends. While more than one team is alive it ticks at the normal
/// speed. Once at most one player, or one team, is left, it switches to the hold stage, where
/// holding EndPoint speeds it up. When it reaches zero it hides and restarts the point.
/// </summary>
public class EndTimerController : MonoBehaviour
{
    public GameObject mainPanel;
    const float NORMAL_STEP = 1.5f;

    [Header("Kill Time - panel settings")]

    public GameObject killTimePanel;
    public Image killTimerBar;
    public Text killTimeText;
    public Text killTimeCountdownText;

    public Image holdTimerGlowBar;
    const float FAST_STEP = 4f;

    const float ULTRA_STEP = 4f;

    // Work objects
    [Header("Hold to Skip - panel settings")]
    MatchController matchController;
    PlayerManager playerManager;

    enum EndTimerStage
    {
        KillTime,
        HoldToSkip
    }

    EndTimerStage stage;

    internal bool isAnnouncing;

    bool isRunning;
    float timeLeft;
    float startTime;

    void OnEnable()
    {
        TextManager tm = GameManager.instance.textManager;
        killTimeText.text = tm.GetText("GNA_KLL_TIM");
    }

    void Start()
    {
        matchController = SceneController.instance.matchController;
        playerManager = matchController.playerManager;
    }

    void Update()
    {
        // The timer only advances during AfterPoint; in any other stage it is frozen, not reset.
        if (matchController.matchStage != MatchStage.AfterPoint) return;

        // Do nothing if the timer hasn't been initiated yet.
        if (!isRunning) return;

        // True if there's at most one player alive.
        bool numberOfPlayers = playerManager.GetNumberOfAlivePlayers() <= 1;

        // True if the only players alive are from the same team.
        bool onlyATeam = playerManager.AreOnlyPlayersFromOneTeamAlive();

        // The timer is in kill mode and able to change into hold button stage.
        if (stage == EndTimerStage.KillTime && (numberOfPlayers || onlyATeam))
        {
            // Change to the hold button stage.
            ChangeToHoldStage();
        }

        // Speed is in seconds of countdown per real second. Counting down from 6 takes 4 s at
        // NORMAL_STEP (1.5) and 1.5 s at FAST_STEP or ULTRA_STEP (4).
        float stepSpeed = GetStepSpeed(onlyATeam);
        timeLeft -= stepSpeed * Time.deltaTime;

        // The glow only shows while running sped up; FAST_STEP and ULTRA_STEP are equal, so both
        // pass this check.
        holdTimerGlowBar.enabled = stepSpeed >= FAST_STEP;

        // Truncation plus one rounds the display up: timeLeft 2.4 shows 3, and the last second
        // shows 1 rather than 0.
        int killTimeCountdown = Mathf.Clamp((int)timeLeft, 0, (int)startTime);
        UpdateTimers(killTimeCountdown + 1);

        // Hide does not clear isRunning; only Reset stops the timer.
        if (timeLeft <= 0f)
        {
            Hide();
            matchController.RestartPoint();
        }
    }

    /// <summary>
    /// Active the panel and launch the timer.
    /// </summary>
    /// <param name="countdown">Seconds the countdown starts from.</param>
    internal void Activate(int countdown)
    {
        // Activate does not touch stage, so call Reset first to start again from KillTime.
        isRunning = true;
        isAnnouncing = true;
        // countdown should be positive, since startTime divides timeLeft for the bar fills.
        startTime = countdown;
        timeLeft = countdown;

        mainPanel.SetActive(true);
        killTimePanel.SetActive(true);

        UpdateTimers(countdown);
    }

    /// <summary>
    /// Deactivate the kill and hold modes and hide the whole panel.
    /// </summary>
    internal void Hide()
    {
        killTimePanel.SetActive(false);
        mainPanel.SetActive(false);
        // isRunning is left as is; Reset is what stops the countdown.
        isAnnouncing = false;
    }

    /// <summary>
    /// Reset the timer stage to KillTime and stop the timer.
    /// </summary>
    internal void Reset()
    {
        stage = EndTimerStage.KillTime;
        isRunning = false;
    }

    /// <summary>
    /// Change the timer stage to HoldButton.
    /// </summary>
    void ChangeToHoldStage()
    {
        // Stays in the hold stage until Reset sets KillTime again.
        stage = EndTimerStage.HoldToSkip;
    }

    /// <summary>
    /// Calculate the value to decrement in the current timer stage considering cpus and human players.
    /// </summary>
    /// <param name="onlyATeam">True if only players from one team are alive.</param>
    /// <returns>The number to decrement in the timer stage.</returns>
    float GetStepSpeed(bool onlyATeam)
    {
        // If there are only Players from one team and they are all computers run fast.
        if (onlyATeam && playerManager.AreOnlyCPUPlayersAlive()) return ULTRA_STEP;

        // Take into account the player input only in the hold stage.
        if (stage == EndTimerStage.KillTime) return NORMAL_STEP;

        // If the player is holding the button run fast.
        return InputUtils.IsButtonHeldForAnyPlayer(Actions.EndPoint) ? FAST_STEP : NORMAL_STEP;
    }

    void UpdateTimers(int killTimeCountdown)
    {
        // Prevent showing negative numbers.
        if (killTimeCountdown < 0) killTimeCountdown = 0;

        // Update timer values.
        killTimeCountdownText.text = killTimeCountdown.ToString();
        // Fill is the fraction of time left, e.g. timeLeft 2.5 of startTime 5 gives 0.5.
        killTimerBar.fillAmount = timeLeft / startTime;
        holdTimerGlowBar.fillAmount = timeLeft / startTime;
    }
}
