/*
 * Groups the players of one color into a team and keeps a separate list of the players that team
 * treats as enemies. Both lists change only through the add, remove and clear methods, so the
 * enemy list holds whatever callers last put there. Every query scans its list in order and stops
 * at the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTeam
{
    /// <summary>
    /// The order of this list decides the slot index that GetPlayerSlot returns.
    /// </summary>
    public List<PlayerController> players;
    public List<PlayerController> enemies;
    public TeamColor color = TeamColor.None;

    public GameTeam(TeamColor color)
    {
        this.color = color;

        this.players = new List<PlayerController>();
        this.enemies = new List<PlayerController>();
    }

    public void AddEnemy(PlayerController player)
    {
        // There is no duplicate check, so adding the same player twice lists them twice.
        this.enemies.Add(player);
    }
    
    public void AddEnemies(GameTeam enemyTeam)
    {
        // Copies the other team's players as they are at the time of the call, so players added to
        // that team later are not included until ClearEnemies is called and this runs again.
        this.enemies.AddRange(enemyTeam.players);
    }

    public void AddPlayer(PlayerController player)
    {
        this.players.Add(player);
    }

    public void ClearEnemies()
    {
        this.enemies.Clear();
    }

    public bool HasHumanPlayers()
    {
        bool found = false;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].playerType == PlayerType.Human)
            {
                found = true;
                break;
            }
        }

        return found;
    }

    public bool HasHumanEnemies()
    {
        bool found = false;
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].playerType == PlayerType.Human)
            {
                found = true;
                break;
            }
        }

        return found;
    }

    public bool HasPlayer(string playerName)
    {
        bool hasPlayer = false;
        for (int i = 0; i < this.players.Count; i++)
        {
            if (this.players[i].playerName == playerName)
            {
                hasPlayer = true;
                break;
            }
        }

        return hasPlayer;
    }

    public bool HasPlayers()
    {
        return 0 < this.players.Count;
    }

    public void RemoveEnemy(PlayerController player)
    {
        // List.Remove drops only the first matching entry and does nothing if the player is
        // absent.
        this.enemies.Remove(player);
    }

    public void RemovePlayer(PlayerController player)
    {
        this.players.Remove(player);
    }

    /// <summary>
    /// Returns the zero-based position of the first player with this number, or -1 if there is
    /// none; if the second player in the list has the number, the result is 1.
    /// </summary>
    internal int GetPlayerSlot(PlayerNumber playerNumber)
    {
        for (int i = 0; i < this.players.Count; i++)
        {
            if (this.players[i].playerNumber == playerNumber)
                return i;
        }
        return -1;
    }
}
