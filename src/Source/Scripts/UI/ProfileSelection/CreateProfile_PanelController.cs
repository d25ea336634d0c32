/*
 * Drives the panel that creates a new profile or edits an existing one, chosen by whether Show
 * gets a profile name. The name is held in the text of profileNameButton and changes only through
 * the rename overlay, which rejects empty or already used names; the character comes from the
 * character selector. OnClickApply checks the name, opens one of four message overlays and, on
 * success, asks ProfileMenuController to save or update. That controller then reads back
 * GetCurrent, IsEditionModeEnabled and GetEditedProfile. Update hides the apply button while the
 * name is being edited.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateProfile_PanelController : MonoBehaviour
{
    public ProfileMenuController canvasController;

    public GenericMessage_OverlayController existingProfileOverlay;
    public GenericMessage_OverlayController invalidProfileNameOverlay;
    public GenericMessage_OverlayController profileCreatedOverlay;
    public GenericMessage_OverlayController profileUpdatedOverlay;

    [Header("Navigation elements")]
    public AdvancedButton firstSelected;

    public GenericMessage_OverlayController renameOverlay;
    public InputField renameInputField;

    public AdvancedButton profileNameButton;
    public CharacterSelector characterSelector;

    public GameObject mainButtonsPanel;
    public GameObject applyButton;

    [Header("Localized text")]
    public Text txtScreenTitle;

    public Text txtProfileName;
    public Text txtProfileNameBtnContent;
    public Text txtProfileNamePlaceholderContent;

    public Text txtFavCharacter;

    // Edition mode
    private bool editionMode;

    // Edited profile ///////////////////////////////////////////////////////////

    private string editedProfile = string.Empty;

    // No-name profile //////////////////////////////////////////////////////////

    private string nonameProfile = string.Empty;

    // Managers reference ///////////////////////////////////////////////////////

    private AudioManager audioManager;
    private ProfileManager profileManager;
    private TextManager textManager;

    protected void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        profileManager = GameManager.instance.profileManager;
        textManager = GameManager.instance.textManager;
    }

    private void OnEnable()
    {
        TextManager textManager = GameManager.instance.textManager;
        // A local text manager is read from GameManager here, and it shadows the cached field of
        // the same name.
        txtProfileName.text = textManager.GetText("CRP_PRN_TIT");

        string text = textManager.GetText("CRP_PRN_BTN_TEXT");
        txtProfileNameBtnContent.text = text;
        // nonameProfile keeps the default button label, so OnClickApply can reject a new profile
        // whose name was never changed from it.
        nonameProfile = text;

        txtProfileNamePlaceholderContent.text = string.Empty;
        txtFavCharacter.text = textManager.GetText("CRP_FCH_TIT");

        // Every enable closes any message overlay left open and brings the main buttons back. The
        // rename overlay is not touched here; Show resets it.
        DisableOverlays();
        mainButtonsPanel.SetActive(true);
    }

    private void Update()
    {
        // IsTransitionReady is false while the rename overlay is visible or animating, so apply is
        // hidden in that time and while the name button has focus.
        if (profileNameButton.IsSelected() || renameOverlay.IsVisible() || !IsTransitionReady())
        {
            applyButton.SetActive(false);
        }
        else
        {
            applyButton.SetActive(true);
        }
    }

    // PUBLIC METHODS ///////////////////////////////////////////////////////////

    public ProfileData GetCurrent()
    {
        // The name is taken from the button text, so for a new profile it only holds what the
        // rename overlay accepted or the default label. The third argument is always false here.
        ProfileData profile = new ProfileData(profileNameButton.targetText.text, characterSelector.GetCurrent(), false);

        return profile;
    }

    public string GetEditedProfile()
    {
        return editedProfile;
    }

    public bool IsEditionModeEnabled()
    {
        return editionMode;
    }

    public bool IsTransitionReady()
    {
        // ProfileMenuController uses this to ignore cancel and save while the rename overlay is
        // shown or still moving.
        bool ready = !renameOverlay.IsVisible() && !renameOverlay.IsInTransition();

        return ready;
    }

    /// <summary>
    /// An empty string selects creation mode; any other value is taken as the name of an existing
    /// profile to edit. A null argument also goes down the edition branch, because null differs
    /// from string.Empty.
    /// </summary>
    public void Show(string profile = "")
    {
        Enable();
        // The rename field is cleared before either mode runs. In edition mode,
        // LoadSelectedProfile then fills it with the edited name.
        renameOverlay.ResetContents();

        if (profile != string.Empty)
        {
            EnableEditionMode(profile);
        }
        else
        {
            DisableEditionMode();
        }

        EnableDefaultButton();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returning from an error message restores the main buttons and moves focus to the first
    /// button without sound, so the user can try again.
    /// </summary>
    public void OnClickAcceptFromInvalidProfileName()
    {
        invalidProfileNameOverlay.Disable();
        mainButtonsPanel.SetActive(true);
        firstSelected.SilentSelect();
    }

    public void OnClickAcceptFromProfileAlreadyExist()
    {
        existingProfileOverlay.Disable();
        mainButtonsPanel.SetActive(true);
        firstSelected.SilentSelect();
    }

    /// <summary>
    /// After a successful create or update, accepting the message leaves this panel for the
    /// management panel.
    /// </summary>
    public void OnClickAcceptFromProfileCreated()
    {
        profileCreatedOverlay.Disable();
        canvasController.TransitionFromCreateProfileToMain();
    }

    public void OnClickAcceptFromProfileUpdated()
    {
        profileUpdatedOverlay.Disable();
        canvasController.TransitionFromCreateProfileToMain();
    }

    public void OnClickApply()
    {
        // Clicks are ignored while the rename overlay is shown or animating. The created overlay
        // blocks only when it is both visible and in transition.
        if (renameOverlay.IsVisible() || renameOverlay.IsInTransition() ||
            (profileCreatedOverlay.IsVisible() && profileCreatedOverlay.IsInTransition()))
        {
            return;
        }

        string profileName = profileNameButton.targetText.text;

        if (editionMode)
        {
            // Edition
            if (editedProfile != profileName && profileManager.HasProfile(profileName, true))
            {
                mainButtonsPanel.SetActive(false);
                existingProfileOverlay.Show();
                return;
            }
            else
            {
                mainButtonsPanel.SetActive(false);
                profileUpdatedOverlay.Show();
            }
        }
        else
        {
            // New profile
            if (profileName.Length == 0 || profileName.CompareTo(nonameProfile) == 0)
            {
                mainButtonsPanel.SetActive(false);
                invalidProfileNameOverlay.Show();
                return;
            }
            else if (profileManager.HasProfile(profileName, true))
            {
                mainButtonsPanel.SetActive(false);
                existingProfileOverlay.Show();
                return;
            }
            else
            {
                mainButtonsPanel.SetActive(false);
                profileCreatedOverlay.Show();
            }
        }

        // Only the success branches reach this point, since every error branch returns early. The
        // confirm sound plays and the save is requested after the success overlay has opened.
        audioManager.PlayUI(Assets.ui.submitConfirm);

        canvasController.SaveOrUpdateProfile();
    }

    public void OnChangeProfileName()
    {
        renameOverlay.Show();
    }

    public void OnChangeProfileNameConfirm()
    {
        // This mirrors the live checks in the rename panel: an empty or existing name keeps the
        // overlay open with an error text. A valid name changes only the button text; nothing is
        // stored until OnClickApply.
        string newName = renameInputField.text;
        RenameProfile_PanelController container = renameOverlay.modalPanel as RenameProfile_PanelController;

        if (newName.Length == 0)
        {
            container.ShowInvalidName();
        }
        else if (profileManager.HasProfile(newName, true))
        {
            container.ShowDuplicateProfileName();
        }
        else
        {
            profileNameButton.targetText.text = newName;
            renameOverlay.Disable();
            firstSelected.SilentSelect();
        }
    }

    public void OnChangeProfileNameCancel()
    {
        renameOverlay.Disable();
        firstSelected.SilentSelect();
    }

    public void OnCharacterChanged()
    {
        characterSelector.UpdateUI();
    }

    private void DisableEditionMode()
    {
        // editedProfile keeps its last value here. It is read only while editionMode is true, by
        // OnClickApply and by ProfileMenuController.SaveOrUpdateProfile.
        editionMode = false;
        txtScreenTitle.text = textManager.GetText("CRP_TIT");
        // Clears the name button, labels and character choice so values loaded by an earlier edit
        // do not carry into a new profile.
        ResetPreviousContents();
    }

    private void DisableOverlays()
    {
        existingProfileOverlay.Disable();
        invalidProfileNameOverlay.Disable();
        profileCreatedOverlay.Disable();
        profileUpdatedOverlay.Disable();
    }

    private void EnableEditionMode(string profile)
    {
        editionMode = true;
        // The original name is kept apart from the button text, so apply can tell whether the name
        // changed and the update can find the stored profile.
        editedProfile = profile;
        txtScreenTitle.text = textManager.GetText("EDP_TIT");
        LoadSelectedProfile(profile);
    }

    private void Enable()
    {
        gameObject.SetActive(true);
    }

    private void EnableDefaultButton()
    {
        firstSelected.SilentSelect();
    }

    private void LoadSelectedProfile(string profile)
    {
        ProfileData data = profileManager.GetProfile(profile);

        // If no profile with that name is found, the name button, field and character keep
        // whatever values they already held.
        if (data != null)
        {
            profileNameButton.SetTargetText(data.name);
            renameInputField.text = data.name;
            characterSelector.SetCurrent(data.type);
        }
    }

    private void ResetPreviousContents()
    {
        profileNameButton.ResetText();
        // The same placeholder is stored in nonameProfile, which the new-profile name check
        // compares against.
        txtProfileNameBtnContent.text = textManager.GetText("CRP_PRN_BTN_TEXT");
        txtProfileNamePlaceholderContent.text = string.Empty;
        characterSelector.ResetSelector();
    }
}
