/*
 * Fills the trial information panel for one TrialSetup: its localized title and description, its
 * difficulty display, and its gold, silver and bronze thresholds. Thresholds are printed as plain
 * numbers for numeric leaderboards, or through a localized format string for time-based ones. When
 * the player confirms the description, the panel raises DescriptionRead for whatever code has
 * subscribed to it.
 */
using UnityEngine;
using UnityEngine.UI;


public class TrialsMain_PanelController : MonoBehaviour {
    public delegate void DescriptionReadCallback();
    public event DescriptionReadCallback DescriptionRead; 

    [Header("References")]
    public GameObject mainPanel;
    public TrialDifficulty_PanelController trialDifficulty;

    [Header("Localized text")]
    public Text txtTrialTitle;
    public Text txtTrialDescription;
    public Text goldObjectiveText;
    public Text silverObjectiveText;
    public Text bronzeObjectiveText;

    private TextManager textManager;


    void Awake() {
        // GameManager.instance must already exist when this Awake runs, because ShowInfo relies on
        // the cached manager.
        textManager = GameManager.instance.textManager;
    }


    public void OnDescriptionConfirmed() {
        // Invoking an event with no subscribers would throw, so the null check has to come first.
        if(DescriptionRead != null) {
            DescriptionRead();
        }
    }

    internal void Hide() {
        mainPanel.SetActive(false);
    }

    internal void ShowInfo(TrialSetup trialSetup) {
        mainPanel.SetActive(true);
        txtTrialTitle.text = textManager.GetText(trialSetup.titleTextId);
        txtTrialDescription.text = textManager.GetTrialText(trialSetup);
        trialDifficulty.SetDifficulty(trialSetup.profile.difficulty);

        int gold = trialSetup.profile.goldThreshold;
        int silver = trialSetup.profile.silverThreshold;
        int bronze = trialSetup.profile.bronzeThreshold;
        LeaderboardEntryType entryType = trialSetup.profile.leaderboardEntryType;

        // Any entry type not listed below leaves the three objective texts showing whatever they
        // held before.
        switch(entryType) { 
            case LeaderboardEntryType.Numeric:
                goldObjectiveText.text = gold.ToString();
                silverObjectiveText.text = silver.ToString();
                bronzeObjectiveText.text = bronze.ToString();
                break;

            case LeaderboardEntryType.Seconds:
            case LeaderboardEntryType.Milliseconds: {
                // Seconds and Milliseconds share one format string, and each raw threshold is
                // passed as its argument. For example, a gold threshold of 45 goes in as 45 in
                // both cases.
                string unitFormat = textManager.GetText("RES_TRI_TM2");

                goldObjectiveText.text = string.Format(unitFormat, gold);
                silverObjectiveText.text = string.Format(unitFormat, silver);
                bronzeObjectiveText.text = string.Format(unitFormat, bronze);
            }
                break;
        }

    }

}
