/*
 * Settings menu with a general tab and an items tab. currentTab tracks the visible tab. Switching
 * tabs applies and hides the old one before showing the new one. Cancelling applies the current
 * tab and then runs BackActions on both tabs. Each enable hides the item-spawning section for CTH
 * matches, re-localizes, and selects the general tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenuController : MonoBehaviour
{
    public Image alphaBackground;

    [Header("Tab references")]
    public SettingsTabController generalTab;
    public SettingsTabController itemsTab;
    public GameObject itemSpawningSection;

    [Header("Button references")]
    public SimpleButton backButton;
    public SimpleButton defaultButton;

    [Header("Localized text")]
    public Text txtTitle;
    public Text txtGeneralTab;
    public Text txtItemsTab;

    private AudioManager audioManager;
    /// <summary>
    /// Null until the first OnEnable calls SelectTab; Update, OnClickRestore and OnUnselectedTab
    /// depend on it.
    /// </summary>
    private SettingsTabController currentTab;
    private InputManager inputManager;
    private TextManager textManager;

    private void Awake() {
        audioManager = GameManager.instance.audioManager;
        textManager = GameManager.instance.textManager;
        inputManager = GameManager.instance.inputManager;
    }

    private void OnEnable() {
        itemSpawningSection.SetActive(MatchSettings.instance.matchType != MatchType.CTH);

        RefreshText();
        SelectTab(generalTab);
    }

    private void Update() {
        // Two button ids checked for the main player; the first moves focus to the current tab's
        // next navigation button, the second to its previous one.
        int GB1 = 61;
        int GB2 = 62;

        // else-if means only the first id is handled when both are pressed in the same frame.
        if (inputManager.IsButtonDownForMainPlayer(GB1)) {
            if (currentTab.nextButton != null) {
                currentTab.nextButton.Select();
            }
        }
        else if (inputManager.IsButtonDownForMainPlayer(GB2)) {
            if (currentTab.prevButton != null) {
                currentTab.prevButton.Select();
            }
        }
    }

    public void ApplyActionsOnCancel() {
        audioManager.PlayUI(Assets.ui.submitCancel);

        // Only the visible tab is applied here, because the other tab was already applied when it
        // was left.
        currentTab.ApplyChanges();

        generalTab.BackActions();
        itemsTab.BackActions();
    }

    public void OnClickRestore() {
        currentTab.RestoreDefaults();
    }

    public void OnSelectedTabItems() {
        SelectTab(itemsTab);
    }

    public void OnSelectedTabGeneral() {
        SelectTab(generalTab);
    }

    public void OnUnselectedTab() {
        currentTab.HideUnderline();
    }

    internal void Hide() {
        audioManager.PlayUI(Assets.ui.transitionOut);
        gameObject.SetActive(false);
    }

    internal void RefreshText() {
        txtTitle.text = textManager.GetText("GMS_SET_TIT");
        txtGeneralTab.text = textManager.GetText("GMS_GEN_TIT");
        txtItemsTab.text = textManager.GetText("GMS_ITM_TIT");

        backButton.RefreshText();
        defaultButton.RefreshText();
    }

    /// <summary>
    /// The dimmed background is off unless the caller asks for it.
    /// </summary>
    internal void Show(bool enableBackground = false) {
        alphaBackground.enabled = enableBackground;
        gameObject.SetActive(true);
        audioManager.PlayUI(Assets.ui.transitionIn);
    }

    /// <summary>
    /// On the first call oldTab is null, so nothing is applied and no page sound plays. If newTab
    /// is already current, it is applied, hidden and shown again.
    /// </summary>
    private void SelectTab(SettingsTabController newTab) {
        SettingsTabController oldTab = currentTab;
        currentTab = newTab;

        if (oldTab != null) {
            audioManager.PlayUI(Assets.ui.changePage);

            oldTab.ApplyChanges();
            oldTab.Hide();
        }

        currentTab.Show();
        currentTab.ShowUnderline();
    }
}
