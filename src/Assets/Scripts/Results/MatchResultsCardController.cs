/*
 * Fills one player's end-of-match results card with deaths, kills, points or suicides, and earned
 * titles. Awake writes fixed text into the count tuples and caches managers from GameManager.
 * EnableCPUMode has to run before Show, since Show reads the CPU flag to decide whether to turn on
 * the accept button and bind it to the player's input id. Stats are fetched from StatsManager by
 * player name.
 */
using UnityEngine;

public class MatchResultsCardController : MonoBehaviour
{
    [Header("General match stats placeholders")]
    public IconTextTuple deathsTuple;
    public IconTextTuple killsTuple;
    public IconTextTuple pointsTuple;
    public IconTextTuple suicidesTuple;

    [Header("Title stats placeholders")]
    public IconTextTuple[] titles;
    public SimpleButton acceptButton;

    bool isCPU;
    ProfileManager profileManager;
    StatsManager statsManager;
    TextManager textManager;

    void Awake()
    {
        ResetData();

        statsManager = GameManager.instance.statsManager;
        textManager = GameManager.instance.textManager;
    }

    internal void EnableCPUMode(bool isCPU)
    {
        this.isCPU = isCPU;
        acceptButton.gameObject.SetActive(!isCPU);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show(PlayerController playerController)
    {
        gameObject.SetActive(true);

        if (isCPU == false)
        {
            acceptButton.gameObject.SetActive(true);
            acceptButton.SetPlayerId(playerController.inputSetup.playerId);
        }

        Stats stats = statsManager.GetMatchStats(playerController.playerName);

        deathsTuple.SetText(stats.combat.deaths.ToString());
        killsTuple.SetText(stats.combat.kills.ToString());

        MatchType matchType = MatchSettings.instance.matchType;

        // LMS and HHS show suicides instead of points; every other match type shows points with
        // the match's head results icon and disables suicides.
        if (matchType == MatchType.LMS || matchType == MatchType.HHS)
        {
            pointsTuple.Disable();
            suicidesTuple.SetText(stats.combat.suicides.ToString());
        }
        else
        {
            pointsTuple.SetText(stats.general.points.ToString());
            pointsTuple.SetIcon(MatchSettings.instance.headSetup.headResultsSprite);
            suicidesTuple.Disable();
        }

        TitleSetup titleSetup = null;
        TitlesSetup titlesSetup = Database.instance.titlesSetup;

        // Each slot i shows the player's i-th title or is hidden: with three slots and one title,
        // slot 0 is filled and slots 1 and 2 are turned off, and titles beyond the slot count are
        // not shown.
        for (int i = 0; i < titles.Length; i++)
        {
            if (i < stats.titles.Count)
            {
                titles[i].gameObject.SetActive(true);
                titleSetup = titlesSetup.GetTitleSetup(stats.titles[i]);
                titles[i].SetIcon(titleSetup.icon);
                titles[i].SetText(textManager.GetText(titleSetup.titleTxtId));
            }
            else
            {
                titles[i].gameObject.SetActive(false);
            }
        }
    }

    private void ResetData()
    {
        deathsTuple.SetText("99");
        killsTuple.SetText("99");
        pointsTuple.SetText("99");
        suicidesTuple.SetText("99");
    }
}
