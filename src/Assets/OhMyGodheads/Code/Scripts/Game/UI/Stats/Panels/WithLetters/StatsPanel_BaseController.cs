/*
 * Pages a stats table by creating one row object per entry under the shared content row images.
 * ShowPage destroys the rows it created earlier and builds up to ROWS_PER_PAGE new ones from the
 * prefab for the requested page. It then colours the unused row images as empty and toggles the
 * matching empty-list message. Initialize must hand over the content rows before any page is
 * shown, and the next and previous calls move only within the counted pages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsPanel_BaseController : StatsTabController {
    public GameObject rowPrefab;
    public Color rowEven;
    public Color rowEmpty;

    private List<GameObject> statsContents = new List<GameObject>();
    private Image[] contentRows;

    #region Initialization

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();
    }

    #endregion

    #region StatsTabController

    internal override void Clear() {
        base.Clear();
        RemoveStats();
    }

    internal override bool HasNextPage() {
        // With no entries availablePages is 0, so there is no next page even on page 0.
        return currentPageIdx + 1 < availablePages;
    }

    internal override bool HasPrevPage() {
        return 0 < currentPageIdx;
    }

    #endregion

    #region StatsPanel_Base

    internal void Initialize(Image[] contentRows) {
        this.contentRows = contentRows;
    }

    internal void ShowNextPage() {
        if (!HasNextPage()) {
            return;
        }

        audioManager.PlayUI(Assets.ui.changePage);
        currentPageIdx++;
        ShowPage(currentPageIdx);
    }

    internal void ShowPreviousPage() {
        if (!HasPrevPage()) {
            return;
        }

        audioManager.PlayUI(Assets.ui.changePage);
        currentPageIdx--;
        ShowPage(currentPageIdx);
    }

    protected override void ShowPage(int pageIdx) {
        // Page 1 covers entries 8 to 15. With 10 profiles it builds rows 0 and 1 from entries 8
        // and 9 and colours content rows 2 to 7 as empty.
        int startRow = pageIdx * ROWS_PER_PAGE;
        int endRow = startRow + ROWS_PER_PAGE;
        RemoveStats();

        int numEntries = 0;
        if (this.statsType == StatGroupType.General) {
            for (int i = 0; i < contentRows.Length; i++) {
                int profileIdx = startRow + i;
                if (profileIdx < profiles.Count && profileIdx < endRow) {
                    Stats_BaseRow statsRow = BuildStatsRow(i);
                    statsRow.SetStats(profiles[profileIdx].stats);
                    numEntries++;
                }
            }
            noProfilesAvailable.SetActive(numEntries == 0);
        } else if (this.statsType == StatGroupType.Session) {
            for (int i = 0; i < contentRows.Length; i++) {
                int profileIdx = startRow + i;
                if (profileIdx < sessionStats.Count && profileIdx < endRow) {
                    Stats_BaseRow statsRow = BuildStatsRow(i);
                    statsRow.SetStats(sessionStats[profileIdx]);
                    numEntries++;
                }
            }
            noStatsAvailable.SetActive(numEntries == 0);
        }

        for (int i = numEntries; i < contentRows.Length; i++) {
            contentRows[i].color = rowEmpty;
        }
    }

    private Stats_BaseRow BuildStatsRow(int rowIdx) {
        // Created at the prefab's position and rotation, then parented with worldPositionStays
        // false so it takes its local layout inside the content row; every row is tracked so
        // RemoveStats can destroy it.
        GameObject statsContainer = Instantiate(rowPrefab, rowPrefab.transform.position, rowPrefab.transform.rotation) as GameObject;
        statsContents.Add(statsContainer);

        statsContainer.transform.SetParent(contentRows[rowIdx].gameObject.transform, false);
        Stats_BaseRow scoreRow = statsContainer.GetComponent<Stats_BaseRow>();
        // Even content rows get rowEven and odd rows get rowEmpty, which gives alternating
        // stripes.
        scoreRow.background.color = (rowIdx % 2 == 0) ? rowEven : rowEmpty;
        return scoreRow;
    }

    private void RemoveStats() {
        for (int i = 0; i < statsContents.Count; i++) {
            Destroy(statsContents[i]);
        }
        statsContents.Clear();
    }

    #endregion
}
