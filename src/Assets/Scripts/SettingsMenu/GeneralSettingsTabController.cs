/*
 * Shows the settings panel for the current match type and passes apply and restore requests on to
 * it. OnEnable picks one of four panel references by MatchSettings.instance.matchType, shows it
 * and stores it in currentSettings. OnDisable, ApplyChanges and RestoreDefaults then act on that
 * stored panel. OnEnable also links navigation between the tab button and the panel's first
 * selectable, so focus can move down into the panel and back up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralSettingsTabController : SettingsTabController
{
    public SettingsMenuController mainController;
    public AdvancedButton mainTabButton;

    public ModeSettings_PanelController cthSettings;
    public ModeSettings_PanelController kohSettings;
    public ModeSettings_PanelController lmsSettings;
    public ModeSettings_PanelController hhsSettings;

    private ModeSettings_PanelController currentSettings;

    protected void OnDisable()
    {
        // Hides whichever panel OnEnable last selected.
        currentSettings.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        switch (MatchSettings.instance.matchType)
        {
            case MatchType.CTH:
                SelectCTHMode();
                break;
            case MatchType.LMS:
                SelectLMSMode();
                break;
            case MatchType.HHS:
                SelectHHSMode();
                break;
            case MatchType.KOH:
                SelectKOHMode();
                break;
            // An unhandled match type only logs an error, and currentSettings keeps the value it
            // had before.
            default:
                Debug.LogError("Trying to show the Match Settings popup for a non handled match type");
                break;
        }

        // Pass the menus to each other
        var nav = mainTabButton.navigation;
        // Navigation is a struct, so it is copied, edited and assigned back; editing the copy
        // alone would not change the button.
        nav.selectOnDown = currentSettings.firstSelected;
        mainTabButton.navigation = nav;

        nav = currentSettings.firstSelected.navigation;
        nav.selectOnUp = mainTabButton;
        currentSettings.firstSelected.navigation = nav;
    }

    internal override void ApplyChanges()
    {
        currentSettings.ApplySettings();
    }

    internal override void RestoreDefaults()
    {
        currentSettings.RestoreDefaults();
    }

    private void SelectCTHMode()
    {
        currentSettings = cthSettings;
        cthSettings.Show();
    }

    private void SelectLMSMode()
    {
        currentSettings = lmsSettings;
        lmsSettings.Show();
    }

    private void SelectHHSMode()
    {
        currentSettings = hhsSettings;
        hhsSettings.Show();
    }

    private void SelectKOHMode()
    {
        currentSettings = kohSettings;
        kohSettings.Show();
    }
}
