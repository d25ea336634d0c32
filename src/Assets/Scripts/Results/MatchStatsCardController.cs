/*
 * Shows a player's match stats as a paged list of labelled rows, seven per page, taking the row
 * order from the database's stat setups. Show binds the player, configures the page selector and
 * draws the current page. Left and right navigation step the selector and redraw, but only between
 * Show and Hide, which toggle the locked flag. ShowPage lets another card's page index be copied
 * in, and each row's value is built by RetrieveStatValue from the player's match stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchStatsCardController : UINavigator<MatchStatsCardController.CursorPosition>
{
    /// <summary>
    /// Both names carry the value 0, so they compare equal and name the single position this
    /// navigator uses.
    /// </summary>
    public enum CursorPosition
    {
        Default = 0,
        StatsPage = 0
    }

    public PlayerResults_PanelController panelController;
    public PrevNextSelectorStatsPage pageSelector;
    public KeyValueTuple[] statTuples;
    public SimpleButton acceptButton;
    public SimpleButton backButton;

    [Header("Colors")]
    public Color32 rowEven;
    public Color32 rowOdd;
    public Color32 rowEmpty;

    /// <summary>
    /// Rows drawn per page; ShowCurrentPage indexes statTuples up to this count minus one, so the
    /// array needs at least seven entries.
    /// </summary>
    const int STATS_PER_PAGE = 7;

    bool isCPU;
    /// <summary>
    /// Starts true so navigation before the first Show does nothing; Show clears it and Hide sets
    /// it again.
    /// </summary>
    bool locked = true;
    PlayerController playerController;
    ProfileManager profileManager;
    StatsManager statsManager;
    TextManager textManager;

    protected override void Awake()
    {
        ResetData();
        InitializeNavigator(CursorPosition.StatsPage);

        statsManager = GameManager.instance.statsManager;
        textManager = GameManager.instance.textManager;
    }

    internal void EnableCPUMode(bool isCPU)
    {
        this.isCPU = isCPU;
        acceptButton.gameObject.SetActive(!isCPU);
        backButton.gameObject.SetActive(!isCPU);
    }

    internal int GetCurrentPageIdx()
    {
        return pageSelector.GetCurrent();
    }

    /// <summary>
    /// With total false the card stays visible but its buttons are hidden and paging is locked,
    /// leaving the stats on screen; with total true the whole card is deactivated.
    /// </summary>
    internal void Hide(bool total = true)
    {
        locked = true;
        if (total)
        {
            gameObject.SetActive(false);
        }
        else
        {
            acceptButton.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);
        }
    }

    internal void Show(PlayerController playerController)
    {
        locked = false;
        this.playerController = playerController;
        pageSelector.SetTeamColor(playerController.teamColor);
        gameObject.SetActive(true);
        // ShowCurrentPage reads the selector's current index, so the selector is given its page
        // size and selection before the first page is drawn.
        pageSelector.SetElementsPerPage(STATS_PER_PAGE);
        pageSelector.SilentSelect();
        ShowCurrentPage();

        // CPU cards keep their buttons hidden and get no input binding; for other players,
        // navigation, accept and back all use the player's input id.
        if (!isCPU)
        {
            int playerId = playerController.inputSetup.playerId;
            SetPlayerInput(playerId);
            acceptButton.gameObject.SetActive(true);
            acceptButton.SetPlayerId(playerId);
            backButton.gameObject.SetActive(true);
            backButton.SetPlayerId(playerId);
        }
    }

    internal void ShowPage(int pageIdx)
    {
        // Returns early when already on that page; the canvas calls this every frame to keep CPU
        // cards in step, so without the check each frame would rebuild every row.
        if (pageSelector.GetCurrent() == pageIdx) return;
        pageSelector.SetValue(pageIdx);
        ShowCurrentPage();
    }

    protected override bool IsAtPosition(CursorPosition moveToPosition)
    {
        return currPosition == moveToPosition;
    }

    protected override void PositionRight()
    {
        if (locked) return;
        pageSelector.OnClickNext();
        ShowCurrentPage();
    }

    protected override void PositionLeft()
    {
        if (locked) return;
        pageSelector.OnClickPrev();
        ShowCurrentPage();
    }

    protected override void UpdateUI()
    {
    }

    private void ShowCurrentPage()
    {
        int pageIdx = pageSelector.GetCurrent();
        // First stat index of the page: page 2 starts at 2 * 7 = 14 and covers stats 14 to 20;
        // with 17 stats, rows 0 to 2 show stats 14 to 16 and rows 3 to 6 are cleared.
        int idx = pageIdx * STATS_PER_PAGE;

        List<StatSetup> stats = Database.instance.statsSetup.stats;
        int statsLength = Database.instance.statsSetup.stats.Count;

        for (int i = 0; i < STATS_PER_PAGE; i++)
        {
            if (idx + i < statsLength)
            {
                StatSetup statSetup = stats[idx + i];
                statTuples[i].SetKey(textManager.GetText(statSetup.titleTxtId));
                statTuples[i].SetValue(RetrieveStatValue(statSetup.type));
                // Colour alternates by row position on the page, not by stat index: rows 0, 2, 4
                // and 6 use rowEven.
                statTuples[i].SetBackgroundColor( i % 2 != 0 ? rowOdd : rowEven);
            }
            else
            {
                ResetTupleData(i);
            }
        }

    }

    /// <summary>
    /// Clears every tuple in the array, not just the first seven, so rows the pages never reach
    /// stay blank.
    /// </summary>
    private void ResetData()
    {
        for (int i = 0; i < statTuples.Length; i++)
        {
            ResetTupleData(i);
        }
    }

    private void ResetTupleData(int idx)
    {
        statTuples[idx].SetKey(string.Empty);
        statTuples[idx].SetValue(string.Empty);
        statTuples[idx].SetBackgroundColor(rowEmpty);
    }

    private string RetrieveStatValue(StatType statType)
    {
        // Any stat type without a case below is shown as "0".
        string value = "0";
        string playerName = playerController.playerName; 
        // Looks up the match stats again for every row; accuracy and death-rate values get a "%"
        // suffix, so a dashAccuracy of 42 reads "42%", while counts are plain numbers.
        Stats stats = statsManager.GetMatchStats(playerName);

        switch (statType)
        {
            case StatType.DashAccuracy: value = stats.combat.dashAccuracy.ToString() + "%"; break;
            case StatType.JumpAttackAccuracy: value = stats.combat.jumpAttackAccuracy.ToString() + "%"; break;
            case StatType.OverallAccuracy: value = stats.combat.overallAccuracy.ToString() + "%"; break;
            case StatType.PieAccuracy: value = stats.combat.pieAccuracy.ToString() + "%"; break;
            case StatType.SlashAccuracy: value = stats.combat.slashAccuracy.ToString() + "%"; break;

            case StatType.AirInterceptions: value = stats.head.airInterceptions.ToString(); break;
            case StatType.AlleyOop: value = stats.general.alliups.ToString(); break;
            case StatType.PassAccuracy: value = stats.head.passAccuracy.ToString() + "%"; break;
            case StatType.AirReceptions: value = stats.head.airReceptions.ToString(); break;
            case StatType.Assists: value = stats.general.assists.ToString(); break;
            case StatType.AutoPass: value = stats.head.autopass.ToString(); break;
            case StatType.DoubleKills: value = stats.combat.doubleKills.ToString(); break;

            case StatType.DashDeaths: value = stats.death.deathRateDash.ToString() + "%"; break;
            case StatType.JumpAttackDeaths: value = stats.death.deathRateJumpAttack.ToString() + "%"; break;
            case StatType.OtherDeaths: value = stats.death.deathRateOther.ToString() + "%"; break;
            case StatType.PieDeaths: value = stats.death.deathRateExplosion.ToString() + "%"; break;
            case StatType.SlashDeaths: value = stats.death.deathRateSlash.ToString() + "%"; break;

            case StatType.DashAttacks: value = stats.combat.dashAttacks.ToString(); break;
            case StatType.TeamKills: value = stats.combat.teamKills.ToString(); break;
            case StatType.GroundInterceptions: value = stats.head.groundInterceptions.ToString(); break;
            case StatType.GroundReceptions: value = stats.head.groundReceptions.ToString(); break;
            case StatType.HeadsGrabbed: value = stats.head.grabbed.ToString(); break;
            case StatType.HeadsStolen: value = stats.head.stolen.ToString(); break;
            case StatType.HeadsThrown: value = stats.head.thrown.ToString(); break;
            case StatType.JumpAttacks: value = stats.combat.jumpAttacks.ToString(); break;
            case StatType.Kills: value = stats.combat.kills.ToString(); break;
            case StatType.Masacres: value = stats.combat.masacres.ToString(); break;
            case StatType.LineSaves: value = stats.general.lineSaves.ToString(); break;
            case StatType.PiesDeflected: value = stats.combat.deflects.ToString(); break;
            case StatType.PiesThrown: value = stats.combat.pies.ToString(); break;
            case StatType.StumblesCaused: value = stats.combat.stumblesCaused.ToString(); break;
            case StatType.SwordClashes: value = stats.combat.swordClashes.ToString(); break;
            case StatType.SlashAttacks: value = stats.combat.slashAttacks.ToString(); break;
            case StatType.StumblesReceived: value = stats.combat.stumblesReceived.ToString(); break;
            case StatType.Suicides: value = stats.combat.suicides.ToString(); break;
            case StatType.TripleKills: value = stats.combat.tripleKills.ToString(); break;
        }

        return value;
    }
}
