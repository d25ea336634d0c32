/*
 * Runs the in-match announcement overlay: text placeholders, a score panel, a win banner with a
 * countdown, per-team message windows and an end timer. Each Show method activates a placeholder
 * and fills its text from TextManager or the match state. It then starts an EasingController show
 * animation, whose callback can ease the placeholder out and deactivate it. isAnnouncing is set
 * while an announcement animation runs and cleared by the Disable methods. IsAnnouncing also
 * reports the end timer's own flag. Each frame, Update takes pending team messages from
 * StatsManager and passes them to the active message windows.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Announcements_CanvasController : MonoBehaviour
{
    [Header("Announce placeholders")]
    public TextMeshProUGUI placeholderTopBounce;
    public TextMeshProUGUI placeholderTopSliding;
    public TextMeshProUGUI placeholderMidScale;
    public TextMeshProUGUI placeholderBot;
    [Header("Score placeholders")]
    public GameObject scorePanel;
    /// <summary>
    /// Indexed by casting 0 to 3 to TeamColor. The parent object of each text is hidden for teams
    /// without players.
    /// </summary>
    public TextMeshProUGUI[] placeholdersScores;
    [Header("Banner placeholders")]
    public GameObject winBannerPanel;
    public Text winCountdownText;
    [Header("Team message placeholders")]
    public TeamMessageWindow[] messageWindows;
    public EndTimerController endTimetController;

    private AudioManager audioManager;
    private StatsManager statsManager;
    private TextManager textManager;        
    /// <summary>
    /// Tells callers that an announcement animation is still running. It is set by the Animate
    /// methods and by some Show methods, and cleared by the Disable callbacks and HideAll.
    /// </summary>
    private bool isAnnouncing = false;
    
    

    #region UNITY_CALLBACKS
    /// <summary>
    /// Needs GameManager.instance and MatchSettings.instance to exist already, because the managers
    /// are cached here and the team windows are enabled from the match's teams.
    /// </summary>
    private void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        statsManager = GameManager.instance.statsManager;
        textManager = GameManager.instance.textManager;
        EnableTeamMessageWindows();
    }

    private void Start()
    {
        // Starts with every placeholder, the score panel, the banner and the end timer hidden,
        // whatever state the scene was saved in.
        HideAll();
    }


    public virtual void Update()
    {
        // Assumes four team colours and at least four entries in messageWindows. Inactive windows
        // are skipped and their messages stay in StatsManager.
        for (int i = 0; i < 4; i++)
        {
            TeamColor teamColor = (TeamColor)i;
            if (!this.messageWindows[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            TeamMessageType messageType = statsManager.GetLastTeamMessage(teamColor);
            if (messageType != TeamMessageType.None)
            {
                this.messageWindows[i].AddMessage(messageType);
                // The message is cleared after it is queued, so each message is shown only once.
                statsManager.ClearTeamMessage(teamColor);
            }
        }
    }

    #endregion UNITY_CALLBACKS

    #region PUBLIC_METHODS
    /// <summary>
    /// Shows the banner and its countdown text, then writes the first value. A starting value of 0
    /// hides the banner again at once.
    /// </summary>
    internal void ActivateCountdownTimer(int countdownUntilResults)
    {
        winBannerPanel.SetActive(true);
        winCountdownText.gameObject.SetActive(true);
        UpdateCountdownTimer(countdownUntilResults);
    }

    internal void ActivateKillTimer(int killTimeCountdown)
    {
        this.endTimetController.Activate(killTimeCountdown);
    }

    internal void HideAll()
    {
        DisableAllPlaceholders();
        scorePanel.SetActive(false);
        winBannerPanel.SetActive(false);        
        this.endTimetController.Hide();
        isAnnouncing = false;
    }

    internal bool IsAnnouncing()
    {
        // True while this overlay animates or while the end timer reports that it is announcing.
        return this.isAnnouncing || this.endTimetController.isAnnouncing;    
    }

    internal void ResetKillTime()
    {
        this.endTimetController.Reset();
    }


    /// <summary>
    /// Uses the sequence animation, which does not set isAnnouncing, and its disable callback
    /// leaves the flag alone. Countdown ticks therefore don't count as announcing.
    /// </summary>
    internal void ShowCountdownNumber(int number)
    {
        placeholderMidScale.gameObject.SetActive(true);
        placeholderMidScale.text = number.ToString();
        AnimateSequenceOfMidPlaceholders();
    }

    internal void ShowGo()
    {
        placeholderMidScale.gameObject.SetActive(true);
        placeholderMidScale.text = textManager.GetText("ANN_GOU");
        AnimateMidPlaceholders();
    }

    internal void ShowTimesOver()
    {
        placeholderMidScale.gameObject.SetActive(true);
        placeholderMidScale.text = this.textManager.GetText("ANN_TMU");
        AnimateMidPlaceholders();
    }

    internal void ShowDraw()
    {
        placeholderTopSliding.gameObject.SetActive(true);
        placeholderTopSliding.text = textManager.GetText("ANN_DRW");
        AnimateTopPlaceholders();
    }

    /// <summary>
    /// Shows the scoring team's honour line and each team's points in the current round.
    /// </summary>
    internal void ShowPointScored(PointsMatchState matchState, TeamColor pointBy)
    {
        placeholderTopBounce.gameObject.SetActive(true);
        this.placeholderTopBounce.text = textManager.GetHonorsTheGods(pointBy);
        scorePanel.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            this.placeholdersScores[i].text = matchState.GetCurrentRoundPoints((TeamColor)i).ToString();
        }
        DisableUnusedTeamScores();
        AnimateTopPlaceholders();
    }

    /// <summary>
    /// Same layout as ShowPointScored, but the score texts show the rounds each team has won.
    /// </summary>
    internal void ShowRoundWinner(PointsMatchState matchState, TeamColor roundWinner)
    {
        placeholderTopSliding.gameObject.SetActive(true);
        placeholderTopSliding.text = textManager.GetRoundWinnerTeam(roundWinner);
        scorePanel.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            this.placeholdersScores[i].text = matchState.GetRounds((TeamColor)i).ToString();
        }
        DisableUnusedTeamScores();
        AnimateTopPlaceholders();
    }

    internal void ShowRoundStart()
    {
        placeholderMidScale.gameObject.SetActive(true);
        this.placeholderMidScale.text = this.textManager.GetText("ANN_RND_STT");
        AnimateMidPlaceholders();
    }

    internal void ShowTrialCompleted()
    {
        isAnnouncing = true;
        placeholderTopSliding.gameObject.SetActive(true);
        placeholderTopSliding.text = textManager.GetText("ANN_TRI_CMP");
        AnimateAllPlaceholders();
    }

    internal void ShowTrialFailed()
    {
        isAnnouncing = true;
        placeholderTopSliding.gameObject.SetActive(true);
        placeholderTopSliding.text = textManager.GetText("ANN_TRI_FAI");
        AnimateAllPlaceholders();
    }

    /// <summary>
    /// Uses AnimateAllPlaceholders, so the winner text stays on screen until HideAll. Mid and
    /// bottom placeholders hide themselves after showing.
    /// </summary>
    internal void ShowWinner(PointsMatchState matchState)
    {
        isAnnouncing = true;
        TeamColor teamWinner = matchState.GetMatchLeader();        
        
        placeholderTopSliding.gameObject.SetActive(true);
        placeholderTopSliding.text = textManager.GetGodsFavor(teamWinner);
        // On a perfect match, the bottom line is shown and PlayPerfect is called by name 2 seconds
        // later. Renaming that method breaks the Invoke.
        if (matchState.IsPerfect())
        {            
            placeholderBot.gameObject.SetActive(true);
            placeholderBot.text = textManager.GetText("ANN_PEF");
            Invoke("PlayPerfect", 2.0f);
        }        
        scorePanel.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            this.placeholdersScores[i].text = matchState.GetDisplayScore((TeamColor)i).ToString();
        }
        DisableUnusedTeamScores();
        winBannerPanel.SetActive(true);
        AnimateAllPlaceholders();
    }

    internal void StartCountdownAnimation()
    {
        this.isAnnouncing = true;
    }

    /// <summary>
    /// At 0 the banner is deactivated at once, with no hide animation.
    /// </summary>
    internal void UpdateCountdownTimer(int countdownUntilResults)
    {
        TextManager textManager = GameManager.instance.textManager;        
        winCountdownText.text = textManager.GetCountDown(countdownUntilResults);
        if(countdownUntilResults == 0)
        {
            DisableBanner();
        }        
    }
    
    
    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS
    /// <summary>
    /// Passes hideAfterShow false so the top text and score panel stay up. Mid and bottom animate
    /// only when active, and the banner shows only if ShowWinner activated it.
    /// </summary>
    private void AnimateAllPlaceholders()
    {
        bool hideAfterShow = false;
        AnimateTopPlaceholders(hideAfterShow);
        AnimateMidPlaceholders();
        AnimateBottomPlaceholders();
        AnimateBanner();
    }

    private void AnimateBanner()
    {
        if (winBannerPanel.activeInHierarchy)
        {
            EasingController ecPlaceholder = winBannerPanel.GetComponent<EasingController>();
            EasingHelpers.ShowComponent(ref ecPlaceholder);
        }
    }

    private void AnimateBottomPlaceholders()
    {
        if (placeholderBot.gameObject.activeInHierarchy)
        {
            isAnnouncing = true;
            EasingController ecPlaceholder = placeholderBot.GetComponent<EasingController>();
            EasingHelpers.ShowComponent(ref ecPlaceholder, HideBottomPlaceholders);
        }
    }

    private void AnimateMidPlaceholders()
    {
        if (placeholderMidScale.gameObject.activeInHierarchy)
        {
            isAnnouncing = true;
            EasingController ecPlaceholder = placeholderMidScale.GetComponent<EasingController>();
            EasingHelpers.ShowComponent(ref ecPlaceholder, HideMidPlaceholders);
        }
    }

    private void AnimateSequenceOfMidPlaceholders()
    {
        if (placeholderMidScale.gameObject.activeInHierarchy)
        {
            EasingController ecPlaceholder = placeholderMidScale.GetComponent<EasingController>();
            EasingHelpers.ShowComponent(ref ecPlaceholder, HideSequenceOfMidPlaceholders);
        }
    }

    /// <summary>
    /// The sliding placeholder takes priority over the bouncing one when both are active. The score
    /// panel eases in without a callback; HideTopPlaceholders later eases it out.
    /// </summary>
    private void AnimateTopPlaceholders(bool hideAfterShow=true)
    {
        // Set for every call, unlike the mid and bottom versions, which set it only when their
        // placeholder is active.
        isAnnouncing = true;
        EasingController.TargetReachedCallback hideTopBanner = null;
        EasingController easingComponent = null;
        if (placeholderTopSliding.gameObject.activeInHierarchy)
        {
            easingComponent = placeholderTopSliding.GetComponent<EasingController>();
        }
        else if (placeholderTopBounce.gameObject.activeInHierarchy)
        {
            easingComponent = placeholderTopBounce.GetComponent<EasingController>();
        }
        if (hideAfterShow)
        {
            hideTopBanner = HideTopPlaceholders;
        }
        EasingHelpers.ShowComponent(ref easingComponent, hideTopBanner);
        if (scorePanel.activeInHierarchy)
        {
            EasingController ecPlaceholder = scorePanel.GetComponent<EasingController>();
            EasingHelpers.ShowComponent(ref ecPlaceholder);
        }
    }
    
    private void DisableAllPlaceholders()
    {
        DisableTopPlaceholders();
        DisableMidPlaceholders();
        DisableBottomPlaceholders();
    }

    private void DisableBanner()
    {
        winBannerPanel.SetActive(false);
    }

    private void DisableBottomPlaceholders()
    {
        placeholderBot.gameObject.SetActive(false);
        isAnnouncing = false;
    }

    private void DisableMidPlaceholders()
    {
        placeholderMidScale.gameObject.SetActive(false);
        isAnnouncing = false;
    }

    /// <summary>
    /// Unlike DisableMidPlaceholders, this leaves isAnnouncing unchanged.
    /// </summary>
    private void DisableSequenceOfMidPlaceholders()
    {
        placeholderMidScale.gameObject.SetActive(false);
    }

    /// <summary>
    /// The completion callback of HideTopPlaceholders. It also deactivates the score panel, which
    /// was only eased out there.
    /// </summary>
    private void DisableTopPlaceholders()
    {
        scorePanel.SetActive(false);
        placeholderTopBounce.gameObject.SetActive(false);
        placeholderTopSliding.gameObject.SetActive(false);
        isAnnouncing = false;
    }

    /// <summary>
    /// Eases the banner out and deactivates it through DisableBanner when the animation completes.
    /// </summary>
    private void HideBanner()
    {
        if (winBannerPanel.activeInHierarchy)
        {
            EasingController ecPlaceholder = winBannerPanel.GetComponent<EasingController>();
            EasingHelpers.HideComponent(ref ecPlaceholder, DisableBanner);
        }
    }

    private void HideBottomPlaceholders()
    {
        if (placeholderBot.gameObject.activeInHierarchy)
        {
            EasingController ecPlaceholder = placeholderBot.GetComponent<EasingController>();
            EasingHelpers.HideComponent(ref ecPlaceholder, DisableBottomPlaceholders);
        }
    }

    private void HideMidPlaceholders()
    {
        if (placeholderMidScale.gameObject.activeInHierarchy)
        {
            EasingController ecPlaceholder = placeholderMidScale.GetComponent<EasingController>();
            EasingHelpers.HideComponent(ref ecPlaceholder, DisableMidPlaceholders);
        }
    }
    

    private void HideSequenceOfMidPlaceholders()
    {
        if (placeholderMidScale.gameObject.activeInHierarchy)
        {
            EasingController ecPlaceholder = placeholderMidScale.GetComponent<EasingController>();
            EasingHelpers.HideComponent(ref ecPlaceholder, DisableSequenceOfMidPlaceholders);
        }
    }

    /// <summary>
    /// Uses the sliding placeholder if it is active and the bouncing one otherwise, matching the
    /// priority in AnimateTopPlaceholders.
    /// </summary>
    private void HideTopPlaceholders()
    {

        EasingController ecPlaceholder;
        if (placeholderTopSliding.gameObject.activeInHierarchy)
        {
            ecPlaceholder = placeholderTopSliding.GetComponent<EasingController>();
        }
        else
        {
            ecPlaceholder = placeholderTopBounce.GetComponent<EasingController>();
        }
        EasingHelpers.HideComponent(ref ecPlaceholder, DisableTopPlaceholders);

        if (scorePanel.activeInHierarchy)
        {
            EasingController ecPlaceholder2 = scorePanel.GetComponent<EasingController>();
            EasingHelpers.HideComponent(ref ecPlaceholder2);
        }
    }
        
    /// <summary>
    /// Only turns windows on. Windows of teams without players keep whatever active state the scene
    /// gives them.
    /// </summary>
    private void EnableTeamMessageWindows()
    {
        Teams teams = MatchSettings.instance.teams;
        for (int i = 0; i < 4; i++)
        {
            if (teams.HasPlayers((TeamColor)i))
            {
                this.messageWindows[i].gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Only deactivates the parents of score texts. Nothing in this class turns them back on.
    /// </summary>
    private void DisableUnusedTeamScores()
    {
        Teams teams = MatchSettings.instance.teams;
        for (int i = 0; i < 4; i++)
        {
            if (!teams.HasPlayers((TeamColor)i))
            {
                this.placeholdersScores[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke in ShowWinner.
    /// </summary>
    private void PlayPerfect()
    {
        audioManager.PlayAnnouncer(Assets.comment.perfect, true);
    }    
    #endregion PRIVATE_METHODS
}
