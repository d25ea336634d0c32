using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Controller of the level select menu.
/// </summary>
public class LevelSelect_CanvasController : MonoBehaviour
{
    [Header("UI References")]    
    public Renderer pictureRenderer;
    public Difficulty_PanelController difficulty;
    public LevelSelect_MainPanelController mainController;
    public SettingsMenuController settingsController;
    public LevelSelect_CustomizePanelController customizeController;
    public AdvancedSlider firstButton;
    public AdvancedSlider firstCustomizeButton;
    public GameObject buttonsPanel;
    public LockedLevelPanelController levelLockedPopup;
    public Material lockedLevelMaterial;
    public Camera camera;

    AudioManager audioManager;
    UnityStandardAssets.ImageEffects.Blur cameraBlur;
    HeadSetup currentHead;
    InputManager inputManager;
    LevelManager levelManager;
    LevelSetup currentLevel;
    GameObject customizePanel;
    GameObject mainPanel;

    void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        cameraBlur = camera.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
        inputManager = GameManager.instance.inputManager;
        levelManager = GameManager.instance.levelManager;

        customizePanel = customizeController.gameObject;
        buttonsPanel.SetActive(false);
        mainPanel = mainController.gameObject;
    }

    void OnEnable()
    {
        inputManager.ApplyMapping(MappingType.MenuMain);
    }

    void Start()
    {
        customizePanel.SetActive(false);
        buttonsPanel.SetActive(true);
        mainPanel.SetActive(true);
        
        firstButton.SilentSelect();
        UpdateLevelPicture();
    }

    /// <summary>
    /// Returns the level currently set in the level selector.
    /// </summary>
    /// <returns></returns>
    public LevelSetup GetCurrentLevel()
    {
        return currentLevel;
    }

    /// <summary>
    /// Go back to the player select screen.
    /// </summary>
    public void OnClickBack()
    {
        if (levelManager.FadeTo(Levels.PlayerSelect))
        {
            audioManager.PlayUI(Assets.ui.submitCancel);
        }
    }

    /// <summary>
    /// Action to do after the user has accepted the generic message talking about how a level can be unlocked.
    /// </summary>
    public void OnClickAcceptFromLevelLocked()
    {
        levelLockedPopup.gameObject.SetActive(false);

        buttonsPanel.SetActive(true);
        mainPanel.SetActive(true);
        firstButton.SilentSelect();
    }

    /// <summary>
    /// Event fired when the back button is clicked in the head settings panel.
    /// </summary>
    public void OnClickBackFromHeadSettings()
    {
        if (mainPanel.activeSelf)
        {
            return;
        }

        audioManager.PlayUI(Assets.ui.transitionOut);
        audioManager.PlayUI(Assets.ui.submitCancel);
        
        buttonsPanel.SetActive(true);
        mainPanel.SetActive(true);
        cameraBlur.enabled = false;

        customizePanel.SetActive(false);
        
        firstButton.SilentSelect();
        mainController.DisableOnTranstionComponents(false);
    }

    /// <summary>
    /// Event fired when the back button is clicked in the match settings popup.
    /// </summary>
    public void OnClickBackFromMatchSettings()
    {
        audioManager.PlayUI(Assets.ui.transitionOut);
        settingsController.ApplyActionsOnCancel();
        settingsController.Hide();
        buttonsPanel.SetActive(true);
        
        mainController.DisableOnTranstionComponents(false);
        firstButton.SilentSelect();
    }

    /// <summary>
    /// Event fired when the match settings button is clicked in the rest of settings popup.
    /// </summary>
    public void OnClickMatchSettings()
    {
        mainController.DisableOnTranstionComponents(true);

        buttonsPanel.SetActive(false);
        settingsController.Show();
        audioManager.PlayUI(Assets.ui.transitionIn);
    }

    /// <summary>
    /// Plays the selected level initiating the fading animation.
    /// </summary>
    public void OnClickPlay()
    {
        // Avoid several clicks
        if (mainPanel.activeSelf)
        {
            return;
        }

        if (!currentHead.unlocked)
        {
            return;
        }

        buttonsPanel.SetActive(false);
        mainPanel.SetActive(true);
        cameraBlur.enabled = false;

        customizePanel.SetActive(false);

        mainController.DisableOnTranstionComponents(false);

        InitiateLevelLoading();
    }

    /// <summary>
    /// Event fired when the next button is clicked.
    /// </summary>
    public void OnClickNext()
    {
        // Avoid several clicks
        if (customizePanel.activeSelf)
        {
            return;
        }

        if (currentLevel.unlocked)
        {
            ShowHeadSettingsPanel();
        }
        else
        {
            ShowLevelLockedPopup();
        }
    }       

    /// <summary>
    /// Method called when the selected level changes. Use it to update the UI info.
    /// </summary>
    /// <param name="locationSetup">The new selected level</param>
    public void RefreshLevelData(LevelSetup locationSetup)
    {
        currentLevel = locationSetup;

        difficulty.SetDifficulty(locationSetup.difficulty);
        UpdateLevelPicture();
    }

    /// <summary>
    /// Refreshes the match data with the currently selected head.
    /// </summary>
    public void RefreshMatchData()
    {
        currentHead = customizeController.GetCurrentSetup();
    }

    /// <summary>
    /// Sets the right image for each level, checking if it's locked or not.
    /// </summary>
    public void UpdateLevelPicture()
    {
        if (!currentLevel.unlocked)
        {
            pictureRenderer.material = lockedLevelMaterial;
        }
        else
        {
            pictureRenderer.material = currentLevel.pictureMaterial;
        }
    }

    void InitiateLevelLoading()
    {
        MatchType type = MatchSettings.instance.matchType;

        if (type == MatchType.KOH || type == MatchType.CTH)
        {
            currentHead = customizeController.GetCurrentSetup();
        }
        else
        {
            currentHead = null;
        }

        MatchSettings.instance.SetLevelSettings(currentHead, currentLevel);

        audioManager.PlayUI(Assets.ui.submitConfirm);
        levelManager.LoadPlayableLevel((Levels)currentLevel.type);
    }

    void OnCustomizeTransitionFinishedFromBack()
    {
        customizePanel.SetActive(false);
    }

    void ShowHeadSettingsPanel()
    {
        MatchType type = MatchSettings.instance.matchType;

        // Only show the customize panel in case the match mode is KOH or CTH
        if (type == MatchType.KOH || type == MatchType.CTH)
        {
            mainController.DisableOnTranstionComponents(true);

            cameraBlur.enabled = true;
            buttonsPanel.SetActive(false);
            mainPanel.SetActive(false);

            customizePanel.SetActive(true);

            audioManager.PlayUI(Assets.ui.transitionIn);

            // Set the level's default head
            customizeController.SetCurrentHead(currentLevel.defaultHead);
            currentHead = customizeController.GetCurrentSetup();

            firstCustomizeButton.SilentSelect();
        }
        else
        {
            buttonsPanel.SetActive(false);
            InitiateLevelLoading();
        }
    }

    void ShowLevelLockedPopup()
    {
        buttonsPanel.SetActive(false);
        mainPanel.SetActive(false);

        levelLockedPopup.gameObject.SetActive(true);
        levelLockedPopup.Initialize(currentLevel.type);

        audioManager.PlayUI(Assets.ui.transitionIn);
    }
}
