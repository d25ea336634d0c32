/*
 * Runs the stats screen. It localizes the titles, shows one of the five tabs at a time, and
 * switches every tab between lifetime profile stats and current session stats. Selecting a tab
 * clears and hides the previous one before showing the new one. The next and previous page
 * controls appear only when the current tab has another page. That check waits for the next Update
 * through a flag, and Update also polls two input actions that move selection onto the tab's page
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsMenuController : MonoBehaviour {
    private enum StatTypes {
        General,
        Player,
        Combat,
        Death,
        Head
    }

    public MainMenuController mainMenuController;
    public Image alphaBackground;

    [Header("Tab references")]
    public StatsPanel_BaseController generalTab;
    public StatsPanel_BaseController playerTab;
    public StatsPanel_BaseController accuracyTab;
    public StatsPanel_BaseController deathsTab;
    public StatsPanel_BaseController headTab;
    /// <summary>
    /// The same row images go to all five tabs through Initialize; SelectTab clears the previous
    /// tab, so its row objects are destroyed before another tab builds into them.
    /// </summary>
    public Image[] contentRows;

    [Header("Button references")]
    public GameObject buttonsPanel;
    public GameObject generalStatsButton;
    public GameObject sessionStatsButton;
    public GameObject prevNextPageButton;

    [Header("Localized text")]
    public Text txtStatsTitle;
    public Text txtGeneralTitle;
    public Text txtPlayerTitle;
    public Text txtCombatTitle;
    public Text txtDeathsTitle;
    public Text txtHeadTitle;
    public Text txtNoProfilesAvailable;
    public Text txtNoStatsAvailable;

    private StatsTabController currentTab;
    private AudioManager audioManager;
    /// <summary>
    /// Set whenever the tab or the mode changes; Update then recomputes the page button visibility
    /// once and clears the flag.
    /// </summary>
    private bool mustRefreshPrevNextButton;
    private TextManager textManager;

    #region Unity events

    private void Awake() {
        audioManager = GameManager.instance.audioManager;
        textManager = GameManager.instance.textManager;
    }

    private void OnEnable() {
        txtStatsTitle.text = textManager.GetText("STS_GEN_HED");
        txtGeneralTitle.text = textManager.GetText("STS_GEN_TIT");
        txtPlayerTitle.text = textManager.GetText("STS_PLA_TIT");
        txtCombatTitle.text = textManager.GetText("STS_COM_TIT");
        txtDeathsTitle.text = textManager.GetText("STS_DEA_TIT");
        txtHeadTitle.text = textManager.GetText("STS_HED_TIT");
        txtNoProfilesAvailable.text = textManager.GetText("STS_NPA");
        txtNoStatsAvailable.text = textManager.GetText("STS_NSA");

        // Refresh Stats UI
        SwitchToGeneralMode();
        // The mode is set before the tab is selected, so the general tab's first page is drawn in
        // lifetime mode. On a later enable currentTab is still the last tab used, so
        // SwitchToGeneralMode redraws that tab before SelectTab swaps it out.
        SelectTab(generalTab);
    }

    private void Update() {
        ProcessInputRewired();

        if (mustRefreshPrevNextButton) {
            // Hidden when the tab has neither a next nor a previous page, which is the case for
            // any tab with one page or none.
            prevNextPageButton.SetActive(currentTab.HasNextPage() || currentTab.HasPrevPage());
            mustRefreshPrevNextButton = false;
        }
    }

    #endregion

    #region User Input events

    public void OnClickCancel() {
        audioManager.PlayUI(Assets.ui.submitCancel);
        mainMenuController.TransitionFromStatsToGameMode();
    }

    public void OnClickGeneralStats() {
        audioManager.PlayUI(Assets.ui.change);
        SwitchToGeneralMode();
    }

    public void OnClickSessionStats() {
        audioManager.PlayUI(Assets.ui.change);
        SwitchToSessionMode();
    }

    public void OnSelectedTabAccuracy() {
        SelectTab(accuracyTab);
    }

    public void OnSelectedTabDeaths() {
        SelectTab(deathsTab);
    }

    public void OnSelectedTabGeneral() {
        SelectTab(generalTab);
    }

    public void OnSelectedTabHead() {
        SelectTab(headTab);
    }

    public void OnSelectedTabPlayer() {
        SelectTab(playerTab);
    }

    public void OnUnselectedTab() {
        currentTab.HideUnderline();
    }

    #endregion

    #region Public

    internal void Hide() {
        audioManager.PlayUI(Assets.ui.transitionOut);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Initialize runs before the object is activated, because activation leads to a tab's
    /// OnEnable, which draws a page into the content rows.
    /// </summary>
    internal void Show(bool enableBackground = false) {
        Initialize();
        alphaBackground.enabled = enableBackground;
        gameObject.SetActive(true);
        audioManager.PlayUI(Assets.ui.transitionIn);
    }

    #endregion

    private void Initialize() {
        generalTab.Initialize(contentRows);
        playerTab.Initialize(contentRows);
        accuracyTab.Initialize(contentRows);
        headTab.Initialize(contentRows);
        deathsTab.Initialize(contentRows);
    }

    #region Input

    /// <summary>
    /// currentTab is typed as the base controller, so the switch on its tab type picks the matching
    /// panel field, which has the paging methods.
    /// </summary>
    private void MoveToNextStatsPage() {
        switch (currentTab.tabType) {
            case StatTabType.General:
                generalTab.ShowNextPage();
                break;
            case StatTabType.Player:
                playerTab.ShowNextPage();
                break;
            case StatTabType.Accuracy:
                accuracyTab.ShowNextPage();
                break;
            case StatTabType.Deaths:
                deathsTab.ShowNextPage();
                break;
            case StatTabType.Head:
                headTab.ShowNextPage();
                break;
        }
    }

    private void MoveToPrevStatsPage() {
        switch (currentTab.tabType) {
            case StatTabType.General:
                generalTab.ShowPreviousPage();
                break;

            case StatTabType.Player:
                playerTab.ShowPreviousPage();
                break;

            case StatTabType.Accuracy:
                accuracyTab.ShowPreviousPage();
                break;
            case StatTabType.Deaths:
                deathsTab.ShowPreviousPage();
                break;

            case StatTabType.Head:
                headTab.ShowPreviousPage();
                break;
        }
    }

    /// <summary>
    /// The action ids are checked for the main player only. A press moves selection onto the tab's
    /// next or previous page button rather than turning the page, and the return lets only one of
    /// the two act per frame.
    /// </summary>
    private void ProcessInputRewired() {

        //Next Page button
        int NEXT_BUTTON = 61;
        if (GameManager.instance.inputManager.IsButtonDownForMainPlayer(NEXT_BUTTON)) {
            if (currentTab.nextButton != null){
                    currentTab.nextButton.Select();
            }
            return;
        }
    
        //Prev Page button
        int PREV_BUTTON = 62;
        if (GameManager.instance.inputManager.IsButtonDownForMainPlayer(PREV_BUTTON)) {
            if (currentTab.prevButton != null){
                    currentTab.prevButton.Select();

            }
            return;
        }
    }

    #endregion

    #region Stats Mode Selection
 
    /// <summary>
    /// On the first call there is no previous tab, so no sound plays. Otherwise the previous tab's
    /// row objects are destroyed and it is hidden before the new tab is shown, and showing runs the
    /// new tab's OnEnable reload if it was inactive.
    /// </summary>
    private void SelectTab(StatsTabController newTab) {
        StatsTabController previousTab = currentTab;
        currentTab = newTab;

        if (previousTab != null) {
            audioManager.PlayUI(Assets.ui.changePage);
            previousTab.Clear();
            previousTab.Hide();
        }
        currentTab.Show();
        currentTab.ShowUnderline();
        mustRefreshPrevNextButton = true;
    }

    /// <summary>
    /// Every tab gets the mode so its page count matches when it is next shown, but only the
    /// current tab is redrawn. The buttons are swapped so that the one on offer switches to the
    /// other mode.
    /// </summary>
    private void SwitchToGeneralMode() {
        txtStatsTitle.text = textManager.GetText("STS_GEN_HED");

        generalTab.SetStatsMode(StatGroupType.General);
        playerTab.SetStatsMode(StatGroupType.General);
        accuracyTab.SetStatsMode(StatGroupType.General);
        headTab.SetStatsMode(StatGroupType.General);
        deathsTab.SetStatsMode(StatGroupType.General);

        if (currentTab != null) {
            currentTab.SetStatsType(StatGroupType.General);
        }
        generalStatsButton.SetActive(false);
        sessionStatsButton.SetActive(true);
        mustRefreshPrevNextButton = true;
    }

    /// <summary>
    /// Mirrors SwitchToGeneralMode for the current session's stats, using the session title.
    /// </summary>
    private void SwitchToSessionMode() {
        txtStatsTitle.text = textManager.GetText("STS_SES_HED");

        generalTab.SetStatsMode(StatGroupType.Session);
        playerTab.SetStatsMode(StatGroupType.Session);
        accuracyTab.SetStatsMode(StatGroupType.Session);
        headTab.SetStatsMode(StatGroupType.Session);
        deathsTab.SetStatsMode(StatGroupType.Session);

        if (currentTab != null) {
            currentTab.SetStatsType(StatGroupType.Session);
        }
        generalStatsButton.SetActive(true);
        sessionStatsButton.SetActive(false);
        mustRefreshPrevNextButton = true;
    }

    #endregion
}
