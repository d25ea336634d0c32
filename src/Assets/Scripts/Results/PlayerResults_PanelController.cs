/*
 * Drives one player's panel on the results screen through three cards in order: results, then
 * stats, then ready, with back returning from stats to results. SetData activates the panel, binds
 * the player, sets the header and sets each card's CPU mode before showing the results card. When
 * the panel's player is the main player, each confirm or back also asks the canvas to move the CPU
 * panels that are not ready to the same card. Panels stay inactive from Awake until SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerResults_PanelController : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until SetData copies the player's input id; the canvas compares it with the main
    /// player's id.
    /// </summary>
    internal int playerId = -1;
    int mainPlayerId = -1;

    public Results_CanvasController canvasController;
    public Image characterBackground;
    public Image characterImage;
    public IconTextTuple playerNameTuple;
    public IconTextTuple playerNumberTuple;

    public MatchResultsCardController matchResultsCard;
    public MatchStatsCardController matchStatsCard;
    public MatchReadyCardController matchReadyCard;

    AudioManager audioManager;
    PlayerController playerController;
    ProfileManager profileManager;
    TextManager textManager;

    void Awake()
    {
        gameObject.SetActive(false);

        audioManager = GameManager.instance.audioManager;
        profileManager = GameManager.instance.profileManager;
        textManager = GameManager.instance.textManager;
        
    }

    public void OnBackFromMatchStats()
    {
        SwitchToMatchResultsFromStats();
        audioManager.PlayUI(Assets.ui.submitCancel);

        if (IsMainPlayer())
        {
            canvasController.SwitchCPUToMatchResultsFromStats();
        }
    }

    public void OnConfirmMatchResults()
    {
        SwitchToMatchStats();
        audioManager.PlayUI(Assets.ui.submitConfirm);

        if (IsMainPlayer())
        {
            canvasController.SwitchCPUToMatchStats();
        }
    }

    public void OnConfirmMatchStats()
    {
        SwitchToMatchReady();
        audioManager.PlayUI(Assets.ui.submitConfirm);

        if (IsMainPlayer())
        {
            canvasController.SwitchCPUToMatchReady();
        }
    }

    internal int GetStatsPageIdx()
    {
        return matchStatsCard.GetCurrentPageIdx();
    }

    internal bool IsInspectingStats()
    {
        return matchStatsCard.gameObject.activeInHierarchy;
    }

    internal bool IsInUse()
    {
        return gameObject.activeInHierarchy;
    }

    internal bool IsCPU() 
    {
        // IsInUse is checked first because playerController is only assigned in SetData; on an
        // unused panel the check short-circuits and returns false.
        return IsInUse() && playerController.playerType == PlayerType.CPU;
    }

    internal bool IsReady()
    {
        return matchReadyCard.gameObject.activeInHierarchy;
    }

    internal void SetData(PlayerController playerController, bool isOnWinningTeam)
    {
        // Activation comes first: IsCPU, used just below, reads activeInHierarchy and would return
        // false on a panel still deactivated by Awake.
        gameObject.SetActive(true);
        this.playerController = playerController;
        playerId = playerController.inputSetup.playerId;
        SetCardHeader(playerController, isOnWinningTeam);

        // CPU mode is set before Show because the results card reads it there to decide whether to
        // turn on its accept button.
        matchResultsCard.EnableCPUMode(IsCPU());
        matchStatsCard.EnableCPUMode(IsCPU());

        matchResultsCard.Show(playerController);
    }

    internal void SetMainPlayerId(int mainPlayerId)
    {
        this.mainPlayerId = mainPlayerId;
    }

    internal void SwitchToMatchReady()
    {
        // Only the stats card's buttons are hidden, so the stats stay visible while the ready card
        // is shown.
        matchStatsCard.Hide(total: false);
        matchReadyCard.Show(playerController);
    }

    internal void SwitchToMatchResultsFromStats()
    {
        matchStatsCard.Hide(total: true);
        matchResultsCard.Show(playerController);
    }

    internal void SwitchToMatchStats()
    {
        matchResultsCard.Hide();
        matchStatsCard.Show(playerController);
    }

    internal void SwitchToMatchStatsPage(int pageIdx)
    {
        matchStatsCard.ShowPage(pageIdx);
    }

    private bool IsMainPlayer()
    {
        return playerId == mainPlayerId;
    }

    private void SetCardHeader(PlayerController player, bool isOnWinningTeam)
    {
        PlayerNumber playerNumber = player.playerNumber;

        //Player Character Image
        if (isOnWinningTeam)
        {
            characterImage.sprite = player.character.icons.resultsFaceHappy;
        }
        else
        {
            characterImage.sprite = player.character.icons.resultsFaceSad;
        }

        // Stays null when no profile exists for the player's name, and is passed as is to the name
        // lookup.
        ProfileData profile = null;
        ProfileData pData = profileManager.GetProfile(player.playerName);
        if (pData != null) { profile = pData; }

        playerNumberTuple.SetText(textManager.GetPlayerNumber(playerNumber));
        string playerName = textManager.GetPlayerName(
            playerNumber, player.playerType, player.character.name, profile);

        playerNameTuple.SetText(playerName);

        TeamSetup teamSetup = Database.instance.GetTeamSetup(player.teamColor);
        Color32 playerColor = teamSetup.uiColors.normal;
        playerNameTuple.SetIconColor(playerColor);
        playerNumberTuple.SetIconColor(playerColor);
        characterBackground.sprite = teamSetup.resultsBackground;
    }
}
