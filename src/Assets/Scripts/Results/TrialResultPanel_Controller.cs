/*
 * Shows the result of a single trial: the trial's name, score label and medal thresholds, the
 * player's face and medal, an animated score, friends' scores and the follow-up buttons. The panel
 * deactivates itself in Start unless the match type is TRI, and OnEnable fills the labels only for
 * that type. ShowResult is the entry point after a trial; it hides the buttons and schedules
 * ShowButtons two seconds later, which keeps retrying while an unlock panel exists. The buttons
 * then reload, advance or leave the trial.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so the name and value Text pair can be assigned in the Unity inspector as one
/// field.
/// </summary>
[System.Serializable]
public class ResultsRow
{
    public Text txtName;
    public Text txtValue;
}

public class TrialResultPanel_Controller : MonoBehaviour
{
    public GameObject trialResultsPanel;
    public ScoreAnimator scoreAnimator;

    public Image avatarPlaceholder;
    public Sprite goldMedal;
    public Sprite silverMedal;
    public Sprite bronzeMedal;
    public Image medalPlaceholder;

    public Text trialName;
    public Text profileName;
    public Text newRecord;

    public ResultsRow trialScore;
    public FriendsScore_PanelController friendScoresPanel;

    public GameObject trialButtons;
    public GameObject nextTrialButton;

    public Text goldObjectiveText;
    public Text silverObjectiveText;
    public Text bronzeObjectiveText;

    /// <summary>
    /// Taken from the trialButtons object in Awake; ShowButtons eases it in.
    /// </summary>
    EasingController easingButtonPanel;
    Announcements_CanvasController announcementsController;
    AudioManager audioManager;
    LevelManager levelManager;
    TextManager textManager;
    TrialManager trialManager;

    void Awake()
    {
        announcementsController = FindObjectOfType<Announcements_CanvasController>();
        audioManager = GameManager.instance.audioManager;
        levelManager = GameManager.instance.levelManager;
        textManager = GameManager.instance.textManager;
        trialManager = GameManager.instance.trialManager;
        easingButtonPanel = trialButtons.GetComponent<EasingController>();
    }

    private void OnEnable()
    {
        if (MatchSettings.instance.matchType == MatchType.TRI)
        {
            newRecord.text = textManager.GetText("RES_TRI_NWR");

            TrialType trialType = MatchSettings.instance.trialType;
            TrialManager trialManager = GameManager.instance.trialManager;
            TrialSetup trialSetup = trialManager.GetTrialSetup(trialType);
            TrialProfile profile = trialSetup.profile;

            trialName.text = textManager.GetText(trialSetup.titleTextId);

            // Numeric boards get the score label; seconds and milliseconds boards share the time
            // label, and any other entry type leaves the label unchanged.
            switch (trialSetup.profile.leaderboardEntryType)
            {
                case LeaderboardEntryType.Numeric:
                    trialScore.txtName.text = textManager.GetText("RES_TRI_CSC");
                    break;
                case LeaderboardEntryType.Seconds:
                case LeaderboardEntryType.Milliseconds:
                    trialScore.txtName.text = textManager.GetText("RES_TRI_CTM");
                    break;
            }

            int goldThreshold = profile.goldThreshold;
            int silverThreshold = profile.silverThreshold;
            int bronzeThreshold = profile.bronzeThreshold;

            // Thresholds are shown as plain numbers for numeric boards, or inserted into a
            // localized format string for both time types; a gold threshold of 30 becomes that
            // format with 30 in place of its first placeholder.
            switch (profile.leaderboardEntryType)
            {
                case LeaderboardEntryType.Numeric:
                    goldObjectiveText.text = goldThreshold.ToString();
                    silverObjectiveText.text = silverThreshold.ToString();
                    bronzeObjectiveText.text = bronzeThreshold.ToString();
                    break;
                case LeaderboardEntryType.Seconds:
                case LeaderboardEntryType.Milliseconds:
                    string timesUpFormat = textManager.GetText("RES_TRI_TM2");
                    goldObjectiveText.text = string.Format(timesUpFormat, goldThreshold);
                    silverObjectiveText.text = string.Format(timesUpFormat, silverThreshold);
                    bronzeObjectiveText.text = string.Format(timesUpFormat, bronzeThreshold);
                    break;
            }
        }
    }

    void Start()
    {
        // OnEnable has already run by now and skipped its work by the same check, so a non-TRI
        // panel just ends inactive.
        if (MatchSettings.instance.matchType != MatchType.TRI)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    public void OnClickNext()
    {
        trialButtons.SetActive(false);
        trialManager.LoadNextTrial();
    }

    public void OnClickQuit()
    {
        // FadeTo's result gates the rest: if it returns false, the buttons stay up and no sound
        // plays.
        if(levelManager.FadeTo(Levels.Trials))
        {
            trialButtons.SetActive(false);
            audioManager.PlayUI(Assets.ui.submitConfirm);
        }
    }

    public void OnClickRestart()
    {
        trialButtons.SetActive(false);
        trialManager.ReloadTrial();
    }

    internal void ShowResult(TrialHandler trialHandler, string playerName, bool isBestScore, MedalType medalType, 
        int score, LeaderboardEntryType entryType, FriendScores friendScores, bool nextUnlocked)
    {
        trialResultsPanel.SetActive(true);
        medalPlaceholder.gameObject.SetActive(false);

        CharacterSetup characterSetup = trialHandler.GetMainCharacterSetup();

        profileName.text = playerName;

        // Bronze, silver and gold all announce completion and use the happy face, differing only
        // in medal sprite; None and any unknown value announce failure with the sad face and leave
        // the medal sprite as it was.
        switch (medalType)
        {
            case MedalType.Bronze:
                announcementsController.ShowTrialCompleted();
                avatarPlaceholder.sprite = characterSetup.icons.resultHappy;
                medalPlaceholder.sprite = bronzeMedal;
                break;
            case MedalType.Silver:
                announcementsController.ShowTrialCompleted();
                avatarPlaceholder.sprite = characterSetup.icons.resultHappy;
                medalPlaceholder.sprite = silverMedal;
                break;
            case MedalType.Gold:
                announcementsController.ShowTrialCompleted();
                avatarPlaceholder.sprite = characterSetup.icons.resultHappy; 
                medalPlaceholder.sprite = goldMedal;
                break;
            case MedalType.None:
            default:
                avatarPlaceholder.sprite = characterSetup.icons.resultSad;
                announcementsController.ShowTrialFailed();
                break;
        }

        scoreAnimator.Initialize(trialHandler, entryType, medalType, score, isBestScore, newRecord);
        
        friendScoresPanel.ShowInfo(entryType, friendScores, playerName);

        nextTrialButton.SetActive(nextUnlocked);
        trialButtons.SetActive(false);
        // Invoke finds ShowButtons by name, so renaming that method without updating these strings
        // makes the calls fail at run time rather than at compile time.
        Invoke("ShowButtons", 2f);
    }

    private void ShowButtons()
    {
        // Not while an unlock is shown over the result: the press that closes it is not the result's.
        if (FindObjectOfType<UnlockPanelController>() != null)
        {
            // Retries every 0.1 seconds until no unlock panel exists; the buttons are shown on the
            // first check that finds none.
            Invoke("ShowButtons", 0.1f);
            return;
        }

        trialButtons.SetActive(true);
        EasingHelpers.ShowComponent(ref easingButtonPanel);
    }
}
