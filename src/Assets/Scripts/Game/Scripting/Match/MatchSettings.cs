using UnityEngine;
using System.Collections.Generic;

// The settings the next match is started with. Lives along the game services and keeps its data between scenes.
public class MatchSettings : MonoBehaviour
{
	public MatchDefaultSettings defaultSettings;

	internal MatchType matchType;
	internal TrialType trialType;

	// Mode
	internal int rounds;
	internal int winScore;
	internal RoundTimeType roundTime;
	internal bool teamKillsOn;
	internal float holdTime;
	internal KOHTimerType kohTimerType;
	internal KOHDecayTime kohDecayTime;

	// Items
	internal ItemType initialItem;
	internal ItemAmount numOfInitialItems;
	internal ItemSpawnerConfig itemSpawnerConfig = new ItemSpawnerConfig();

	// Level
	internal HeadSetup headSetup;
	internal LevelSetup levelSetup;

	// Players
	internal Teams teams = new Teams();
	internal List<PlayerSetup> playerSetups = new List<PlayerSetup>();
	internal List<TeamInputSetup> teamInputSetups = new List<TeamInputSetup>();

	internal int numOfPlayers
	{
		get { return playerSetups.Count; }
	}


	private static MatchSettings _instance;
	public static MatchSettings instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MatchSettings>();
				if (_instance == null)
				{
					Debug.LogError("Accessing MatchSettings before it has been initialized");
				}
			}
			return _instance;
		}
	}


	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			return;
		}

		_instance = this;

		if (defaultSettings == null)
		{
			defaultSettings = GetComponent<MatchDefaultSettings>();
		}

		ResetSettings();
	}


	// Back to the default settings, with no players
	internal void ResetSettings()
	{
		matchType = defaultSettings.GetMatchType();
		trialType = defaultSettings.GetTrialProfile();

		rounds = defaultSettings.GetRounds();
		winScore = defaultSettings.GetPoints();
		roundTime = defaultSettings.GetRoundTime();
		teamKillsOn = defaultSettings.GetTeamKillsOn();
		holdTime = defaultSettings.GetHoldTime();
		kohTimerType = defaultSettings.GetKOHTimerType();
		kohDecayTime = defaultSettings.GetKOHDecayTime();

		initialItem = defaultSettings.GetInitialItem();
		numOfInitialItems = defaultSettings.GetNumOfInitialItems();
		itemSpawnerConfig = new ItemSpawnerConfig();
		defaultSettings.GetItemSpawnerConfig(ref itemSpawnerConfig);

		teams = new Teams();
		playerSetups = new List<PlayerSetup>();
		teamInputSetups = new List<TeamInputSetup>();
	}


	internal bool IsPlayerConfigAvailable()
	{
		return playerSetups != null && playerSetups.Count > 0;
	}


	internal int GetRoundTimeInSeconds()
	{
		switch (roundTime)
		{
		case RoundTimeType.OneMinute:
			return 60;
		case RoundTimeType.ThreeMinutes:
			return 180;
		case RoundTimeType.FiveMinutes:
			return 300;
		case RoundTimeType.TenMinutes:
			return 600;
		default:
			return 0;
		}
	}


	#region Match type
	internal void SetMatchType_CTH()
	{
		matchType = MatchType.CTH;
		ApplyModeDefaults(defaultSettings.settingsProfile.cthModeSettings);
	}

	internal void SetMatchType_KOH()
	{
		MatchSettingsKOH kohDefaults = defaultSettings.settingsProfile.kohModeSettings;

		matchType = MatchType.KOH;
		ApplyModeDefaults(kohDefaults);
		holdTime = kohDefaults.holdTime;
		kohTimerType = kohDefaults.kohTimerType;
		kohDecayTime = kohDefaults.kohDecayTime;
	}

	internal void SetMatchType_LMS()
	{
		matchType = MatchType.LMS;
		ApplyModeDefaults(defaultSettings.settingsProfile.lmsModeSettings);
	}

	internal void SetMatchType_HHS()
	{
		matchType = MatchType.HHS;
		ApplyModeDefaults(defaultSettings.settingsProfile.hhsModeSettings);
	}

	internal void SetMatchType_TRI()
	{
		matchType = MatchType.TRI;
	}
	#endregion


	#region Mode settings
	internal void SetMatchSettings_CTH(int rounds, int points, RoundTimeType roundTime, bool teamKillsOn)
	{
		matchType = MatchType.CTH;
		SetCommonSettings(rounds, points, roundTime, teamKillsOn);
	}

	internal void SetMatchSettings_KOH(int rounds, int points, RoundTimeType roundTime, bool teamKillsOn,
		float holdTime, KOHTimerType kohTimerType, KOHDecayTime kohDecayTime)
	{
		matchType = MatchType.KOH;
		SetCommonSettings(rounds, points, roundTime, teamKillsOn);
		this.holdTime = holdTime;
		this.kohTimerType = kohTimerType;
		this.kohDecayTime = kohDecayTime;
	}

	internal void SetMatchSettings_LMS(int rounds, RoundTimeType roundTime, bool teamKillsOn)
	{
		matchType = MatchType.LMS;
		SetCommonSettings(rounds, winScore, roundTime, teamKillsOn);
	}

	internal void SetMatchSettings_HHS(int points, RoundTimeType roundTime, bool teamKillsOn)
	{
		matchType = MatchType.HHS;
		SetCommonSettings(rounds, points, roundTime, teamKillsOn);
	}

	internal void SetMatchSettings_TRI(TrialType trialType, int rounds, int points, bool teamKillsOn)
	{
		matchType = MatchType.TRI;
		this.trialType = trialType;
		SetCommonSettings(rounds, points, RoundTimeType.Infinite, teamKillsOn);
	}
	#endregion


	internal void SetItemSettings(ItemType initialItem, ItemAmount numOfInitialItems)
	{
		this.initialItem = initialItem;
		this.numOfInitialItems = numOfInitialItems;
	}

	internal void SetItemSettings(ItemType initialItem, ItemAmount numOfInitialItems, ItemSpawnerConfig config)
	{
		SetItemSettings(initialItem, numOfInitialItems);
		itemSpawnerConfig.Initialize(config);
	}

	internal void SetLevelSettings(HeadSetup headSetup, LevelSetup levelSetup)
	{
		this.headSetup = headSetup;
		this.levelSetup = levelSetup;
	}

	// The CPU level chosen in the settings applies to the CPU players already set up
	internal void SetAISettings(AILevel aiLevel)
	{
		for (int i = 0; i < playerSetups.Count; i++)
		{
			if (playerSetups[i].playerType == PlayerType.CPU)
			{
				playerSetups[i].aiLevel = aiLevel;
			}
		}
	}

	internal void SetPlayers(Teams teams)
	{
		List<PlayerSetup> setups = new List<PlayerSetup>();
		for (int i = 0; i < teams.teams.Count; i++)
		{
			setups.AddRange(teams.teams[i].playersSetups);
		}

		SetPlayers(setups, teams);
	}

	internal void SetPlayers(List<PlayerSetup> playerSetups, Teams teams)
	{
		this.playerSetups = playerSetups;
		this.teams = teams;

		defaultSettings.GetTeamInputSetups(playerSetups, ref teamInputSetups);
	}

	internal void SetTeamInputSettings(List<TeamInputSetup> teamInputSetups)
	{
		this.teamInputSetups = teamInputSetups;
	}


	void ApplyModeDefaults(MatchCommonSettings modeDefaults)
	{
		SetCommonSettings(modeDefaults.rounds, modeDefaults.points, defaultSettings.GetRoundTime(), modeDefaults.teamKillsOn);
		initialItem = modeDefaults.initialItem;
		numOfInitialItems = modeDefaults.numOfInitialItems;
	}

	void SetCommonSettings(int rounds, int points, RoundTimeType roundTime, bool teamKillsOn)
	{
		this.rounds = rounds;
		this.winScore = points;
		this.roundTime = roundTime;
		this.teamKillsOn = teamKillsOn;
	}
}
