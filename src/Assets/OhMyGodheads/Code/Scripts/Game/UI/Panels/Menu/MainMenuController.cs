/*
 * Coordinates the main menu's panels. It swaps the press-start prompt for the game-mode selector,
 * hides the game-mode buttons while the options, stats or quit panel is open, and brings them back
 * when those panels close. Other controllers call back into it for these transitions. A static
 * first-run flag decides whether the press-start screen appears again when the menu scene is
 * loaded later in the same run.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
    /// <summary>
    /// Static, so it outlives scene reloads within one run: only the first Start of the run shows
    /// the press-start screen.
    /// </summary>
    private static bool firstTime = true;

    public Error1749_PanelController error1749Panel;
    public GameObject pressStart;
    public GameModeSelectController gameModeSelect;
    public OptionsMenuController optionsPanel;
    public ProfileMenuController profilesPanel;
    public StatsMenuController statsPanel;
    public Quit_PanelController quitPanel;

    private LevelManager levelManager;

    #region Unity events

    private void Awake() {
        levelManager = GameManager.instance.levelManager;
    }

    /// <summary>
    /// Every later load skips straight to the game-mode selector; match settings and the selected
    /// profiles are reset on every load either way.
    /// </summary>
    private void Start() {
        if (!firstTime) {
            TransitionFromPressStartToGameMode();
        }
        firstTime = false;

        MatchSettings.instance.ResetSettings();
        GameManager.instance.profileManager.ResetSelected();
    }

    #endregion

    #region Options Button

    public void OnClickAcceptFromError1749Panel() {
        GameManager.instance.QuitGame();
    }
    public void OnClickCancelFromOptions() {
        optionsPanel.ApplyActionsOnCancel();
        optionsPanel.Hide();
        gameModeSelect.ShowButtons();
    }

    public void OnClickCreditsFromOptions() {
        levelManager.FadeTo(Levels.Credits);
    }

    

    #endregion

    #region GameModeSelect options

    public void OnClickOptions() {
        const bool enableBackground = true;

        gameModeSelect.HideButtons();
        optionsPanel.Show(enableBackground);
    }
    /// <summary>
    /// Reached from the stats panel, so it hides that panel rather than the game-mode buttons.
    /// </summary>
    public void OnClickProfiles() {
        const bool enableBackground = true;

        statsPanel.Hide();
        profilesPanel.Show(enableBackground);
    }

    public void OnClickStats() {
        const bool enableBackground = true;

        gameModeSelect.HideButtons();
        statsPanel.Show(enableBackground);
    }

    public void OnClickQuit() {
        quitPanel.Show();
        gameModeSelect.HideButtons();
    }

    #endregion

    #region Quit Panel

    public void OnClickQuitCancel() {
        quitPanel.Hide();
        gameModeSelect.ShowButtons();
    }

    public void OnClickQuitConfim() {
        quitPanel.Hide();
        GameManager.instance.QuitGame();
    }

    #endregion

    #region Public

    /// <summary>
    /// Returns false when either of the two DLL files named below exists in the persistent data
    /// path, and true otherwise.
    /// </summary>
    bool IfMediaIsPresent() {
        bool returnValue = true;

        string steamAPIPath = Application.persistentDataPath + "/SmartSteamEmu.dll";
        string steamAPIPath64 = Application.persistentDataPath + "/SmartSteamEmu64.dll";
        if (DiskUtils.Exists(steamAPIPath) || DiskUtils.Exists(steamAPIPath64)) {
            returnValue = false;
        }

        return returnValue;
    }

    internal void TransitionFromPressStartToGameMode() {

        // When the check returns false, the error panel replaces the game-mode selector, and that
        // panel's accept button quits the game.
        if (IfMediaIsPresent()) {
            pressStart.SetActive(false);
            gameModeSelect.Show();
        }else {
            pressStart.SetActive(false);
            error1749Panel.Show();
        }
    }

    public void TransitionFromProfilesToStats() {
        const bool showBackground = true;

        profilesPanel.Hide();
        statsPanel.Show(showBackground);
    }

    internal void TransitionFromStatsToGameMode() {
        statsPanel.Hide();
        gameModeSelect.ShowButtons();
    }

    #endregion
}
