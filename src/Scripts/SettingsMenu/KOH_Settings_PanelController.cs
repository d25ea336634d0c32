/*
 * Settings panel for the KOH mode: points, rounds, round time and team kills from the shared panel
 * base, plus hold time, timer style and decay time. OnEnable localizes the labels, loads the
 * hold-time format string and then calls Initialize, which copies the current MatchSettings into
 * the sliders. ApplySettings reads the sliders back into SetMatchSettings_KOH. The style and decay
 * sliders hold enum values as indices, and their refresh methods show the matching localized name
 * and hide the arrow at either end of the range.
 */
using UnityEngine;
using UnityEngine.UI;

public class KOH_Settings_PanelController : ModeSettings_PanelController
{
    [Header("KOH Localized text")]
    public Text txtDecay;
    public Text txtPoints;
    public Text txtStyle;
    public Text txtTime;
    public Text holdTimeOptions;

    [Header("KOH References")]
    public Text timeText;
    public AdvancedSlider timeSlider;
    public AdvancedSlider timerStyleSlider;
    public AdvancedSlider decayTimeSlider;

    public Image prevTimerStyleArrow;
    public Image nextTimerStyleArrow;
    public Image prevDecayTimeArrow;
    public Image nextDecayTimeArrow;

    /// <summary>
    /// Format string for the hold-time label; the seconds are passed as its first argument.
    /// </summary>
    private string holdTimeFormat;

    private void OnEnable()
    {
        txtInfo.text = string.Empty;

        txtPoints.text = textManager.GetText("GMS_SET_PNT");
        txtRounds.text = textManager.GetText("GMS_SET_RND");
        txtRoundTime.text = textManager.GetText("GMS_SET_RTM");
        txtTeamKills.text = textManager.GetText("GMS_SET_FRF");
        txtDecay.text = textManager.GetText("GMS_SET_DCY");
        txtStyle.text = textManager.GetText("GMS_SET_STY");
        txtTime.text = textManager.GetText("GMS_SET_HTM");
        holdTimeOptions.text = textManager.GetText("GMS_SET_CNT");

        // Must be loaded before Initialize, because RefreshTimeText formats every hold-time label
        // with it.
        holdTimeFormat = textManager.GetText("KOH_TIM_SEC");

        Initialize();
    }

    public override void ApplySettings()
    {
        MatchSettings.instance.SetMatchSettings_KOH(
            GetRounds(),
            GetPoints(),
            GetRoundTime(),
            AreTeamKillsEnabled(),
            GetHoldTime(),
            GetTimerStyle(),
            GetTimerDecay());
    }

    public void OnChangeDecayTime()
    {
        audioManager.PlayUI(Assets.ui.change);
        RefreshDecayTimeText();
    }

    public void OnChangeTimeSlider()
    {
        audioManager.PlayUI(Assets.ui.change);
        RefreshTimeText();
    }

    public void OnChangeTimerStyle()
    {
        audioManager.PlayUI(Assets.ui.change);
        RefreshTimerStyleText();
        // Keeps the description in txtInfo in step with the style while the slider is focused.
        RefreshTimerStyleInfo();
    }

    public override void RestoreDefaults()
    {
        // Defaults come from the KOH profile, except round time, which comes from the shared
        // defaultSettings.GetRoundTime().
        ignoreValueChanges = true;

        var defaultSettings = MatchSettings.instance.defaultSettings;
        var kohDefaultSettings = MatchSettings.instance.defaultSettings.settingsProfile.kohModeSettings;

        pointsSlider.value = kohDefaultSettings.points;
        roundsSlider.value = kohDefaultSettings.rounds;
        roundTimeSlider.value = (int)defaultSettings.GetRoundTime();
        teamKillsSlider.SetValue(kohDefaultSettings.teamKillsOn);
        timeSlider.value = kohDefaultSettings.holdTime;
        timerStyleSlider.value = (int)kohDefaultSettings.kohTimerType;
        decayTimeSlider.value = (int)kohDefaultSettings.kohDecayTime;

        ignoreValueChanges = false;
        RefreshText();
    }

    public void OnSelectedDecayTime()
    {
        txtInfo.text = textManager.GetText("GMS_DSC_DCY");
    }

    public override void OnSelectedRoundTimeSlider()
    {
        txtInfo.text = textManager.GetText("GMS_DSC_RTM");
    }

    public void OnSelectedTimeSlider()
    {
        txtInfo.text = textManager.GetText("GMS_DSC_HTM");
    }

    public void OnSelectedTimerStyle()
    {
        // The description depends on the current style, so RefreshTimerStyleInfo chooses it
        // instead of a fixed text.
        RefreshTimerStyleInfo();
    }

    protected override void RefreshText()
    {
        // The base refresh runs first, then team kills and the KOH-only labels are redrawn.
        base.RefreshText();
        RefreshTeamKillsText();
        RefreshTimerStyleText();
        RefreshDecayTimeText();
        RefreshTimeText();
    }

    private int GetHoldTime()
    {
        return (int)timeSlider.value;
    }

    private KOHDecayTime GetTimerDecay()
    {
        // The slider index is used directly as the enum value, so index 2 gives (KOHDecayTime)2;
        // Initialize and RestoreDefaults write the enums back as ints in the same way.
        return (KOHDecayTime)(int)decayTimeSlider.value;
    }

    private KOHTimerType GetTimerStyle()
    {
        return (KOHTimerType)(int)timerStyleSlider.value;
    }

    private void Initialize()
    {
        // The slider writes below happen with the flag up, and RefreshText draws all labels once
        // at the end.
        ignoreValueChanges = true;

        var winScore = MatchSettings.instance.winScore;
        var rounds = MatchSettings.instance.rounds;
        var roundTime = MatchSettings.instance.roundTime;
        var teamKillsOff = MatchSettings.instance.teamKillsOn;
        var holdTime = MatchSettings.instance.holdTime;
        var timerStyle = MatchSettings.instance.kohTimerType;
        var timerDecay = MatchSettings.instance.kohDecayTime;

        pointsSlider.value = winScore;
        roundsSlider.value = rounds;
        roundTimeSlider.value = (int)roundTime;
        teamKillsSlider.SetValue(teamKillsOff);
        timeSlider.value = holdTime;
        timerStyleSlider.value = (int)timerStyle;
        decayTimeSlider.value = (int)timerDecay;

        ignoreValueChanges = false;
        RefreshText();
    }

    private void RefreshDecayTimeText()
    {
        var timerDecay = (int)decayTimeSlider.value;
        // Decay indices run from 0 to 4, so the back arrow is hidden at 0 and the forward arrow at
        // 4; at 2, for example, both show.
        prevDecayTimeArrow.enabled = (timerDecay == 0 ? false : true);
        nextDecayTimeArrow.enabled = (timerDecay == 4 ? false : true);

        var textManager = GameManager.instance.textManager;
        var decayText = textManager.GetDecayText((KOHDecayTime)timerDecay);
        decayTimeSlider.SetTextContents(decayText);
    }

    private void RefreshTimeText()
    {
        var time = (int)timeSlider.value;
        // A slider value of 30, for example, is passed as the format's first argument.
        var text = string.Format(holdTimeFormat, time);

        timeSlider.SetTextContents(text);
    }

    private void RefreshTimerStyleInfo()
    {
        var timerStyle = GetTimerStyle();

        // Any style other than Individual gets the GMS_DSC_SHA text.
        if (timerStyle == KOHTimerType.Individual)
            txtInfo.text = textManager.GetText("GMS_DSC_IND");
        else
            txtInfo.text = textManager.GetText("GMS_DSC_SHA");
    }

    private void RefreshTimerStyleText()
    {
        var timerStyle = (int)timerStyleSlider.value;
        // Timer style has two indices, 0 and 1, so exactly one arrow is hidden for either value.
        prevTimerStyleArrow.enabled = (timerStyle == 0 ? false : true);
        nextTimerStyleArrow.enabled = (timerStyle == 1 ? false : true);

        var textManager = GameManager.instance.textManager;
        var styleText = textManager.GetTimerStyleText((KOHTimerType)timerStyle);
        timerStyleSlider.SetTextContents(styleText);
    }
}
