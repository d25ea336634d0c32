/*
 * Main pause panel: fills localized labels on enable, with the trial's name as title in trial
 * mode, and on Show picks which mode-dependent buttons are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMain_PanelController : MonoBehaviour
{
  public AdvancedButton firstSelected;

  [Header("Mode dependent buttons")]
  public GameObject nextTrial;
  public GameObject restartPoint;
  public GameObject restartMatch;
  public GameObject restartTrial;
  public GameObject levelSelect;
  public GameObject trialSelect;

  [Header("Localized text")]
  public Text txtTitle;
  public Text txtResume;
  public Text txtNextTrial;
  public Text txtRstMatch;
  public Text txtRstPoint;
  public Text txtRstTrial;
  public Text txtOptions;
  public Text txtLevelSelect;
  public Text txtTrialSelect;
  public Text txtTitleScreen;

  /// <summary>
  /// Set only in trial mode by OnEnable and read by Show to check whether the next trial is
  /// unlocked.
  /// </summary>
  private TrialType trialType;
  private TextManager textManager;
  private TrialManager trialManager;

  private void Awake()
  {
    textManager = GameManager.instance.textManager;
    trialManager = GameManager.instance.trialManager;
  }

  private void OnEnable()
  {
    if (MatchSettings.instance.matchType == MatchType.TRI)
    {
      trialType = MatchSettings.instance.trialType;
      txtTitle.text = GameManager.instance.trialManager.GetTrialName(trialType);
    }
    else
    {
      txtTitle.text = textManager.GetText("PAU_TIT");
    }
    txtResume.text = textManager.GetText("PAU_RES");
    txtRstPoint.text = textManager.GetText("PAU_RSP");
    txtNextTrial.text = textManager.GetText("PAU_TRI_NXT");
    txtRstTrial.text = textManager.GetText("PAU_TRI_RST");
    txtRstMatch.text = textManager.GetText("PAU_RSM");
    txtOptions.text = textManager.GetText("PAU_OPT");
    txtLevelSelect.text = textManager.GetText("PAU_LSC");
    txtTrialSelect.text = textManager.GetText("PAU_TRI_SLC");
    txtTitleScreen.text = textManager.GetText("PAU_TSC");
  }

  public void Show()
  {
    // Activating an inactive object runs OnEnable, which sets trialType before it is read below.
    gameObject.SetActive(true);
    firstSelected.SilentSelect();

    var matchType = MatchSettings.instance.matchType;
    // Restart-point is hidden in these two modes and in trial mode.
    bool isHHSorLMS = matchType == MatchType.HHS || matchType == MatchType.LMS;
    bool isTRI = MatchSettings.instance.matchType == MatchType.TRI;
    var nextUnlocked = false;
    if (isTRI)
    {
      nextUnlocked = trialManager.IsNextUnlocked(trialType);
    }

    // Next trial shows only in trial mode with the next trial unlocked; the trial buttons show
    // only in trial mode, match restart and level select only outside it.
    restartPoint.SetActive(!isHHSorLMS && !isTRI);
    nextTrial.SetActive(isTRI && nextUnlocked);
    restartTrial.SetActive(isTRI);
    trialSelect.SetActive(isTRI);
    restartMatch.SetActive(!isTRI);
    levelSelect.SetActive(!isTRI);
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }
}
