/*
 * Pages through the stats list, one page holding numElemsPerPage entries. SetTeamColor must come
 * before Start for the arrow sprites to follow the team. SetElementsPerPage must come before the
 * page count means anything: with zero per page there are no pages, and UpdateUI does nothing.
 * Update hides an arrow whenever the next or previous index would equal the current page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevNextSelectorStatsPage : PrevNextSelector {

    [Header("Team arrows")]
    public Sprite blueArrow;
    public Sprite greenArrow;
    public Sprite redArrow;
    public Sprite yellowArrow;

    private int numElemsPerPage;
    private TeamColor teamColor = TeamColor.None;

    /// <summary>
    /// SetArrowImages runs before base.Start, so teamColor must already be set by then. None
    /// matches no case and leaves the sprites as they are.
    /// </summary>
    protected override void Start() {
        SetArrowImages();
        base.Start();
    }

    protected void Update() {
        int currIdx = currentIdx;
        int nextIdx = GetNextIdx();
        int prevIdx = GetPrevIdx();

        prevButton.gameObject.SetActive(currIdx != prevIdx);
        nextButton.gameObject.SetActive(currIdx != nextIdx);
    }

    public int GetCurrent() {
        return currentIdx;
    }

    internal void SetElementsPerPage(int numElemsPerPage) {
        this.numElemsPerPage = numElemsPerPage;
    }

    internal void SetTeamColor(TeamColor teamColor) {
        this.teamColor = teamColor;
    }

    /// <summary>
    /// pageIdx is not clamped, so the caller keeps it within 0 to GetNumOfElements() - 1.
    /// </summary>
    internal void SetValue(int pageIdx) {
        currentIdx = pageIdx;
        UpdateUI();
    }

    protected override int GetNextIdx() {
        int nextDelayIdx = currentIdx;

        // Stays on the last page instead of wrapping. With 0 pages the test is currentIdx < -1, so
        // the index never moves.
        if (currentIdx < GetNumOfElements() - 1) {
            nextDelayIdx++;
        }

        return nextDelayIdx;
    }

    protected override int GetPrevIdx() {
        int prevDelayIdx = currentIdx;

        if (0 < currentIdx) {
            prevDelayIdx--;
        }

        return prevDelayIdx;
    }

    protected override int GetNumOfElements() {
        // Guards the division below; zero per page counts as no pages.
        if(numElemsPerPage == 0) {
            return 0;
        }

        float numElems = (float)(Database.instance.statsSetup.stats.Count);

        // Ceiling division: for example, 10 stats at 4 per page gives ceil(2.5) = 3 pages.
        return (int)Mathf.Ceil(numElems / (float)numElemsPerPage);
    }

    protected override void UpdateUI(bool selected = true) {
        if (GetNumOfElements() == 0) {
            return;
        }

        if (buttonText != null) {
            string text = GameManager.instance.textManager.GetText("RES_TRI_STS");
            // Appends a 1-based page counter: currentIdx 1 of 3 pages shows "(2/3)" after the
            // localized label.
            buttonText.text = text + " (" + (currentIdx + 1) + "/" + GetNumOfElements() + ")";
        }
    }

    private void SetArrowImages() {
        // Assigns the one team sprite to both arrows and to selectedArrow.
        switch (teamColor) {
            case TeamColor.Blue:
                Sprite blueArrow = this.blueArrow;
                selectedArrow = prevButton.sprite = nextButton.sprite = blueArrow;
                break;
            case TeamColor.Green:
                Sprite greenArrow = this.greenArrow;
                selectedArrow = prevButton.sprite = nextButton.sprite = greenArrow;
                break;
            case TeamColor.Red:
                Sprite redArrow = this.redArrow;
                selectedArrow = prevButton.sprite = nextButton.sprite = redArrow;
                break;
            case TeamColor.Yellow:
                Sprite yellowArrow = this.yellowArrow;
                selectedArrow = prevButton.sprite = nextButton.sprite = yellowArrow;
                break;
        }
    }
}
