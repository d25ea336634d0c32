/*
 * Settings sub-panel for the CTH match mode. Each time it is enabled, it sets localized labels,
 * clears the info text and loads the sliders from the current MatchSettings. ApplySettings writes
 * the slider values back, and RestoreDefaults loads the default settings instead.
 * ignoreValueChanges is set while the sliders are written and cleared before a single RefreshText
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTH_Settings_PanelController : ModeSettings_PanelController
{
    [Header("CTH Localized text")]
    public Text txtPoints;

    void OnEnable()
    {
        txtInfo.text = string.Empty;

        txtPoints.text = textManager.GetText("GMS_SET_PNT");
        txtRounds.text = textManager.GetText("GMS_SET_RND");
        txtRoundTime.text = textManager.GetText("GMS_SET_RTM");
        txtTeamKills.text = textManager.GetText("GMS_SET_FRF");

        Initialize();
    }

    public override void ApplySettings()
    {
        MatchSettings.instance.SetMatchSettings_CTH(GetRounds(), GetPoints(), GetRoundTime(), AreTeamKillsEnabled());
    }

    public override void RestoreDefaults()
    {
        ignoreValueChanges = true;

        MatchDefaultSettings defaults = MatchSettings.instance.defaultSettings;
        pointsSlider.value = defaults.GetPoints();
        roundsSlider.value = defaults.GetRounds();
        // The round time is cast to int before it goes to the slider, which drops any fraction;
        // for example, 90.5 becomes 90.
        roundTimeSlider.value = (int)defaults.GetRoundTime();
        teamKillsSlider.SetValue(defaults.GetTeamKillsOn());

        ignoreValueChanges = false;

        RefreshText();
    }

    public override void OnSelectedRoundTimeSlider()
    {
        txtInfo.text = textManager.GetText("GMS_DSC_RTM");
    }

    void Initialize()
    {
        ignoreValueChanges = true;

        int winScore = MatchSettings.instance.winScore;
        int rounds = MatchSettings.instance.rounds;
        int roundTime = (int)MatchSettings.instance.roundTime;
        bool teamKillsOn = MatchSettings.instance.teamKillsOn;

        pointsSlider.value = winScore;
        roundsSlider.value = rounds;
        roundTimeSlider.value = roundTime;
        teamKillsSlider.SetValue(teamKillsOn);

        ignoreValueChanges = false;
        RefreshText();
    }
}
