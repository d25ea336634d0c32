/*
 * Options tab for general settings: AI level, announcements, blood, force feedback and language.
 * Only a language change acts at once: it switches the text manager and re-localizes this tab and
 * the owning menu. The other values are copied to GameSettings and saved in ApplyChanges.
 * BackActions sets the text manager back to the stored language, so a previewed language that was
 * never applied is undone.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralTabController : OptionsTabController
{
    [Header("References")]
    public OptionsMenuController menuController;
    public Text version;

    public AILevelSelector selAILevel;
    public AnnouncementsSelector selAnnouncements;
    public OnOffSelector selBlood;
    public OnOffSelector selForceFeedback;
    public LanguageSelector selLanguage;

    [Header("Tab Localized text")]
    public Text txtAnnouncements;
    public Text txtBlood;
    public Text txtCPU;
    public Text txtForceFeedback;
    public Text txtLanguage;

    private bool ignoreValueChanges = false;

    protected override void Awake() {
        base.Awake();
        // Shows the same built-in version string the main menu compares against server data.
        version.text = "v0.4.4";
    }

    protected override void OnEnable() {
        base.OnEnable();

        // Labels are localized before Initialize sets the selector values.
        RefreshText();
        Initialize();
    }

    public void OnAILevelChanged() {
        selAILevel.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnAnnouncementsChanged() {
        selAnnouncements.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnBloodChanged() {
        selBlood.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnForceFeedbackChanged() {
        selForceFeedback.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);
    }

    public void OnLanguageChanged() {
        selLanguage.UpdateUI();

        if (ignoreValueChanges) {
            return;
        }

        audioManager.PlayUI(Assets.ui.change);

        ModifyLanguage(selLanguage.GetValue());
    }

    internal override void ApplyChanges() {
        settings.general.announcements = selAnnouncements.GetValue();
        settings.general.blood = selBlood.GetValue();
        settings.general.cpuLevel = selAILevel.GetValue();
        settings.general.forceFeedback = selForceFeedback.GetValue();
        settings.general.language = selLanguage.GetValue();

        // Passes the new AI level to the current match settings as well as storing it.
        MatchSettings.instance.SetAISettings(settings.general.cpuLevel);

        settings.SaveGeneralSettings();
    }

    internal override void BackActions() {
        textManager.SetCurrentLanguage(settings.general.language);
    }

    internal override void RestoreDefaults() {
        // Records the language before the reset so the text is rebuilt only if the default
        // differs.
        Language oldLanguage = (Language)textManager.GetCurrentLanguage();

        settings.RestoreGeneralDefaults();
        // Initialize suppresses change handling, so ModifyLanguage must be called explicitly here.
        Initialize();

        Language newLanguage = selLanguage.GetValue();

        if (newLanguage != oldLanguage) {
            ModifyLanguage(newLanguage);
        }

        GainFocus();
    }

    private void Initialize() {
        ignoreValueChanges = true;

        selAnnouncements.SetValue(settings.general.announcements);
        selBlood.SetValue(settings.general.blood);
        selAILevel.SetValue(settings.general.cpuLevel);
        selForceFeedback.SetValue(settings.general.forceFeedback);
        selLanguage.SetValue(settings.general.language);

        ignoreValueChanges = false;
    }

    private void ModifyLanguage(Language language) {
        textManager.SetCurrentLanguage(language);
        RefreshText();

        // The owning menu re-localizes too, so tab titles and buttons match the new language.
        menuController.RefreshText();
    }

    private void RefreshText() {
        txtLanguage.text = textManager.GetText("OPT_LNG");
        txtCPU.text = textManager.GetText("OPT_CPU");

        txtAnnouncements.text = textManager.GetText("OPT_ANS");
        txtBlood.text = textManager.GetText("OPT_BLD");
        txtForceFeedback.text = textManager.GetText("OPT_FFB");

        // The selectors also show localized option names, so their UI is redrawn after a language
        // change.
        selAnnouncements.UpdateUI();
        selBlood.UpdateUI();
        selAILevel.UpdateUI();
        selForceFeedback.UpdateUI();
        selLanguage.UpdateUI();
    }
}
