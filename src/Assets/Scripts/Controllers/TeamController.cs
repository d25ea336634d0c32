/*
 * Per-team bookkeeping for character selection. TeamController holds a team's players, its spawn
 * points and the character catalogue from Database, and cycles players through characters no
 * teammate holds. TeamData is a serializable copy of the player and spawn lists without the
 * catalogue. Teams is a list of TeamData built from TeamSetups or from TeamControllers. AddPlayer
 * is the entry point for players and stamps each one with the owning teamSetup, so teamSetup must
 * be assigned before players are added. Spawn points are matched to players by list position, not
 * by player number.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A copy of TeamSetup with added data from setup for intermediate states between Focus and Game Table
/// </summary>
public class TeamController
{
    /// <summary>
    /// Players in join order; a player's position here is also the index of its spawn point in
    /// spawnPoints.
    /// </summary>
    public List<PlayerSetup> playersSetups;
    public TeamSetup teamSetup;

    /// <summary>
    /// Filled by AddSpawnPoint and emptied by ResetSpawnPoints; RemovePlayer does not touch it, so
    /// after a removal the later players pair with earlier spawn points.
    /// </summary>
    public List<SpawnPoint> spawnPoints;

    /// <summary>
    /// The catalogue read once in the constructor; every character index in this class refers to
    /// this list.
    /// </summary>
    List<CharacterSetup> availableCharacters;
    /// <summary>
    /// The character last handed out by AddNewPlayerSetupToTeam; the next human player's search
    /// starts after it.
    /// </summary>
    CharacterSetup character;

    public TeamController() 
    {
        // Database.instance must exist when a TeamController is constructed.
        CharactersSetup charactersSetup = Database.instance.characters;
        availableCharacters = charactersSetup.characters;

        playersSetups = new List<PlayerSetup>();
        spawnPoints = new List<SpawnPoint>();
    }

    public void AddPlayer(PlayerSetup playerSetup)
    {
        // Removing first means re-adding an existing player moves it to the end instead of listing
        // it twice.
        RemovePlayer(playerSetup);  // prevents duplicates
        playersSetups.Add(playerSetup);
        // Taken from this controller's teamSetup at the time of the call, so teamSetup must be set
        // beforehand.
        playerSetup.teamSetup = teamSetup;
    }

    public void AddSpawnPoint(SpawnPoint spawnPoint)
    {
        spawnPoints.Add(spawnPoint);
    }

    public bool HasCharacter(CharacterType characterType)
    {
        // True when any player in this team, including the one asking, uses a character of that
        // type.
        PlayerSetup find = playersSetups.Find(x => x.characterSetup.type == characterType);
        return find != null;
    }

    public bool HasCharacter(CharacterSetup characterSetup)
    {
        // Reference comparison on the setup object; the availability searches below use this
        // overload.
        PlayerSetup find = playersSetups.Find(x => x.characterSetup == characterSetup);
        return find != null;
    }

    internal PlayerSetup AddNewCPUSetupToTeam(PlayerNumber playerNumber, AIBehaviour aiBehaviour, AILevel aiLevel)
    {
        CharactersSetup charactersSetup = Database.instance.characters;
        // CPU players always get the Robot character and skip the availability search, so several
        // may share it.
        CharacterSetup characterSetup = charactersSetup.GetCharacterSetup(CharacterType.Robot);
        InputSetup input = new InputSetup();
        // CPU input gets playerId -1 rather than a device id.
        input.playerId = -1;
        // The display name is the enum name of playerNumber.
        PlayerSetup playerSetup = new PlayerSetup(PlayerType.CPU, playerNumber, playerNumber.ToString(), characterSetup, input, this.teamSetup, aiBehaviour, aiLevel);
        AddPlayer(playerSetup);
        return playerSetup;
    }

    internal PlayerSetup AddNewPlayerSetupToTeam(PlayerNumber playerNumber, int playerId)
    {
        // The first call, with character still null, takes catalogue entry 0 without checking it;
        // later calls take the next selectable entry no teammate holds, wrapping around.
        character = GetNextAvailableCharacter(character);

        InputSetup input = new InputSetup();
        // A joystick takes priority; otherwise InputUtils supplies the controller type for this
        // playerId.
        if (InputUtils.HasJoystick(playerId))
        {
            input.type = Rewired.ControllerType.Joystick;
        }
        else
        {
            input.type = InputUtils.GetControllerType(playerId);
        }
        input.playerId = playerId;
        PlayerSetup playerSetup = new PlayerSetup(PlayerType.Human, playerNumber, playerNumber.ToString(), character, input, this.teamSetup, AIBehaviour.None, AILevel.None);
        AddPlayer(playerSetup);
        return playerSetup;
    }

    internal int GetCharacterIdx(CharacterType characterType)
    {
        // Returns the first index of that type, or -1 when the catalogue has none.
        int idx = -1;
        for (int i = 0; i < availableCharacters.Count; i++)
        {
            if (availableCharacters[i].type == characterType)
            {
                idx = i;
                break;
            }
        }
        return idx;
    }

    internal CharacterSetup GetCharacterSetupByIdx(int idx)
    {
        CharacterSetup setup = null;
        // Out-of-range indices, including -1 from GetCharacterIdx, yield null instead of throwing.
        if (0 <= idx && idx < availableCharacters.Count)
        {
            setup = availableCharacters[idx];
        }
        return setup;
    }


    internal CharacterType GetCharacterTypeByIdx(int idx)
    {
        // None when idx is out of range.
        CharacterType character = CharacterType.None;
        CharacterSetup setup = GetCharacterSetupByIdx(idx);
        if (setup != null)
        {
            character = setup.type;
        }
        return character;
    }

    internal CharacterType GetPrevAvailableCharacter(CharacterType type)
    {
        int idx = GetPrevAvailableCharacterIdx(type);
        return availableCharacters[idx].type;
    }

    internal CharacterSetup GetPrevAvailableCharacter(CharacterSetup setup)
    {
        int idx = GetPrevAvailableCharacterIdx(setup.type);
        return availableCharacters[idx];
    }

    /// <summary>
    /// Walks the catalogue backwards from characterType with wraparound and returns the first entry
    /// that is selectable and not held by any player in this team; the current character counts as
    /// held while a player uses it. Example with 4 entries starting at 1: it checks 0, then 3, then
    /// 2. If nothing qualifies after Count checks, it returns the last index checked, which is the
    /// start index when characterType was found.
    /// </summary>
    internal int GetPrevAvailableCharacterIdx(CharacterType characterType)
    {
        int numOfIterations = 0;
        // -1 when the type is absent; the first step then wraps to the last entry.
        int idx = GetCharacterIdx(characterType);

        while (true)
        {
            if ((idx = idx - 1) < 0)
            {
                idx = availableCharacters.Count - 1;
            }
            CharacterSetup setup = availableCharacters[idx];
            if (!HasCharacter(setup) && setup.selectable)
            {
                return idx;
            }
            if ((numOfIterations = numOfIterations + 1) >= availableCharacters.Count)   // EDGE CASE: when more players than characters
            {
                return idx;
            }
        }
    }

    internal CharacterType GetNextAvailableCharacter(CharacterType type)
    {
        int idx = GetNextAvailableCharacterIdx(type);
        return availableCharacters[idx].type;
    }

    internal CharacterSetup GetNextAvailableCharacter(CharacterSetup setup)
    {
        // A null setup returns entry 0 directly, with no availability check.
        int idx = 0;
        if (setup != null)
        {
            idx = GetNextAvailableCharacterIdx(setup.type);
        }
        return availableCharacters[idx];
    }

    /// <summary>
    /// Same search as GetPrevAvailableCharacterIdx, moving forward. Example with 4 entries starting
    /// at 2, where entry 3 is not selectable and entry 0 is taken: it checks 3, then 0, and returns
    /// 1.
    /// </summary>
    internal int GetNextAvailableCharacterIdx(CharacterType characterType)
    {
        int numOfIterations = 0;
        // -1 when the type is absent, so the search begins at entry 0.
        int idx = GetCharacterIdx(characterType);

        while (true)
        {
            if ((idx = idx + 1) >= availableCharacters.Count)
            {
                idx = 0;
            }
            CharacterSetup setup = availableCharacters[idx];
            if (!HasCharacter(setup) && setup.selectable)
            {
                return idx;
            }
            if ((numOfIterations = numOfIterations + 1) >= availableCharacters.Count)   // EDGE CASE: when more players than characters
            {
                return idx;
            }
        }
    }

    /// <summary>
    /// Like GetNextAvailableCharacterIdx, but over a list the caller supplies; it ignores the
    /// selectable flag and returns the passed character itself when every entry is held.
    /// </summary>
    internal CharacterSetup GetNextCharacter(List<CharacterSetup> characters, CharacterSetup character)
    {
        int idx = 0;
        int numOfIterations = 0;
        // Find the index of the CharacterSetup 
        idx = characters.FindIndex(x => x == character);
        while (true)
        {
            // A character missing from the list gives FindIndex -1, so the search starts at index
            // 0.
            if ((idx = idx + 1) >= characters.Count)
            {
                idx = 0;
            }
            CharacterSetup c = characters[idx];
            if (!HasCharacter(c))
            {
                return c;
            }
            if ((numOfIterations = numOfIterations + 1) >= characters.Count)   // EDGE CASE: when more players than characters
            {
                return character;
            }
        }
    }

    internal int GetNumOfCharacters()
    {
        return availableCharacters.Count;
    }

    /// <summary>
    /// Backward version of GetNextCharacter; a character missing from the list starts the search at
    /// the last index.
    /// </summary>
    internal CharacterSetup GetPrevCharacter(List<CharacterSetup> characters, CharacterSetup character)
    {
        int idx = 0;
        int numOfIterations = 0;
        // Find the index of the CharacterSetup 
        idx = characters.FindIndex(x => x == character);
        while (true)
        {
            if ((idx = idx - 1) < 0)
            {
                idx = characters.Count - 1;
            }
            CharacterSetup c = characters[idx];
            if (!HasCharacter(c))
            {
                return c;
            }
            if ((numOfIterations = numOfIterations + 1) >= characters.Count)   // EDGE CASE: when more players than characters
            {
                return character;
            }
        }
    }

    /// <summary>
    /// Pairs by position: the player at index i in playersSetups gets spawnPoints[i], so
    /// spawnPoints needs an entry at that index. Returns null when no player has that number.
    /// </summary>
    internal SpawnPoint GetSpawnPoint(PlayerNumber playerNumber)
    {
        for (int i = 0; i < playersSetups.Count; i++)
        {
            PlayerSetup playerSetup = playersSetups[i];
            if (playerSetup.playerNumber == playerNumber)
            {
                return spawnPoints[i];
            }
        }
        return null;
    }

    internal int GetNumOfPlayers()
    {
        return playersSetups.Count;
    }

    /// <summary>
    /// True when the forward search lands on an entry whose type is not None.
    /// </summary>
    internal bool HasNextAvailableCharacter(CharacterType characterType)
    {
        return GetNextAvailableCharacter(characterType) != CharacterType.None;
    }

    internal bool HasPrevAvailableCharacter(CharacterType characterType)
    {
        return GetPrevAvailableCharacter(characterType) != CharacterType.None;
    }

    /// <summary>
    /// First player with that number, or null.
    /// </summary>
    internal PlayerSetup GetPlayerSetup(PlayerNumber playerNumber)
    {
        PlayerSetup setup = null;
        for (int i = 0; i < playersSetups.Count; i++)
        {
            PlayerSetup playerSetup = playersSetups[i];
            if (playerSetup.playerNumber == playerNumber)
            {
                setup = playerSetup;
                break;
            }
        }
        return setup;
    }

    internal bool HasPlayers()
    {
        return playersSetups.Count > 0;
    }


    internal bool HasFreeSlots()
    {
        // A team holds at most three players through this check. With 3 players HasFreeSlots is
        // false and IsOverloaded is still false; a fourth player added directly makes IsOverloaded
        // true.
        return this.playersSetups.Count < 3;
    }

    internal bool IsOverloaded()
    {
        return 3 < this.playersSetups.Count;
    }

    /// <summary>
    /// Leaves spawnPoints and the removed player's teamSetup as they are.
    /// </summary>
    internal void RemovePlayer(PlayerSetup playerSetup)
    {
        playersSetups.Remove(playerSetup);
    }

    internal void RemovePlayers()
    {
        playersSetups.Clear();
    }

    internal void ResetSpawnPoints()
    {
        // spawnPoints is public and can be reassigned, hence the null check even though the
        // constructor creates the list.
        if (this.spawnPoints != null)
        {
            this.spawnPoints.Clear();
        }
    }

    /// <summary>
    /// playerNumber must belong to this team, because the result of GetPlayerSetup is dereferenced.
    /// An unknown characterType gives index -1 and sets the player's characterSetup to null.
    /// </summary>
    internal void SetNewPlayerCharacterType(PlayerNumber playerNumber, CharacterType characterType)
    {
        PlayerSetup player = GetPlayerSetup(playerNumber);
        int idx = GetCharacterIdx(characterType);
        player.characterSetup = GetCharacterSetupByIdx(idx);
    }
}


/// <summary>
/// Serializable counterpart of TeamController that holds only players, team setup and spawn points;
/// it has no catalogue, so character cycling uses a list the caller supplies.
/// </summary>
[System.Serializable]
public class TeamData
{
    public List<PlayerSetup> playersSetups;
    public TeamSetup teamSetup;

    public List<SpawnPoint> spawnPoints;

    public TeamData()
    {
        playersSetups = new List<PlayerSetup>();
        spawnPoints = new List<SpawnPoint>();
    }

    /// <summary>
    /// Also reassigns player.teamSetup, so a player copied from a TeamController is tagged with
    /// this TeamData's teamSetup.
    /// </summary>
    public void AddPlayer(PlayerSetup player)
    {
        RemovePlayer(player);  // prevents duplicates
        playersSetups.Add(player);
        player.teamSetup = teamSetup;
    }

    public void AddSpawnPoint(SpawnPoint spawnPoint)
    {
        spawnPoints.Add(spawnPoint);
    }

    public bool HasCharacter(CharacterSetup characterSetup)
    {
        PlayerSetup find = playersSetups.Find(x => x.characterSetup == characterSetup);
        return find != null;
    }

    /// <summary>
    /// Same wraparound search as TeamController.GetNextCharacter, checking only the players in this
    /// TeamData.
    /// </summary>
    internal CharacterSetup GetNextCharacter(List<CharacterSetup> characters, CharacterSetup character)
    {
        int idx = 0;
        int numOfIterations = 0;
        // Find the index of the CharacterSetup 
        idx = characters.FindIndex(x => x == character);
        while (true)
        {
            if ((idx = idx + 1) >= characters.Count)
            {
                idx = 0;
            }
            CharacterSetup c = characters[idx];
            if (!HasCharacter(c))
            {
                return c;
            }
            if ((numOfIterations = numOfIterations + 1) >= characters.Count)   // EDGE CASE: when more players than characters
            {
                return character;
            }
        }
    }

    internal CharacterSetup GetPrevCharacter(List<CharacterSetup> characters, CharacterSetup character)
    {
        int idx = 0;
        int numOfIterations = 0;
        // Find the index of the CharacterSetup 
        idx = characters.FindIndex(x => x == character);
        while (true)
        {
            if ((idx = idx - 1) < 0)
            {
                idx = characters.Count - 1;
            }
            CharacterSetup c = characters[idx];
            if (!HasCharacter(c))
            {
                return c;
            }
            if ((numOfIterations = numOfIterations + 1) >= characters.Count)   // EDGE CASE: when more players than characters
            {
                return character;
            }
        }
    }

    /// <summary>
    /// Same position-based pairing as TeamController.GetSpawnPoint.
    /// </summary>
    internal SpawnPoint GetSpawnPoint(PlayerNumber playerNumber)
    {
        for (int i = 0; i < playersSetups.Count; i++)
        {
            PlayerSetup playerSetup = playersSetups[i];
            if (playerSetup.playerNumber == playerNumber)
            {
                return spawnPoints[i];
            }
        }
        return null;
    }

    internal bool HasPlayers()
    {
        return playersSetups.Count > 0;
    }

    internal void RemovePlayer(PlayerSetup playerSetup)
    {
        playersSetups.Remove(playerSetup);
    }

    internal void RemovePlayers()
    {
        playersSetups.Clear();
    }

    internal void ResetSpawnPoints()
    {
        if (this.spawnPoints != null)
        {
            this.spawnPoints.Clear();
        }
    }
}

/// <summary>
/// Ordered list of TeamData, with helpers to build it from setups or from controllers and to look
/// up teams, spawn points and players across all of them.
/// </summary>
[System.Serializable]
public class Teams {
    public List<TeamData> teams;

    public Teams()
    {
        teams = new List<TeamData>();
    }

    public TeamData this[int index]
    {
        get { return teams[index]; }
        set { teams[index] = value; }
    }


    public TeamData AddTeam(TeamSetup teamSetup)
    {
        TeamData teamData = new TeamData();
        teamData.teamSetup = teamSetup;

        teams.Add(teamData);
        return teamData;
    }

    public TeamData AddTeam(TeamController teamController)
    {
        // Copies the controller's players one by one through AddPlayer; spawn points are not
        // copied, so the new TeamData starts with an empty spawn list.
        TeamData teamData = AddTeam(teamController.teamSetup);

        List<PlayerSetup> playersSetups = teamController.playersSetups;
        for (int i = 0; i < playersSetups.Count; i++)
        {
            teamData.AddPlayer(playersSetups[i]);
        }

        return teamData;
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

    public int GetNumTeams()
    {
        return teams.Count;
    }

    /// <summary>
    /// Returns the spawn point from the first team that has a player with that number, or null.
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
    /// First team whose teamSetup color matches, or null; every TeamData must have teamSetup set.
    /// </summary>
    public TeamData GetTeam(TeamColor teamColor)
    {
        TeamData teamColorFound = null;
        TeamData achieved = null;

        for (int i = 0; i < teams.Count; i++)
        {
            teamColorFound = teams[i];
            if (teamColorFound.teamSetup.teamColor == teamColor)
            {
                achieved = teamColorFound;
                break;
            }
        }

        return achieved;
    }

    public TeamData GetTeamByIdx(int idx)
    {
        return teams[idx];
    }

    internal int GetNumOfTeamsWithPlayers()
    {
        int numOfTeams = 0;
        for (int i = 0; i < teams.Count; i++)
        {
            if (teams[i].HasPlayers())
            {
                numOfTeams++;
            }
        }
        return numOfTeams;
    }

    /// <summary>
    /// Returns a new list; the TeamData objects in it are the same instances as in teams.
    /// </summary>
    internal List<TeamData> GetTeamsWithPlayers()
    {
        List<TeamData> result = new List<TeamData>();
        for (int i = 0; i < teams.Count; i++)
        {
            if(teams[i].HasPlayers())
            {
                result.Add(teams[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// False both when no team has that color and when that team is empty.
    /// </summary>
    internal bool HasPlayers(TeamColor teamColor)
    {
        TeamData team = GetTeam(teamColor);
        return team != null && team.HasPlayers();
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
}
