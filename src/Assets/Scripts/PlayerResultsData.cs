/*
 * Serializable holder pairing a result entry with its PlayerController, set at construction.
 */
using System;

[Serializable]
public class PlayerResultsData
{
    public PlayerController playerController { get; set; }
    public PlayerResultsData(PlayerController playerController)
    {
        this.playerController = playerController;
    }
}
