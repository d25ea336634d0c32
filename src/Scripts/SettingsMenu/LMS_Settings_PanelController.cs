/*
 * Settings panel for the LMS mode: rounds, round time and team kills, loaded from MatchSettings on
 * enable and saved by ApplySettings. The rounds slider holds an index. GetRoundPoints and
 * GetRoundsSliderValue convert between index and round count, and RefreshRoundsText is overridden
 * so the label shows the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LMS_Settings_PanelController : ModeSettings_PanelController
{
    private void OnEnable()
    {
        txtInfo.text = string.Empty;

        txtRounds.text = textManager.GetText("GMS_SET_RND");
        txtRoundTime.text = textManager.GetText("GMS_SET_MTM");
        txtTeamKills.text = textManager.GetText("GMS_SET_FRF");

        Initialize();
    }

    public override void ApplySettings()
    {
        // Stores the converted round count, not the slider index.
        MatchSettings.instance.SetMatchSettings_LMS(
            GetRoundPoints(GetRounds()),
            GetRoundTime(),
            AreTeamKillsEnabled());
    }

    public override void RestoreDefaults()
    {
        ignoreValueChanges = true;

        var defaultSettings = MatchSettings.instance.defaultSettings;
        var lmsDefaults = MatchSettings.instance.defaultSettings.settingsProfile.lmsModeSettings;

        roundsSlider.value = GetRoundsSliderValue(lmsDefaults.rounds);
        roundTimeSlider.value = (int)defaultSettings.GetRoundTime();
        teamKillsSlider.SetValue(lmsDefaults.teamKillsOn);

        ignoreValueChanges = false;
        RefreshText();
    }

    #region Helper functions
    protected override void RefreshRoundsText()
    {
        int sliderValue = (int)roundsSlider.value;
        int realAmount = GetRoundPoints(sliderValue);

        roundsSlider.SetTextContents(realAmount.ToString());
    }

    private int GetRoundPoints(int idx)
    {
        if (idx <= 10)
            return idx;

        if (idx >= 28)
            return 99;

        return (idx * 5) - 40;
    }

    private int GetRoundsSliderValue(int rounds)
    {
        if (rounds <= 10)
            return rounds;

        if (rounds >= 99)
            return 28;

        return (rounds / 5) + 8;
    }

    private void Initialize()
    {
        ignoreValueChanges = true;

        var rounds = MatchSettings.instance.rounds;
        var roundTime = (int)MatchSettings.instance.roundTime;
        var teamKillsOn = MatchSettings.instance.teamKillsOn;

        roundsSlider.value = GetRoundsSliderValue(rounds);
        roundTimeSlider.value = roundTime;
        teamKillsSlider.SetValue(teamKillsOn);

        ignoreValueChanges = false;
        RefreshText();
    }

    protected override void RefreshText()
    {
        RefreshRoundsText();
        RefreshRoundTimeText();
        RefreshTeamKillsText();
    }
    #endregion
}
