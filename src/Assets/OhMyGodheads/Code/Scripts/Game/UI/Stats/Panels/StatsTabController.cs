/*
 * Base for one tab of the stats screen. On each enable it reloads the saved profiles and the
 * current session's stats, recounts the pages and shows the first page. ShowPage and the paging
 * and clearing hooks are left for subclasses to override. Show and Hide swap the tab and note
 * sprites and toggle the tab's object. The stats mode decides whether pages are counted over
 * profiles or over session stats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsTabController : MonoBehaviour {
    /// <summary>
    /// Rows on one page; the page count is the entry count divided by this number, rounded up.
    /// </summary>
    public static int ROWS_PER_PAGE = 8;

    public StatTabType tabType;
    public AdvancedSlider firstSelected;
    public Image tabPlaceholder;
    public Sprite tabSelected;
    public Sprite tabUnselected;
    public Image tabNote;
    public Sprite tabNoteSelected;
    public Sprite tabNoteUnselected;
    public GameObject underline;
    public GameObject noProfilesAvailable;
    public GameObject noStatsAvailable;

    [Header("Navigation")]
    public AdvancedButton prevButton;
    public AdvancedButton nextButton;

    protected AudioManager audioManager;
    protected GameSettings settings;
    protected StatsManager statsManager;
    protected TextManager textManager;

    protected int currentPageIdx;
    protected int availablePages;
    protected StatGroupType statsType;

    protected List<ProfileData> profiles = new List<ProfileData>();
    protected List<Stats> sessionStats = new List<Stats>();

    #region Initialization

    protected virtual void Awake() {
        audioManager = GameManager.instance.audioManager;
        settings = GameManager.instance.gameSettings;
        statsManager = GameManager.instance.statsManager;
        textManager = GameManager.instance.textManager;
    }

    protected virtual void OnEnable() {
        ProfileManager profilesManager = GameManager.instance.profileManager;
        // The lists are refilled here, so a tab that was hidden picks up fresh data and a fresh
        // page count when Show activates it again.
        profilesManager.GetProfiles(ref profiles, false);
        statsManager.GetSessionStats(ref sessionStats);
        RefreshNumPages();
        currentPageIdx = 0;
        ShowPage(currentPageIdx);

        // Only the head tab reports the view to the social bridge.
        if (tabType == StatTabType.Head) {
            GameManager.instance.socialClient.socialBridge.LastStatPageViewed();
        }
    }

    #endregion

    #region Public

    internal virtual void ApplyChanges() {
        // Child classes should override this method
    }

    internal virtual void BackActions() {
        // Child classes should override this method
    }

    internal virtual void Clear() {
        // Child classes should override this method
    }

    internal virtual bool HasNextPage() {
        return false;
    }

    internal virtual bool HasPrevPage() {
        return false;
    }

    internal virtual void RestoreDefaults() {
        // Child classes should override this method
    }

    internal void Hide() {
        HideUnderline();
        tabPlaceholder.sprite = tabUnselected;
        tabNote.sprite = tabNoteUnselected;
        gameObject.SetActive(false);
    }

    internal void HideUnderline() {
        underline.SetActive(false);
    }

    internal void Show() {
        tabPlaceholder.sprite = tabSelected;
        tabNote.sprite = tabNoteSelected;
        gameObject.SetActive(true);
        GainFocus();
    }

    internal void ShowUnderline() {
        underline.SetActive(true);
    }

    /// <summary>
    /// Only stores the mode and recounts the pages; nothing is redrawn, which SetStatsType does for
    /// the visible tab.
    /// </summary>
    internal void SetStatsMode(StatGroupType statsType) {
        this.statsType = statsType;
        RefreshNumPages();
    }

    /// <summary>
    /// Also hides both empty-list messages before redrawing page 0, so ShowPage can switch the
    /// right one back on.
    /// </summary>
    internal void SetStatsType(StatGroupType statsType) {
        SetStatsMode(statsType);
        noProfilesAvailable.SetActive(false);
        noStatsAvailable.SetActive(false);

        currentPageIdx = 0;
        ShowPage(currentPageIdx);
    }

    #endregion

    #region Protected

    /// <summary>
    /// firstSelected is optional; a tab without one leaves the current selection alone.
    /// </summary>
    protected void GainFocus() {
        if (firstSelected != null) {
            firstSelected.SilentSelect();
        }
    }

    #endregion

    #region Private

    protected virtual void ShowPage(int idx) {
        // Child classes should override this method
    }

    private void RefreshNumPages() {
        int numEntries = profiles.Count;
        if (statsType == StatGroupType.Session) {
            numEntries = sessionStats.Count;
        }
        // The float casts keep the division from truncating: 17 entries give 17/8 = 2.125, which
        // rounds up to 3 pages, and an empty list gives 0 pages.
        availablePages = (int)Math.Ceiling((float)numEntries / (float)ROWS_PER_PAGE);
    }

    #endregion
}
