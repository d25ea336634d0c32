/*
 * Match-settings panel on the level select screen. It shows the settings sub-panel that matches
 * the current match type and remembers that sub-panel so Hide can close the same one. Show must
 * run before Hide, because Hide calls into the sub-panel that Show stored. A back click plays a
 * cancel sound and hands control to the level select canvas.
 */
using UnityEngine;


public class LevelSelect_SettingsPanel : MonoBehaviour
{
    public LevelSelect_CanvasController levelSelectController;
    public ModeSettings_PanelController cthSettings;
    public ModeSettings_PanelController kohSettingsOverlay;
    public ModeSettings_PanelController lmsSettingsOverlay;
    public ModeSettings_PanelController hhsSettingsOverlay;

    AudioManager audioManager;    
    /// <summary>
    /// Set by the Select methods; an unhandled match type in Show leaves it unchanged.
    /// </summary>
    ModeSettings_PanelController currentSettings;

    void Awake()
    {
        audioManager = GameManager.instance.audioManager;
    }

    /// <summary>
    /// Event fired when the back button is clicked.
    /// </summary>
    public void OnClickBackFromSettings()
    {
        audioManager.PlayUI(Assets.ui.submitCancel);
        levelSelectController.OnClickBackFromMatchSettings();
    }

    /// <summary>
    /// Hides the settings panel.
    /// </summary>
    internal void Hide()
    {
        currentSettings.Hide();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the settings panel checking which match type mode is selected in the match settings object.
    /// </summary>
    internal void Show()
    {
        gameObject.SetActive(true);
        MatchType mode = MatchSettings.instance.matchType;

        switch (mode)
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
            default:
                Debug.LogError("Trying to show the Match Settings popup for a non handled match type");
                break;
        }
    }

    void SelectCTHMode()
    {
        currentSettings = cthSettings;
        // Activating the CTH sub-panel's object runs its OnEnable if it was inactive, which
        // reloads its texts and values.
        cthSettings.gameObject.SetActive(true);
    }

    void SelectLMSMode()
    {
        currentSettings = lmsSettingsOverlay;
        lmsSettingsOverlay.Show();
    }

    void SelectHHSMode()
    {
        currentSettings = hhsSettingsOverlay;
        hhsSettingsOverlay.Show();
    }

    void SelectKOHMode()
    {
        currentSettings = kohSettingsOverlay;
        kohSettingsOverlay.Show();
    }
}
