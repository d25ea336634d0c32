/*
 * Base panel for match-mode settings. Each slider's change handler refreshes that slider's label
 * first and plays a change sound only when ignoreValueChanges is false, so subclasses can set
 * values in code without sound. Selecting a slider shows its localized description in txtInfo. The
 * virtual ApplySettings, RestoreDefaults and the Refresh methods let derived panels add their own
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSettings_PanelController : MonoBehaviour {

    [Header("References")]
    public AdvancedSlider firstSelected;
    public Text pointsText;
    public Text roundsText;
    public Text roundTimeText;
    public AdvancedSlider pointsSlider;
    public AdvancedSlider roundsSlider;
    public AdvancedSlider roundTimeSlider;
    public OnOffSelector teamKillsSlider;
    public Image prevRoundTimeArrow;
    public Image nextRoundTimeArrow;

    [Header("Common Localized text")]
    public Text txtRounds;
    public Text txtInfo;
    public Text txtRoundTime;
    public Text txtTeamKills;

    protected AudioManager audioManager;
    /// <summary>
    /// Set true by code that assigns slider values in code, so the change handlers update labels
    /// without playing sounds.
    /// </summary>
    protected bool ignoreValueChanges = false;
    protected TextManager textManager;

    protected void Awake() {
        audioManager = GameManager.instance.audioManager;
        textManager = GameManager.instance.textManager;
        // The description line stays blank until a slider is selected.
        txtInfo.text = string.Empty;
    }

    public virtual void ApplySettings() {}

    public virtual void RestoreDefaults() {}

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void OnChangePointsSlider() {
        // The label is refreshed before the ignore check, so values set in code still show correct
        // text.
        RefreshPointsText();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

    }

    public virtual void OnChangeRoundsSlider() {
        RefreshRoundsText();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

    }

    public void OnChangeTeamKillsSlider() {
        RefreshTeamKillsText();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

    }

    public void OnChangeRoundTimeSlider() {
        RefreshRoundTimeText();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

    }

    public void OnSelectedPointsSlider() {
        txtInfo.text = textManager.GetText("GMS_DSC_PNT");
    }

    public void OnSelectedRoundsSlider() {
        txtInfo.text = textManager.GetText("GMS_DSC_RND");
    }

    public virtual void OnSelectedRoundTimeSlider() {
        txtInfo.text = textManager.GetText("GMS_DSC_MTM");
    }

    public virtual void OnSelectedTeamKillsSlider() {
        txtInfo.text = textManager.GetText("GMS_DSC_FRF");
    }

    internal bool AreTeamKillsEnabled() {
        return teamKillsSlider.GetValue();
    }

    /// <summary>
    /// The initial item and its amount come from the MatchSettings singleton, not from any control
    /// on this panel.
    /// </summary>
    internal ItemType GetInitialItem() {
        return MatchSettings.instance.initialItem;
    }

    internal ItemAmount GetNumOfInitialItems() {
        return MatchSettings.instance.numOfInitialItems;
    }

    internal int GetPoints() {
        // A panel without a points slider reports 1; GetRounds follows the same rule.
        return (pointsSlider != null) ? (int)pointsSlider.value : 1;
    }

    internal int GetRounds() {
        return (roundsSlider != null) ? (int)roundsSlider.value : 1;
    }

    internal RoundTimeType GetRoundTime() {
        // The slider value is cast directly to the enum, so slider positions must match
        // RoundTimeType's integer values.
        return (RoundTimeType)(int)roundTimeSlider.value;
    }

    protected void RefreshPointsText() {
         int points = (int)pointsSlider.value;
        pointsSlider.SetTextContents(points.ToString());
    }

    protected virtual void RefreshRoundsText() {
         int rounds = (int)roundsSlider.value;
        roundsSlider.SetTextContents(rounds.ToString());
    }

    protected void RefreshRoundTimeText() {
         int time = (int)roundTimeSlider.value;

        // The arrows show the ends of the 0 to 4 range: at 0 the previous arrow is hidden, and at
        // 4 the next arrow is hidden, with both shown for 1 to 3.
        prevRoundTimeArrow.enabled = (time == 0) ? false : true;
        nextRoundTimeArrow.enabled = (time == 4) ? false : true;

         TextManager textMan = GameManager.instance.textManager;
         string text = textMan.GetRoundTimeText((RoundTimeType)time);
        roundTimeSlider.SetTextContents(text);
    }


    protected void RefreshTeamKillsText() {
        teamKillsSlider.UpdateUI();
    }

    /// <summary>
    /// Refreshes every label, for example after values are set while ignoreValueChanges is true.
    /// </summary>
    protected virtual void RefreshText() {
        RefreshPointsText();
        RefreshRoundsText();
        RefreshRoundTimeText();
        RefreshTeamKillsText();
    }
}
