/*
 * Handles the game-mode menu. Focusing a mode button shows its localized title and description and
 * switches the title camera; clicking a mode sets the match type and requests a masked transition
 * to the next level. The panel controller manages the buttons and stores the focused one before
 * hiding, so ShowButtons can restore it silently. Manager references are cached from GameManager
 * in Awake because OnEnable, which runs after it, already needs the input manager to apply the
 * main-menu mapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeSelectController : MonoBehaviour {
    
    public GameModeSelect_PanelController panelController;
    public TitleCameraController cameraController;

    [Header("Localized text")]
    public Text txtTitle;
    public Text txtDescription;

    AudioManager audioManager;
    EasingController backEasing;
    InputManager inputManager;
    LevelManager levelManager;
    TextManager textManager;

    void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        inputManager = GameManager.instance.inputManager;
        levelManager = GameManager.instance.levelManager;
        textManager = GameManager.instance.textManager;
    }

    void OnEnable()
	{
		inputManager.ApplyMapping(MappingType.MenuMain);
	}

    void Start()
    {
        panelController.Show();
    }

    #region OnClick callbacks

    /// <summary>
    /// The match type is set before the transition request, whatever its result; the sound and the
    /// button hiding happen only when MaskTo returns true.
    /// </summary>
    public void OnClickCaptureTheHead()
    {
        MatchSettings.instance.SetMatchType_CTH();

        if(levelManager.MaskTo(Levels.PlayerSelect, MaskType.Head))
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            HideButtons();
        }        
    }

    public void OnClickKingOfTheHead()
    {
        MatchSettings.instance.SetMatchType_KOH();

        if(levelManager.MaskTo(Levels.PlayerSelect, MaskType.Head))
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            HideButtons();
        }        
    }

    /// <summary>
    /// Same as the other modes, but with the character mask.
    /// </summary>
    public void OnClickLastManStanding()
    {
        MatchSettings.instance.SetMatchType_LMS();

        if(levelManager.MaskTo(Levels.PlayerSelect, MaskType.Character))
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            HideButtons();
        }        
    }

    public void OnClickHeadhunters()
    {
        MatchSettings.instance.SetMatchType_HHS();

        if(levelManager.MaskTo(Levels.PlayerSelect, MaskType.Character))
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            HideButtons();
        }        
    }

    /// <summary>
    /// Unlike the other modes, no match type is set here and the transition uses the tower mask.
    /// </summary>
    public void OnClickTrials()
    {
        if(levelManager.MaskTo(Levels.Trials, MaskType.Tower))
        {
            audioManager.PlayUI(Assets.ui.submitConfirm);
            HideButtons();            
        }

    }

    #endregion

    #region OnFocus callbacks

    /// <summary>
    /// Each focus callback reads its title and description from two text keys that share one mode
    /// prefix.
    /// </summary>
    public void OnSelectedCaptureTheHead()
    {
        txtTitle.text = textManager.GetText("GMS_CTH_TIT");
        txtDescription.text = textManager.GetText("GMS_CTH_DSC");

        cameraController.ShowCamera_CTH();
    }

    public void OnSelectedLastManStanding()
    {
        txtTitle.text = textManager.GetText("GMS_LMS_TIT");
        txtDescription.text = textManager.GetText("GMS_LMS_DSC");

        cameraController.ShowCamera_LMS();
    }

    public void OnSelectedHeadHunters()
    {
        txtTitle.text = textManager.GetText("GMS_HHS_TIT");
        txtDescription.text = textManager.GetText("GMS_HHS_DSC");

        cameraController.ShowCamera_HH();
    }

    public void OnSelectedKingOfTheHead()
    {
        txtTitle.text = textManager.GetText("GMS_KOH_TIT");
        txtDescription.text = textManager.GetText("GMS_KOH_DSC");

        cameraController.ShowCamera_KOH();
    }

    public void OnSelectedTrials()
    {
        txtTitle.text = textManager.GetText("GMS_TRI_TIT");
        txtDescription.text = textManager.GetText("GMS_TRI_DSC");

        cameraController.ShowCamera_TRI();
    }

    #endregion

    #region Canvas

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The focused button is stored first, because disabling the buttons can clear the EventSystem
    /// selection that StoreLastSelected reads.
    /// </summary>
    internal void HideButtons()
    {
        panelController.StoreLastSelected();
        panelController.HideNavigationButtons();
    }

    /// <summary>
    /// When the object was inactive, activating it re-runs OnEnable, which applies the main-menu
    /// input mapping again.
    /// </summary>
    internal void Show()
    {        
        gameObject.SetActive(true);

        panelController.Show();
    }

    internal void ShowButtons()
    {
        panelController.ShowNavigationButtons();
    }

    #endregion
}
