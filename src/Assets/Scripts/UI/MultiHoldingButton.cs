using UnityEngine;
using Rewired;

/// <summary>
/// Fills only while every human player holds the action, and fires once when full.
/// </summary>
public class MultiHoldingButton : HoldingButton
{
    PlayerManager playerManager;

    protected override void Start()
    {
        // Does not call the base Start; Reset covers what it did.
        Reset();
        playerManager = SceneController.instance.matchController.playerManager;
    }

    /// <summary>
    /// Check if the fill has been completed and call the callback method.
    /// </summary>
    protected override void Update()
    {
        // The action has already been requested.
        if (actionRequested) return;

        if (AreAllPlayersHoldingButton(action))
        {
            IncFillAmount();
        }
        else // Reset if the button isn't pressed anymore.
        {
            Reset();
        }

        InvokeCallbackIfApplies();
    }

    private bool AreAllPlayersHoldingButton(string action)
    {
        bool atLeastOnePlayerHolding = false;
        PlayerController player;
        int numPlayers = playerManager.players.Count;

        for (int i = 0; i < numPlayers; i++)
        {
            player = playerManager.players[i];

            // Skip non-human players
            if (player.playerType != PlayerType.Human) continue;

            if (!InputUtils.IsButtonHeldForPlayer(action, player.inputSetup.playerId)) return false;
            atLeastOnePlayerHolding = true;
        }

        // False when there are no human players, so the fill never starts then.
        return atLeastOnePlayerHolding;
    }
}
