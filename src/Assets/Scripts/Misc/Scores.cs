/*
 * Keeps match tallies in static fields shared by all code: team wins for red and blue, and kill
 * counts for four players. Nothing here resets them.
 */
using UnityEngine;

public class Scores : MonoBehaviour {
    public static int teamRedWins = 0;
    public static int teamBlueWins = 0;
    public static int P1kills = 0;
    public static int P2kills = 0;
    public static int P3kills = 0;
    public static int P4kills = 0;


    /// <summary>
    /// P1 and P2 count for red and P3 and P4 count for blue; any other value changes nothing.
    /// </summary>
    public static void AddWin(PlayerNumber playerNumber) {
        if(playerNumber == PlayerNumber.P1) {
            ++teamRedWins;
        } else if(playerNumber == PlayerNumber.P2) {
            ++teamRedWins;
        } else if(playerNumber == PlayerNumber.P3) {
            ++teamBlueWins;
        } else if(playerNumber == PlayerNumber.P4) {
            ++teamBlueWins;
        }
    }

    public void AddTeamWin(TeamColor teamColor) {
        if(teamColor == TeamColor.Red) {
            ++teamRedWins;
        } else {
            ++teamBlueWins;
        }
    }

    public static void AddKill(PlayerNumber playerNumber) {
        if(playerNumber == PlayerNumber.P1) {
            ++P1kills;
        } else if(playerNumber == PlayerNumber.P2) {
            ++P2kills;
        } else if(playerNumber == PlayerNumber.P3) {
            ++P3kills;
        }

        if(playerNumber == PlayerNumber.P4) {
            ++P4kills;
        }
    }
}
