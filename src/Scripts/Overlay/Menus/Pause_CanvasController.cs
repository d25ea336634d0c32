/*
 * Runs the in-match pause overlay. Update watches the main player's Start and BackSelect buttons,
 * and when allowed it pauses, resumes, or backs out of the options menu. Pausing blurs the camera,
 * pauses audio and the game timer, hides player and announcement UI, shows the main panel and
 * switches input to menu mapping; unpausing reverses each step and restores combat mapping.
 * Main-panel buttons hide that panel and open a confirmation panel. Each panel's cancel calls back
 * here to reshow the main panel, and its confirm calls back to reload, change level or restart the
 * point. The paused and optionsSelected flags decide what a button press does.
 */
using UnityEngine;

public class Pause_CanvasController : MonoBehaviour {
	/// <summary>
	/// True from PauseGame until OnPauseMenuHideFromPauseMenu or UnpauseGame(false) clears it;
	/// Update reads it to choose which button counts.
	/// </summary>
	internal bool paused;
	public PauseMain_PanelController mainPanel;
	public OptionsMenuController optionsPanel;
	public MatchSettingsOverlay_PanelController matchsettingsConfirmationPanel;
	public NextTrialOverlay_PanelController nextTrialConfirmationPanel;
	public RestartMatchOverlay_PanelController restartMatchConfirmationPanel;
	public RestartPointOverlay_PanelController restartPointConfirmationPanel;
	public ReturnToTitleOverlay_PanelController returnToTitleConfirmationPanel;
	public RestartTrialOverlay_PanelController restartTrialConfirmationPanel;
	public TrialSelectOverlay_PanelController trialSelectConfirmationPanel;

	private int playerId;
	/// <summary>
	/// Set while the options menu is open, so BackSelect closes options back to the pause menu
	/// instead of unpausing.
	/// </summary>
	private bool optionsSelected;

	private Announcements_CanvasController announcements;
	private AudioManager audioManager;
	private GameObject countdownUI;
	private GameTimer gameTimer;
	private InputManager inputManager;
	private LevelManager levelManager;
	private MatchController matchController;
	private TrialManager trialManager;

	/// <summary>
	/// Caches managers from the GameManager and SceneController singletons, so those must already
	/// be set up when this runs.
	/// </summary>
	void Awake() {
		audioManager = GameManager.instance.audioManager;
		gameTimer = GameManager.instance.gameTimer;
		inputManager = GameManager.instance.inputManager;
		levelManager = GameManager.instance.levelManager;
		matchController = SceneController.instance.matchController;
		trialManager = GameManager.instance.trialManager;

		paused = false;

		// Announcements
		GameObject announcementsUI = GameObject.FindGameObjectWithTag("GUI/Announcements");
		announcements = announcementsUI.GetComponent<Announcements_CanvasController>();

		// Countdown timer
		countdownUI = FindObjectOfType<StartTimer_CanvasController>().gameObject;
	}

	/// <summary>
	/// Starts every scene with the flag cleared and the main panel hidden.
	/// </summary>
	void Start() {
		paused = false;
		mainPanel.Hide();
	}

	/// <summary>
	/// Example: unpaused, Start pressed, CanPause true, optionsSelected false, so TogglePause calls
	/// PauseGame. If options are open while paused, BackSelect calls ReturnToPauseMenuFromOptions
	/// and the game stays paused. Start while paused, or BackSelect while unpaused, is ignored.
	/// </summary>
	void Update() {
		if (!matchController.CanPause()) return;
		if ((!paused && IsPausePressed()) || (paused && IsUnpausePressed())) {
			if (CanPause()) {
				if (optionsSelected) {
					ReturnToPauseMenuFromOptions();
				} else {
					TogglePause();
				}
			} else {
				// The press is dropped, not queued, so the player must press again later.
				Debug.Log("Can't pause now.");
				return;
			}
		}
	}

	public void ReturnToPauseMenuFromMatchSettingsConfirmation() {
		matchsettingsConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	public void ReturnToPauseMenuFromNextTrialConfirmation() {
		nextTrialConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	/// <summary>
	/// Clears optionsSelected first so the next BackSelect unpauses. It then lets the options panel
	/// run its cancel actions before hiding it.
	/// </summary>
	public void ReturnToPauseMenuFromOptions() {
		optionsSelected = false;
		optionsPanel.ApplyActionsOnCancel();
		optionsPanel.Hide();
		ShowPauseMenu();
	}

	public void ReturnToPauseMenuFromRestartMatchConfirmation() {
		restartMatchConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	public void ReturnToPauseMenuFromRestartPointConfirmation() {
		restartPointConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	public void ReturnToPauseMenuFromRestartTrialConfirmation() {
		restartTrialConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	public void ReturnToPauseMenuFromReturnToTitleConfirmation() {
		returnToTitleConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	public void ReturnToPauseMenuFromTrialSelectConfirmation() {
		trialSelectConfirmationPanel.Hide();
		ShowPauseMenu();
	}

	/// <summary>
	/// Only the main player's input is checked; Start pauses.
	/// </summary>
	bool IsPausePressed() {
		return inputManager.IsButtonDownForMainPlayer(ControllerButtons.Start);
	}

	/// <summary>
	/// BackSelect is the resume button while paused.
	/// </summary>
	bool IsUnpausePressed() {
		return inputManager.IsButtonDownForMainPlayer(ControllerButtons.BackSelect);
	}

	/// <summary>
	/// Looks up FairModeManager on each call. Fair mode blocks pausing outright; otherwise pausing
	/// needs the countdown object present, no announcement playing and the timer not in slow mode.
	/// </summary>
	bool CanPause() {
		FairModeManager fairModeManager = FindObjectOfType<FairModeManager>();
		if (fairModeManager.fairModeOn) return false;
		return countdownUI != null && !announcements.IsAnnouncing() && !gameTimer.IsInSlowMode();
	}

	/// <summary>
	/// paused is set after the menu is shown, and the menu input mapping is applied last.
	/// </summary>
	void PauseGame() {
		audioManager.PlayUI(Assets.ui.transitionIn);
		audioManager.Pause();
		matchController.playerManager.HidePlayersUI();
		CameraController.EnableBlur();
		ToggleWinUI(false);
		ShowPauseMenu();
		gameTimer.Pause();
		paused = true;
		inputManager.ApplyMapping(MappingType.MenuMain);
	}

	/// <summary>
	/// With fromPauseMenu true, the main panel's GameObject is deactivated and paused is cleared.
	/// Callers passing false (next trial, restart point) have already hidden the main panel, so
	/// only the flag is cleared.
	/// </summary>
	void UnpauseGame(bool fromPauseMenu = true) {
		gameTimer.Unpause();
		audioManager.PlayUI(Assets.ui.transitionOut);
		audioManager.Unpause();
		matchController.playerManager.ShowPlayersUI();
		matchController.playerManager.NotifyUnpause();
		ToggleWinUI(true);
		CameraController.DisableBlur();
		if (fromPauseMenu) {
			OnPauseMenuHideFromPauseMenu();
		} else {
			paused = false;
		}
		inputManager.ApplyMapping(MappingType.Combat);
	}

	/// <summary>
	/// While paused, it resumes only if the main panel's GameObject is active in the hierarchy, so
	/// a press while a confirmation or options panel is open does nothing.
	/// </summary>
	void TogglePause() {
		if (!paused) {
			PauseGame();
		} else {
			if (mainPanel.gameObject.activeInHierarchy) {
				UnpauseGame();
			}
		}
	}

	/// <summary>
	/// Announcements are hidden during pause and shown again afterwards. The null check skips this
	/// if no announcements component was found.
	/// </summary>
	void ToggleWinUI(bool toggle) {
		if (announcements != null) {
			announcements.gameObject.SetActive(toggle);
		}
	}

	#region UI Buttons

	public void OnClickMatchSettings() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowMatchSettingsConfirmation();
	}

	public void OnClickNextTrial() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowNextTrialConfirmation();
	}

	/// <summary>
	/// Makes Update route BackSelect to ReturnToPauseMenuFromOptions.
	/// </summary>
	public void OnClickOptions() {
		optionsSelected = true;
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowOptionsMenu();
	}

	public void OnClickRestartPoint() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowRestartPointConfirmation();
	}

	public void OnClickRestartMatch() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowRestartMatchConfirmation();
	}

	public void OnClickRestartTrial() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowRestartTrialConfirmation();
	}

	/// <summary>
	/// Goes through TogglePause, so it only resumes while the main panel is active.
	/// </summary>
	public void OnClickResume() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		TogglePause();
	}

	public void OnClickTrialSelect() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowTrialSelectConfirmation();
	}

	public void OnClickTitleScreen() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		mainPanel.Hide();
		ShowReturnToTitleConfirmation();
	}

	#endregion

	#region Menu panels

	public void ShowMatchSettingsConfirmation() {
		matchsettingsConfirmationPanel.Show();
	}

	public void ShowNextTrialConfirmation() {
		nextTrialConfirmationPanel.Show();
	}

	public void ShowOptionsMenu() {
		optionsPanel.Show(false);
	}

	public void ShowPauseMenu(EasingController.TargetReachedCallback callback = null) {
		mainPanel.Show();
	}

	public void ShowRestartMatchConfirmation() {
		restartMatchConfirmationPanel.Show();
	}

	public void ShowRestartPointConfirmation() {
		restartPointConfirmationPanel.Show();
	}

	public void ShowRestartTrialConfirmation() {
		restartTrialConfirmationPanel.Show();
	}

	public void ShowReturnToTitleConfirmation() {
		returnToTitleConfirmationPanel.Show();
	}

	public void ShowTrialSelectConfirmation() {
		trialSelectConfirmationPanel.Show();
	}

	#endregion

	#region Confirmations

	/// <summary>
	/// The main panel was hidden when this confirmation opened, so UnpauseGame(false) only restores
	/// the game state and the flag.
	/// </summary>
	public void OnConfirmNextTrial() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		nextTrialConfirmationPanel.Hide();
		trialManager.LoadNextTrial();
		UnpauseGame(false);
	}

	/// <summary>
	/// paused stays true here while the level manager fades to level select.
	/// </summary>
	public void OnConfirmReturnMatchSettings() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		matchsettingsConfirmationPanel.Hide();
		levelManager.FadeTo(Levels.LevelSelect);
	}

	/// <summary>
	/// The level is reloaded without unpausing first.
	/// </summary>
	public void OnConfirmRestartMatch() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		restartMatchConfirmationPanel.Hide();
		levelManager.ReloadLevel();
	}

	/// <summary>
	/// Hiding the panel and unpausing happen in OnRestartPointTriggered.
	/// </summary>
	public void OnConfirmRestartPoint() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		OnRestartPointTriggered();
	}

	public void OnConfirmRestartTrial() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		restartTrialConfirmationPanel.Hide();
		levelManager.ReloadLevel();
	}

	public void OnConfirmReturnToTitle() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		returnToTitleConfirmationPanel.Hide();
		levelManager.FadeTo(Levels.Title);
	}

	public void OnConfirmTrialSelect() {
		audioManager.PlayUI(Assets.ui.submitConfirm);
		trialSelectConfirmationPanel.Hide();
		levelManager.FadeTo(Levels.Trials);
	}

	#endregion

	#region Callbacks

	/// <summary>
	/// Deactivates the main panel's GameObject directly rather than through Hide. Clearing paused
	/// means Update treats the next Start press as a pause.
	/// </summary>
	public void OnPauseMenuHideFromPauseMenu() {
		mainPanel.gameObject.SetActive(false);
		paused = false;
	}

	/// <summary>
	/// The game is unpaused, restoring timer, audio and combat input, before the match controller
	/// restarts the point.
	/// </summary>
	public void OnRestartPointTriggered() {
		restartPointConfirmationPanel.Hide();
		UnpauseGame(false);
		matchController.RestartPoint();
	}

	#endregion
}
