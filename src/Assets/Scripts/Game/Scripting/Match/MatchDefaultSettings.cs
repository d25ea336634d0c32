/*
 * Supplies default match settings from the MatchSettingsProfile set on this component, resolving
 * heads, levels, teams, characters and inputs through Database. GetPlayerTeamSetups is the main
 * path. It turns the profile's formation into team sizes, then builds one PlayerSetup per player.
 * Along the way it applies the profile's overrides for player type, AI behaviour and AI level. The
 * remaining methods return single profile values for the match, KOH, item spawner and trial
 * settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchDefaultSettings : MonoBehaviour {
	public MatchSettingsProfile settingsProfile;

	public HeadSetup GetHeadSetup() {
		HeadsSetup headsSetup = Database.instance.heads;
		return headsSetup.GetHeadSetup(settingsProfile.headType);
	}

	public LevelSetup GetLevelSetup() {
		LevelsSetup levelsSetup		= Database.instance.levels;
		string levelName			= LevelManager.GetCurrentLevelName();

		return levelsSetup.GetLevelSetup(GetLevelType(levelName));
	}

	/// <summary>
	/// Maps the loaded scene name to a level type by exact, case-sensitive comparison; an unknown
	/// name logs an error and falls back to JapaneseGarden.
	/// </summary>
	SelectableLevelType GetLevelType(string levelName) {
		if(levelName == "EgyptianPyramid")
			return SelectableLevelType.EgyptianPyramid;

		if(levelName == "AztecPyramid")
			return SelectableLevelType.AztecPyramid;

		if(levelName == "JapaneseGarden")
			return SelectableLevelType.JapaneseGarden;
		
		if(levelName == "ForestRuins")
			return SelectableLevelType.ForestRuins;

		if(levelName == "VikingVillage") {
			return SelectableLevelType.VikingVillage;
		}

		if(levelName == "SwitchPlinth") {
			return SelectableLevelType.SwitchPlinth;
		}

		if(levelName == "Vulcano") {
			return SelectableLevelType.Vulcano;
		}
		if(levelName == "SkyCity") {
			return SelectableLevelType.SkyCity;
		}
		if(levelName == "TowerOfTrials") {
			return SelectableLevelType.TowerOfTrials;
		}

		if(levelName == "TowerOfTrials2") {
			return SelectableLevelType.TowerOfTrials2;
		}

		if(levelName == "TreasureRoom") {
			return SelectableLevelType.TreasureRoom;
		}

		if(levelName == "TropicalIsland") {
			return SelectableLevelType.TropicalIsland;
		}
		

		Debug.LogError("Invalid level name provided: " + levelName);
		return SelectableLevelType.JapaneseGarden;
	}

	/// <summary>
	/// Reads team sizes from the formation's enum name: the first character is dropped and the rest
	/// is split on '_', so a name of one letter followed by 2_1 gives [2, 1]. A part that is not a
	/// number makes int.Parse throw.
	/// </summary>
	internal List<int> GetTeamCounts(Formation formation) {
		string teamStr			= formation.ToString().Substring(1);
		string[] teamNumStrs	= teamStr.Split('_');
		List<int> teamNumbers	= new List<int>();

		for(int i = 0; i < teamNumStrs.Length; i++) {
			teamNumbers.Add(int.Parse(teamNumStrs[i]));
		}

		return teamNumbers;
	}

	/// <summary>
	/// AllHuman and AllCPU apply to every player; otherwise the per-player list decides.
	/// </summary>
	internal PlayerType GetPlayerType(int playerIdx) {
		if (settingsProfile.overridePlayerType == OverridePlayerType.AllHuman) {
			return PlayerType.Human;
		} else if (settingsProfile.overridePlayerType == OverridePlayerType.AllCPU) {
			return PlayerType.CPU;
		} else {
			return settingsProfile.playerTypes[playerIdx];
		}
	}

	/// <summary>
	/// None means no override, so each player's own entry is used.
	/// </summary>
	internal AIBehaviour GetAIBehaviour(int playerIdx) {
		if (settingsProfile.overrideAIBehaviour == AIBehaviour.None) {
			return settingsProfile.aiBhvrs[playerIdx];
		} else {
			return settingsProfile.overrideAIBehaviour;
		}
	}

	/// <summary>
	/// Returns the override as is, which is None when no override is set.
	/// </summary>
	internal AILevel GetAILevel() {
		return settingsProfile.overrideAILevel;
	}

	internal AILevel GetAILevel(int playerIdx) {
		if (settingsProfile.overrideAILevel == AILevel.None) {
			return settingsProfile.aiLvls[playerIdx];
		} else {
			return settingsProfile.overrideAILevel;
		}
	}

	/// <summary>
	/// Players are numbered in one run across teams: with counts [2, 1], indices 0 and 1 join the
	/// first team color and index 2 the second, as PlayerNumber 1, 2 and 3. The teams list needs an
	/// entry per team, and the per-player lists (types, AI settings, characters, input ids) need
	/// one per player. Both outputs are replaced with new objects.
	/// </summary>
	internal void GetPlayerTeamSetups(ref List<PlayerSetup> outPlayers, ref Teams outTeams) {
		TeamsSetup teamsSetup				= Database.instance.teams;
		InputsSetup inputsSetup				= Database.instance.inputs;
		CharactersSetup charactersSetup		= Database.instance.characters;

		outPlayers = new List<PlayerSetup>();
		outTeams = new Teams();

		int playerIdx = 0;
		List<TeamColor> teamColors	= settingsProfile.teams;
		List<int> inputConfigIdxs	= settingsProfile.playerIds;
		List<CharacterType> chars	= settingsProfile.characters;

		List<int> teamCounts = GetTeamCounts(settingsProfile.formation);
		for (int i = 0; i < teamCounts.Count; i++) {
			TeamSetup teamSetup = teamsSetup.GetTeamSetup(teamColors[i]);
			TeamData teamData = outTeams.AddTeam(teamSetup);
			int teamCount = teamCounts[i];

			for (int j = 0; j < teamCount; j++) {
				PlayerType playerType	= GetPlayerType(playerIdx);
				AIBehaviour aiBhvr		= GetAIBehaviour(playerIdx);
				AILevel aiLvl			= GetAILevel(playerIdx);

				CharacterSetup charSetup= charactersSetup.GetCharacterSetup(chars[playerIdx]);

				int inputConfig			= inputConfigIdxs[playerIdx];
				InputSetup inputSetup	= inputsSetup.GetInputSetup(inputConfig);

				// Player numbers start at 1, and the player name is the enum value's name.
				PlayerNumber playerNumber = (PlayerNumber) (playerIdx + 1);
				string playerName		= playerNumber.ToString();
				PlayerSetup playerSetup = new PlayerSetup(playerType, playerNumber, playerName, charSetup, inputSetup, teamSetup, aiBhvr, aiLvl);
				outPlayers.Add(playerSetup);
				teamData.AddPlayer(playerSetup);

				playerIdx++;
			}			
		}
	}

	/// <summary>
	/// Builds one TeamInputSetup per player in the same order, replacing the output list.
	/// </summary>
	internal void GetTeamInputSetups(List<PlayerSetup> setups, ref List<TeamInputSetup> teamInputSetups) {
		PlayerSetup playerSetup	= null;
		teamInputSetups			= new List<TeamInputSetup>();

		for (int i = 0; i < setups.Count; i++) {
			playerSetup					= setups[i];
			TeamInputSetup teamInputSetup	= new TeamInputSetup();
			teamInputSetup.Initialize(playerSetup.inputSetup, playerSetup.playerNumber, playerSetup.teamSetup.teamColor);

			teamInputSetups.Add(teamInputSetup);
		}
	}

	#region Match default settings provider
	internal MatchType GetMatchType() {
		return settingsProfile.matchType;
	}

	internal int GetRounds() {
		return settingsProfile.modeSettings.rounds;
	}

	internal bool GetTeamKillsOn() {
		return settingsProfile.modeSettings.teamKillsOn;
	}

	#region KOH settings
	internal float GetHoldTime() {
		return settingsProfile.kohModeSettings.holdTime;
	}

	internal KOHTimerType GetKOHTimerType() {
		return settingsProfile.kohModeSettings.kohTimerType;
	}

	internal KOHDecayTime GetKOHDecayTime() {
		return settingsProfile.kohModeSettings.kohDecayTime;
	}
	#endregion

	#region Items Spawner
	internal ItemType GetInitialItem() {
		return settingsProfile.modeSettings.initialItem;
	}

	internal SpawnFrequency GetFrequency() {
		return settingsProfile.itemSpawnerConfig.frequency;
	}

	/// <summary>
	/// Fills the caller's config through its Initialize from the profile's spawner config.
	/// </summary>
	internal void GetItemSpawnerConfig(ref ItemSpawnerConfig config) {
		config.Initialize(settingsProfile.itemSpawnerConfig);
	}

	internal ItemAmount GetNumOfInitialItems() {
		return settingsProfile.modeSettings.numOfInitialItems;
	}
	#endregion

	/// <summary>
	/// Returns the profile's trial type.
	/// </summary>
	internal TrialType GetTrialProfile() {
		return settingsProfile.trialType;
	}

	internal int GetPoints() {
		return settingsProfile.modeSettings.points;
	}

	internal RoundTimeType GetRoundTime() {
		return settingsProfile.roundTime;
	}
	#endregion
}
