/*
 * Drives the title panel. It localizes the button labels each time it is enabled, keeps a button
 * selected, and hands its buttons to the main canvas controller, the level manager or an external
 * link. Showing activates the panel, header and footer and then animates the components in. Hiding
 * turns the footer off and animates the components out, with Disable passed to the easing helper.
 * Starting play hides the title only when the level manager accepts the fade.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class TitleMenu_PanelController : MonoBehaviour {
    public MainMenu_CanvasController mainMenuController;
    public CampaignButtonController campaignButton;
    public GameObject header;
    public GameObject footer;
    public Text versionText;
    public AdvancedButton firstSelected;

    [Header("Animated Components")]
    public EasingController[] animatedComponents;

    [Header("Localized text")]
    public Text txtPlay;
    public Text txtOptions;
    public Text txtProfiles;
    public Text txtStats;
    public Text txtCredits;
    public Text txtQuit;
    public Text txtCopyRightInfo;

    private LevelManager levelManager;

    #region Unity events

    private void Awake() {
        levelManager = GameManager.instance.levelManager;
    }

    /// <summary>
    /// Runs on every enable, not once, so the labels are read from the text manager again each time
    /// the panel reappears.
    /// </summary>
    private void OnEnable() {
        TextManager textManager = GameManager.instance.textManager;
        txtPlay.text = textManager.GetText("TIT_PLY");
        txtOptions.text = textManager.GetText("TIT_OPT");
        txtProfiles.text = textManager.GetText("TIT_PRO");
        txtStats.text = textManager.GetText("TIT_STS");
        txtCredits.text = textManager.GetText("TIT_CRD");
        txtQuit.text = textManager.GetText("TIT_QUT");
        txtCopyRightInfo.text = textManager.GetText("TIT_CPY");
    }

    private void Start() {
        versionText.text = "v0.4.4";
        firstSelected.SilentSelect();
        ShowTitle();
    }

    private void Update() {
        //Secure to always have the button selected, just to prevent bad uxp
        if (EventSystem.current.currentSelectedGameObject == null)
        {

            Debug.Log("Reselecting first input");
            EventSystem.current.SetSelectedGameObject(firstSelected.gameObject);
        }
    }

    #endregion

    #region Public

    public void InitializeCampaignButton(Campaign campaign) {
        campaignButton.Initialize(campaign);
    }

    public void HideTitle() {
        footer.SetActive(false);
        // Disable is handed to the easing helper instead of being called here, so deactivating the
        // panel is left to that helper.
        EasingHelpers.HideComponents(ref animatedComponents, Disable);
    }

    public void ShowTitle() {
        // Enable must run first: it activates the panel, header and footer that the show animation
        // works on.
        Enable();
        firstSelected.SilentSelect();
        EasingHelpers.ShowComponents(ref animatedComponents, null, true);
    }

    /// <summary>
    /// Will start the transition to the appropriate selection game mode.
    /// </summary>
    private bool StartPlayTransition() {
        // OnClickStart uses this result to decide whether the title should be hidden.
        return levelManager.FadeTo(Levels.GameModeSelect);
    }

    #endregion

    #region User Input events

    public void OnClickCampaign() {
        mainMenuController.VisitCampaignURL();
    }

    public void OnClickCredits() {
        levelManager.FadeTo(Levels.Credits);
    }

    public void OnClickOptions() {
        mainMenuController.TransitionToOptions();
    }

    public void OnClickOhMyGodheads() {
        Application.OpenURL("http://www.studio.example");
    }

    public void OnClickProfiles() {
        mainMenuController.TransitionToProfiles();
    }

    public void OnClickStats() {
        mainMenuController.TransitionToStats();
    }

    public void OnClickQuit() {
        mainMenuController.TransitionToQuit();
    }

    public void OnClickStart() {
        // FadeTo's result gates the hide: if the level manager does not start the fade, the title
        // stays visible and usable.
        if (StartPlayTransition()) {
            HideTitle();
        }
    }

    #endregion

    #region Public

    /// <summary>
    /// Leaves the header as it is, unlike Enable(false), which also hides the header.
    /// </summary>
    internal void Disable() {
        if (footer.activeSelf)
            footer.SetActive(false);
        gameObject.SetActive(false);
    }

    internal void EnableEmblem(bool active) {
        header.SetActive(active);
    }

    internal void Enable(bool active = true) {
        EnableEmblem(active);
        gameObject.SetActive(active);
        footer.SetActive(active);
    }

    #endregion
}
