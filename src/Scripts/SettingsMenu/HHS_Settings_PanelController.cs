/*
 * Settings panel for the HHS mode: a kills target, round time and team kills, loaded from
 * MatchSettings on enable and written back by ApplySettings. The kills slider stores an index, not
 * a kill count. GetKillPoints and GetKillSliderValue convert between the two, and every load, save
 * and label refresh goes through them.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHS_Settings_PanelController : ModeSettings_PanelController
{
    [Header("References")]
    public Text killsText;
    public AdvancedSlider killsSlider;

    [Header("Localized text")]
    public Text txtKills;

    private void OnEnable()
    {
        txtInfo.text = string.Empty;

        txtKills.text = textManager.GetText("GMS_SET_KLS");
        txtRoundTime.text = textManager.GetText("GMS_SET_MTM");
        txtTeamKills.text = textManager.GetText("GMS_SET_FRF");

        Initialize();
    }

    public override void ApplySettings()
    {
        // The slider index is turned into a kill count before it is stored.
        MatchSettings.instance.SetMatchSettings_HHS(
            GetKillPoints(GetKills()),
            GetRoundTime(),
            AreTeamKillsEnabled());
    }

    public void OnChangeKillsSlider()
    {
        RefreshNumberOfKills();
        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnSelectedKillsSlider()
    {
        txtInfo.text = textManager.GetText("GMS_DSC_KLS");
    }

    public override void RestoreDefaults()
    {
        ignoreValueChanges = true;

        var defaultSettings = MatchSettings.instance.defaultSettings;
        var hhsDefaults = MatchSettings.instance.defaultSettings.settingsProfile.hhsModeSettings;

        killsSlider.value = GetKillSliderValue(hhsDefaults.points);
        roundTimeSlider.value = (int)defaultSettings.GetRoundTime();
        teamKillsSlider.SetValue(hhsDefaults.teamKillsOn);

        ignoreValueChanges = false;
        RefreshText();
    }

    private int GetKills()
    {
        return (int)killsSlider.value;
    }

    private int GetKillPoints(int idx)
    {
        // Indices 0 to 10 map one to one, 11 to 27 go up in steps of five (11 gives 15, 27 gives
        // 95), and 28 or above gives 99.
        if (idx <= 10)
            return idx;

        if (idx >= 28)
            return 99;

        return (idx * 5) - 40;
    }

    private int GetKillSliderValue(int kills)
    {
        // This is the inverse of GetKillPoints, and integer division rounds down: 17 gives 3 + 8 =
        // 11 (shown as 15), while 12 gives 10 (shown as 10).
        if (kills <= 10)
            return kills;

        if (kills >= 99)
            return 28;

        return (kills / 5) + 8;
    }

    private void Initialize()
    {
        // The flag stays up while the sliders are written from code, and RefreshText redraws all
        // labels once at the end.
        ignoreValueChanges = true;

        var winScore = MatchSettings.instance.winScore;
        var roundTime = (int)MatchSettings.instance.roundTime;
        var teamKillsOff = MatchSettings.instance.teamKillsOn;

        killsSlider.value = GetKillSliderValue(winScore);
        roundTimeSlider.value = roundTime;
        teamKillsSlider.SetValue(teamKillsOff);

        ignoreValueChanges = false;
        RefreshText();
    }

    private void RefreshNumberOfKills()
    {
        int sliderValue = (int)killsSlider.value;
        int realAmount = GetKillPoints(sliderValue);

        killsSlider.SetTextContents(realAmount.ToString());
    }

    protected override void RefreshText()
    {
        RefreshNumberOfKills();
        RefreshRoundTimeText();
        RefreshTeamKillsText();
    }
}
