/*
 * Game-side list of TeamController objects, one per TeamSetup, in the order AddTeam was called.
 * Teams are looked up by color, and the previous and next helpers step through that order without
 * wraparound, returning None or -1 at either end. Players are added to a team by color and can be
 * removed from every team at once, while GetTeamWithLessPlayers picks a team for balancing.
 * GetTeamsData converts the whole set into a serializable Teams object.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamsController
{
    public List<TeamController> teams;
    public TeamController this[int index]
    {
        get { return teams[index]; }
        set { teams[index] = value; }
    }

    public TeamsController()
    {
        teams = new List<TeamController>();
    }

    /// <summary>
    /// The team color must exist, because GetTeam's result is used directly.
    /// </summary>
    public void AddPlayer(TeamColor teamColor, PlayerSetup playerSetup)
    {
        TeamController team = this.GetTeam(teamColor);
        team.AddPlayer(playerSetup);
    }

    public TeamController AddTeam(TeamSetup teamSetup)
    {
        TeamController teamController = new TeamController();
        // teamSetup is set before the controller is handed out, so its AddPlayer can stamp players
        // with it.
        teamController.teamSetup = teamSetup;
        teams.Add(teamController);
        return teamController;
    }

    public void AddTeams(List<TeamSetup> teamSetups)
    {
        for (int i = 0; i < teamSetups.Count; i++)
        {
            AddTeam(teamSetups[i]);
        }
    }

    public void Clear()
    {
        teams.Clear();
    }

    /// <summary>
    /// The first team holding that player number decides; see TeamController.GetSpawnPoint for the
    /// position-based pairing.
    /// </summary>
    public SpawnPoint GetSpawnPoint(PlayerNumber playerNumber)
    {
        SpawnPoint spawnPoint = null;
        SpawnPoint lastAvailableSpawnPoint = null;

        for (int i = 0; i < teams.Count; i++)
        {
            spawnPoint = teams[i].GetSpawnPoint(playerNumber);
            if (spawnPoint != null)
            {
                lastAvailableSpawnPoint = spawnPoint;
                break;
            }
        }
        return lastAvailableSpawnPoint;
    }

    /// <summary>
    /// No wraparound: the first team, or an unknown color (index -1), gives None.
    /// </summary>
    public TeamColor GetPrevAvailableTeam(TeamColor teamColor)
    {
        TeamColor availableTeam = TeamColor.None;

        int currIdx = GetTeamIdx(teamColor);
        if (0 <= (currIdx -1))
        {
            availableTeam = teams[currIdx - 1].teamSetup.teamColor;
        }

        return availableTeam; 
    }

    public int GetPrevAvailableTeamIdx(TeamColor teamColor)
    {
        int availableTeamIdx = -1;

        int currIdx = GetTeamIdx(teamColor);
        if (0 <= (currIdx - 1))
        {
            availableTeamIdx = currIdx - 1;
        }

        return availableTeamIdx;
    }

    /// <summary>
    /// No wraparound: the last team gives None, while an unknown color has index -1 and therefore
    /// yields the first team's color.
    /// </summary>
    public TeamColor GetNextAvailableTeam(TeamColor teamColor)
    {
        TeamColor availableTeam = TeamColor.None;

        int currIdx = GetTeamIdx(teamColor);
        if ((currIdx + 1) < teams.Count)
        {
            availableTeam = teams[currIdx + 1].teamSetup.teamColor;
        }

        return availableTeam;
    }

    public int GetNextAvailableTeamIdx(TeamColor teamColor)
    {
        int availableTeam = -1;

        int currIdx = GetTeamIdx(teamColor);
        if ((currIdx + 1) < teams.Count)
        {
            availableTeam = currIdx + 1;
        }

        return availableTeam;
    }

    /// <summary>
    /// Scans the whole list without stopping, so with duplicate colors it returns the last match,
    /// whereas GetTeamIdx returns the first.
    /// </summary>
    public TeamController GetTeam(TeamColor teamColor)
    {
        TeamController teamColorFound = null;
        TeamController achieved = null;

        for (int i = 0; i < teams.Count; i++)
        {
            teamColorFound = teams[i];
            if (teamColorFound.teamSetup.teamColor == teamColor)
            {
                achieved = teamColorFound;
            }
        }

        return achieved;
    }

    public bool HasNextAvailableTeam(TeamColor teamColor)
    {
        return GetNextAvailableTeam(teamColor) != TeamColor.None;
    }

    public bool HasPrevAvailableTeam(TeamColor teamColor)
    {
        return GetPrevAvailableTeam(teamColor) != TeamColor.None;
    }

    internal int GetNumOfTeams()
    {
        return this.teams.Count;
    }

    internal TeamController GetTeamByIdx(int idx)
    {
        return this.teams[idx];
    }

    /// <summary>
    /// None for any index outside the list.
    /// </summary>
    internal TeamColor GetTeamColorByIdx(int idx)
    {
        TeamColor teamColor = TeamColor.None;

        if (0 <= idx && idx < this.teams.Count) 
        {
            teamColor = teams[idx].teamSetup.teamColor;
        }

        return teamColor;
    }

    internal int GetTeamIdx(TeamColor teamColor)
    {
        int idx = -1;

        for (int i = 0; i < teams.Count; i++)
        {
            if (teams[i].teamSetup.teamColor == teamColor)
            {
                idx = i;
                break;
            }
        }
        return idx;
    }

    /// <summary>
    /// The strict comparison keeps the earliest team on ties: with counts 2, 1, 1 it returns the
    /// second team. An empty list returns null.
    /// </summary>
    internal TeamController GetTeamWithLessPlayers()
    {
        int maxPlayers = int.MaxValue;
        TeamController setupWithLessPlayers = null;
        for (int i = 0; i < teams.Count; i++)
        {
            int numOfPlayers = teams[i].GetNumOfPlayers();
            if (numOfPlayers < maxPlayers) 
            {
                setupWithLessPlayers = teams[i];
                maxPlayers = numOfPlayers;
            }
        }
        return setupWithLessPlayers;
    }

    internal bool IsTeamAvailable(TeamColor teamColor)
    {
        bool isAvailable = false;
        for (int i = 0; i < teams.Count; i++)
        {
            if (teams[i].teamSetup.teamColor == teamColor) 
            {
                isAvailable = true;
                break;
            }
        }
        return isAvailable;
    }

    /// <summary>
    /// False for an unknown color as well as for a team already holding three players.
    /// </summary>
    internal bool HasFreeSlots(TeamColor teamColor)
    {
        bool hasFreeSlots = false;
        TeamController teamController = GetTeam(teamColor);

        if (teamController != null && teamController.HasFreeSlots())
        {
            hasFreeSlots = true;
        }

        return hasFreeSlots;
    }

    /// <summary>
    /// Removes the player from every team, so the caller need not know which team it is on.
    /// </summary>
    internal void RemovePlayer(PlayerSetup playerSetup)
    {
        for (int i = 0; i < teams.Count; i++)
        {
            teams[i].RemovePlayer(playerSetup);
        }
    }

    internal int GetNumOfTeamsWithPlayers()
    {
        int result = 0;
        for (int i = 0; i < teams.Count; i++)
        {
            if (teams[i].HasPlayers())
            {
                result++;
            }
        }
        return result;
    }

    internal void RemoveAllPlayers()
    {
        for (int i = 0; i < teams.Count; i++)
        {
            teams[i].RemovePlayers();
        }
    }

    internal void ResetSpawnPoints()
    {
        for (int i = 0; i < teams.Count; i++)
        {
            teams[i].ResetSpawnPoints();
        }
    }

    /// <summary>
    /// The local teams shadows the field: this.teams is the source, and the local is the new Teams
    /// being filled.
    /// </summary>
    internal Teams GetTeamsData()
    {
        Teams teams = new Teams();

        for (int i = 0; i < this.teams.Count; i++)
        {
            TeamController teamController = this.teams[i];
            teams.AddTeam(teamController);
        }

        return teams;
    }
}
