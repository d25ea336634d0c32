/*
 * Drives the back and next buttons of the team-selection screen. Awake caches the level manager
 * and each button's EasingController and subscribes to the overlay's AcceptButton; OnDestroy
 * undoes that. Start localizes the labels and eases both buttons in. Next hides the buttons, then
 * does one of two things. With too few players it restores cursors, stops input checking and shows
 * the overlay. Otherwise it saves settings and fades to character select. Accepting the overlay
 * turns input checking back on and shows the buttons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamSelect_CanvasController : UIBackAndNextNavigator
{
    public TeamSelect_AvailableControllers availableControllers;
    public GenericMessage_OverlayController notEnoughPlayersOverlay;

    [Header("Localized text")]
    public Text txtTitle;
    public Text txtRed;
    public Text txtBlue;
    public Text txtPlayer1;
    public Text txtPlayer2;
    public Text txtPlayer3;
    public Text txtPlayer4;
    public Text txtHint;
    public Text txtBack;
    public Text txtNext;

    #region Private Member Variables

    EasingController confirmEasing;
    EasingController backEasing;
    LevelManager levelManager;

    #endregion

    #region MonoBehaviour Callbacks

    public override void Awake()
    {
        base.Awake();

        levelManager = GameManager.instance.levelManager;
        // Easing components sit on the buttons themselves and are used for every show and hide.
        confirmEasing = nextButton.GetComponent<EasingController>();
        backEasing = backButton.GetComponent<EasingController>();

        RegisterCallbacks();
    }

    void OnDestroy()
    {
        UnregisterCallbacks();
    }

    void Start ()
    {
        TextManager textManager = GameManager.instance.textManager;
        txtTitle.text = textManager.GetText("TMS_TIT");
        txtRed.text = textManager.GetText("TMS_RED");
        txtBlue.text = textManager.GetText("TMS_BLU");
        txtPlayer1.text = textManager.GetText("TMS_PL1");
        txtPlayer2.text = textManager.GetText("TMS_PL2");
        txtPlayer3.text = textManager.GetText("TMS_PL3");
        txtPlayer4.text = textManager.GetText("TMS_PL4");
        txtHint.text = textManager.GetText("TMS_HNT");
        txtBack.text = textManager.GetText("COM_BCK");
        txtNext.text = textManager.GetText("COM_NXT");

        ShowUI();
	}

    #endregion

    #region Methods

    /// <summary>
    /// Acts on the cursor position; any position other than Confirm or Back does nothing.
    /// </summary>
    public void AcceptPressed()
    {
        if (IsAtPosition(CursorPosition.Confirm))
        {
            OnClickNext();
        }
        else if (IsAtPosition(CursorPosition.Back))
        {
            OnClickBack();
        }
    }

    public void OnClickBack()
    {
        audioManager.PlayUI(Assets.ui.submitCancel);
        backButton.Disable();

        HideUI();
        // The buttons are eased out before the fade back to game mode selection starts.
        levelManager.FadeTo( Levels.GameModeSelect );
    }

    public void OnClickNext()
    {
        // While the overlay is up, Next is ignored, so a repeated press can't hide the buttons
        // again or reopen the overlay.
        if(notEnoughPlayersOverlay.IsVisible())
        {
            return;
        }

        // The buttons are hidden on both paths; after a failed check they return only through
        // AcceptButtonPressed.
        HideUI();

        if ( availableControllers.AreEnoughPlayers() == false )
        {        
            // Input checking stops while the overlay is shown; AcceptButtonPressed turns it back
            // on.
            availableControllers.RestoreCommonCursors();
            availableControllers.DisableInputChecking();
            ShowNotEnoughPlayersOverlay();

            return;
        }

        audioManager.PlayUI(Assets.ui.submitConfirm);
        nextButton.Disable();

        // Settings are saved before the fade so the character-select screen gets this screen's
        // choices.
        availableControllers.SaveSettings();
        levelManager.FadeTo( Levels.CharacterSelect );
    }

    public void OnPointerEnterButton()
    {
        // Hovering a button restores the common cursors; leaving it refreshes them.
        availableControllers.RestoreCommonCursors();
    }

    public void OnPointerExitButton()
    {
        availableControllers.RefreshCommonCursors();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Runs when the overlay's accept fires and undoes the failed-Next path by turning input
    /// checking back on and showing the buttons.
    /// </summary>
    void AcceptButtonPressed()
    {
        availableControllers.EnableInputChecking();
        ShowUI();
    }

    void HideUI()
    {
        EasingHelpers.HideButton(nextButton, confirmEasing, null);
        EasingHelpers.HideButton(backButton, backEasing, null);
    }

    void RegisterCallbacks()
    {
        // Subscribed in Awake and removed in OnDestroy, so the overlay holds no handler from a
        // destroyed screen.
        notEnoughPlayersOverlay.AcceptButton += AcceptButtonPressed;
    }

    void ShowNotEnoughPlayersOverlay()
    {
        notEnoughPlayersOverlay.Show();
    }

    void ShowUI()
    {
        EasingHelpers.ShowButton(nextButton, confirmEasing );
        EasingHelpers.ShowButton(backButton, backEasing );
    }

    void UnregisterCallbacks()
    {
        notEnoughPlayersOverlay.AcceptButton -= AcceptButtonPressed;
    }

    #endregion
}
