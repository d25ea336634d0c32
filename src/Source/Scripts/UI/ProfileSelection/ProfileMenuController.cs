/*
 * Coordinates the profile screens: a management panel whose create, edit and delete entries each
 * lead to their own panel, plus a message for when no profiles exist. Transitions hide one panel
 * and show the next. Edit and delete first check that at least one profile exists. Editing reuses
 * the create panel in edition mode with the chosen name. Saving, updating and deleting go through
 * ProfileManager when the child panels call back, and Back hands control to MainMenuController.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileMenuController : MonoBehaviour
{
    public MainMenuController mainMenuController;

    public Image alphaBackground;

    [Header("Panel references")]
    public ProfileManagement_PanelController managePanel;
    public CreateProfile_PanelController createPanel;
    public EditProfile_PanelController editPanel;
    public DeleteProfile_PanelController deletePanel;
    public NoAvailableProfiles_PanelController noAvailableProfiles;

    // Managers reference
    private AudioManager audioManager;
    private ProfileManager profileManager;
    private SocialBridge socialBridge;

    private EasingController backEasing;

    // MONOBEHAVIOUR METHODS ////////////////////////////////////////////////////

    private void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        profileManager = GameManager.instance.profileManager;
        // The social bridge is reached through the social client. Only the new-profile path of
        // SaveOrUpdateProfile uses it.
        socialBridge = GameManager.instance.socialClient.socialBridge;
    }

    // PUBLIC METHODS ///////////////////////////////////////////////////////////

    public void OnClickAcceptFromNoAvailableProfiles()
    {
        noAvailableProfiles.Hide();
        managePanel.Show();
    }

    public void OnClickBack()
    {
        mainMenuController.TransitionFromProfilesToStats();
    }

    public void OnClickCancelFromCreateProfile()
    {
        // Cancel is ignored while the rename overlay is shown or animating, the same gate that
        // hides the apply button.
        if (!createPanel.IsTransitionReady())
        {
            return;
        }

        audioManager.PlayUI(Assets.ui.submitCancel);
        createPanel.Hide();
        managePanel.Show();
    }

    public void OnClickCancelFromEditProfile()
    {
        audioManager.PlayUI(Assets.ui.submitCancel);
        editPanel.Hide();
        managePanel.Show();
    }

    public void OnClickCancelFromDeleteProfile()
    {
        audioManager.PlayUI(Assets.ui.submitCancel);
        deletePanel.Hide();
        managePanel.Show();
    }

    public void OnClickCreateProfile()
    {
        audioManager.PlayUI(Assets.ui.submitConfirm);
        ShowCreateProfilePanel();
    }

    public void OnClickEditProfile()
    {
        // With no profiles to edit, the cancel sound plays and the management panel is swapped for
        // the no-profiles message. OnClickAcceptFromNoAvailableProfiles later reverses that swap.
        if (profileManager.HasProfiles())
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            ShowEditProfilePanel();
        }
        else
        {
            audioManager.PlayUI(Assets.ui.submitCancel);
            managePanel.Hide();
            noAvailableProfiles.Show();
        }
    }

    public void OnClickDeleteProfile()
    {
        if (profileManager.HasProfiles())
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            ShowDeleteProfilePanel();
        }
        else
        {
            audioManager.PlayUI(Assets.ui.submitCancel);
            managePanel.Hide();
            noAvailableProfiles.Show();
        }
    }

    public void OnClickDeleteFromDeleteProfile()
    {
        // Deletes whichever profile the delete panel's selector currently shows.
        // DeleteProfile_PanelController calls this before showing its deleted message.
        profileManager.DeleteAndSave(deletePanel.profileSelector.GetCurrentProfile());
    }

    public void OnClickSelectFromEditProfile()
    {
        // The name is read before editPanel hides. It then opens the create panel in edition mode,
        // which loads that profile.
        string selectedProfile = editPanel.profileSelector.GetCurrentProfile();

        audioManager.PlayUI(Assets.ui.submitConfirm);
        editPanel.Hide();
        ShowCreateProfilePanel(selectedProfile);
    }

    internal void Hide()
    {
        // Hides the three sub-panels and this object; managePanel and noAvailableProfiles keep
        // their own active state.
        createPanel.Hide();
        editPanel.Hide();
        deletePanel.Hide();
        gameObject.SetActive(false);
    }

    internal void SaveOrUpdateProfile()
    {
        // Called from CreateProfile_PanelController.OnClickApply after its checks pass; it returns
        // early, saving nothing, while the rename overlay is shown or moving.
        if (!createPanel.IsTransitionReady())
        {
            return;
        }

        ProfileData profile = createPanel.GetCurrent();

        if (createPanel.IsEditionModeEnabled())
        {
            // The edited profile's original name is passed with the new data, so a rename still
            // identifies the stored profile to modify.
            profileManager.ModifyProfile(createPanel.GetEditedProfile(), profile);
        }
        else
        {
            profileManager.Save(profile);
            // After a new profile is saved, the profile count is handed to the social bridge.
            // Updates skip this step.
            socialBridge.CheckTousPourUn(profileManager.GetCntProfiles(false));
        }
    }

    internal void Show(bool enableBackground = false)
    {
        // The alpha background is drawn only when the caller asks for it; with the default false
        // it stays off.
        alphaBackground.enabled = enableBackground;
        gameObject.SetActive(true);
    }

    internal void TransitionFromCreateProfileToMain()
    {
        createPanel.Hide();
        managePanel.Show();
    }

    internal void TransitionFromDeleteProfileToMain()
    {
        deletePanel.Hide();
        managePanel.Show();
    }

    // PRIVATE METHODS ////////////////////////////////////////////////////

    private void ShowCreateProfilePanel(string profile = "")
    {
        managePanel.Hide();
        // An empty profile starts creation mode; a name starts edition mode (see
        // CreateProfile_PanelController.Show).
        createPanel.Show(profile);
    }

    private void ShowEditProfilePanel()
    {
        managePanel.Hide();
        editPanel.Show();
    }

    private void ShowDeleteProfilePanel()
    {
        managePanel.Hide();
        deletePanel.Show();
    }
}
