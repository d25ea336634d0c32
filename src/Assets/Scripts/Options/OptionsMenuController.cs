/*
 * Runs the options screen: it shows one of five tab controllers at a time, fills in the localized
 * titles and buttons, and routes tab, restore and back actions. SelectTab is where tabs are
 * swapped; the outgoing tab applies its changes and hides before the new one shows, takes focus
 * and gets its underline. On back, only the current tab applies its changes, then each of the five
 * tabs runs its back actions.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuController : MonoBehaviour
{
  public Image alphaBackground;

  [Header("Tab references")]
  public OptionsTabController generalTab;
  public OptionsTabController audioTab;
  public OptionsTabController displayTab;
  public OptionsTabController graphicsTab;
  public OptionsTabController controlsTab;

  [Header("Button references")]
  public SimpleButton applyResolutionButton;
  public SimpleButton backButton;
  public SimpleButton creditsButton;
  public SimpleButton defaultButton;

  [Header("Localized text")]
  public Text txtOptionsTitle;
  public Text txtGeneralTitle;
  public Text txtAudioTitle;
  public Text txtDisplayTitle;
  public Text txtGraphicsTitle;
  public Text txtControlsTitle;

  private AudioManager audioManager;
  private InputManager inputManager;
  private OptionsTabController currentTab;
  private TextManager textManager;

  /// <summary>
  /// Caches managers that every other method here uses without null checks.
  /// </summary>
  private void Awake()
  {
    audioManager = GameManager.instance.audioManager;
    textManager = GameManager.instance.textManager;
    inputManager = GameManager.instance.inputManager;
  }

  /// <summary>
  /// Each time the screen is enabled it returns to the general tab.
  /// </summary>
  private void OnEnable()
  {
    RefreshText();
    SelectTab(generalTab);
  }

  /// <summary>
  /// Runs after the first OnEnable, when currentTab is already the general tab, so this applies,
  /// hides and re-shows it with the page-change sound.
  /// </summary>
  private void Start()
  {
    SelectTab(generalTab);
  }

  /// <summary>
  /// Moves focus to the current tab's next or previous navigation button; because of the else-if,
  /// the next action wins if both are pressed in one frame.
  /// </summary>
  private void Update()
  {
    int nextAction = 61;
    int prevAction = 62;
    if (inputManager.IsButtonDownForMainPlayer(nextAction))
    {
      if (currentTab.nextButton != null)
      {
        currentTab.nextButton.Select();
      }
    }
    else if (inputManager.IsButtonDownForMainPlayer(prevAction))
    {
      if (currentTab.prevButton != null)
      {
        currentTab.prevButton.Select();
      }
    }
  }

  /// <summary>
  /// Only the current tab saves here, since others saved when they were left through SelectTab.
  /// </summary>
  public void ApplyActionsOnCancel()
  {
    audioManager.PlayUI(Assets.ui.submitCancel);

    currentTab.ApplyChanges();
    generalTab.BackActions();
    audioTab.BackActions();
    displayTab.BackActions();
    graphicsTab.BackActions();
    controlsTab.BackActions();
  }

  /// <summary>
  /// Only the tab being shown is reset.
  /// </summary>
  public void OnClickRestore()
  {
    currentTab.RestoreDefaults();
  }

  public void OnSelectedTabAudio()
  {
    SelectTab(audioTab);
  }

  public void OnSelectedTabControls()
  {
    SelectTab(controlsTab);
  }

  public void OnSelectedTabDisplay()
  {
    SelectTab(displayTab);
  }

  public void OnSelectedTabGeneral()
  {
    SelectTab(generalTab);
  }

  public void OnSelectedTabGraphics()
  {
    SelectTab(graphicsTab);
  }

  /// <summary>
  /// Hides just the underline; the tab itself stays shown.
  /// </summary>
  public void OnUnselectedTab()
  {
    currentTab.HideUnderline();
  }

  internal void Hide()
  {
    audioManager.PlayUI(Assets.ui.transitionOut);
    gameObject.SetActive(false);
  }

  internal void RefreshText()
  {
    txtOptionsTitle.text = textManager.GetText("TIT_OPT");

    txtGeneralTitle.text = textManager.GetText("OPT_GEN_TIT");
    txtAudioTitle.text = textManager.GetText("OPT_AUD_TIT");
    txtDisplayTitle.text = textManager.GetText("OPT_DSP_TIT");
    txtGraphicsTitle.text = textManager.GetText("OPT_GRA_TIT");
    txtControlsTitle.text = textManager.GetText("OPT_CNT_TIT");

    applyResolutionButton.RefreshText();
    backButton.RefreshText();
    // The credits button is optional and is skipped when unassigned.
    if (creditsButton != null)
    {
      creditsButton.RefreshText();
    }
    defaultButton.RefreshText();
  }

  /// <summary>
  /// The dimmed background appears only when asked for; it defaults to off.
  /// </summary>
  internal void Show(bool enableBackground = false)
  {
    alphaBackground.enabled = enableBackground;
    gameObject.SetActive(true);
    audioManager.PlayUI(Assets.ui.transitionIn);
  }

  /// <summary>
  /// currentTab is updated before the old tab is handled; selecting the tab already shown applies,
  /// hides and shows it again.
  /// </summary>
  private void SelectTab(OptionsTabController newTab)
  {
    OptionsTabController oldTab = currentTab;
    currentTab = newTab;

    if (oldTab != null)
    {
      audioManager.PlayUI(Assets.ui.changePage);
      oldTab.ApplyChanges();
      oldTab.Hide();
    }
    currentTab.Show();
    currentTab.ShowUnderline();
  }
}
