using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MatchCommonSettings
{
    public bool teamKillsOn;
    public int points = 3;
    public int rounds = 1;
    public ItemType initialItem = ItemType.None;
    public ItemAmount numOfInitialItems = ItemAmount.Three;
}
[Serializable]
public class MatchSettingsCTH : MatchCommonSettings
{
}
[Serializable]
public class MatchSettingsKOH : MatchCommonSettings
{
    public KOHTimerType kohTimerType;
    public KOHDecayTime kohDecayTime = KOHDecayTime.Normal;
    public float holdTime = 10;
}
[Serializable]
public class MatchSettingsLMS : MatchCommonSettings
{
}
[Serializable]
public class MatchSettingsHHS : MatchCommonSettings
{
}
[Serializable]
public class MatchSettingsProfile : ScriptableObject
{
    public OverridePlayerType overridePlayerType;
    public AIBehaviour overrideAIBehaviour;
    public AILevel overrideAILevel = AILevel.None;
    public List<TeamColor> teams;
    public List<CharacterType> characters;
    public List<PlayerType> playerTypes;
    public Formation formation = Formation.F2_2;
    public MatchType matchType = MatchType.CTH;
    public RoundTimeType roundTime = RoundTimeType.FiveMinutes;
    public List<AIBehaviour> aiBhvrs;
    public List<AILevel> aiLvls;
    public List<int> playerIds;
    public TrialType trialType;
    public HeadType headType;
    public ItemSpawnerConfig itemSpawnerConfig;

    public MatchCommonSettings modeSettings;
    public MatchSettingsCTH cthModeSettings;
    public MatchSettingsKOH kohModeSettings;
    public MatchSettingsLMS lmsModeSettings;
    public MatchSettingsHHS hhsModeSettings;

    public void SetCTH()
    {
        overrideAIBehaviour = AIBehaviour.Basic_CTH;
        formation = Formation.F2_2;
        matchType = MatchType.CTH;
        modeSettings = cthModeSettings;
    }

    public void SetKOH()
    {
        overrideAIBehaviour = AIBehaviour.Basic_KOH;
        formation = Formation.F2_2;
        matchType = MatchType.KOH;
        modeSettings = kohModeSettings;
    }

    public void SetLMS()
    {
        overrideAIBehaviour = AIBehaviour.Basic_FFA;
        formation = Formation.F1_1;
        matchType = MatchType.LMS;
        modeSettings = lmsModeSettings;
    }

    public void SetHHS()
    {
        overrideAIBehaviour = AIBehaviour.Basic_FFA;
        formation = Formation.F1_1;
        matchType = MatchType.HHS;
        modeSettings = hhsModeSettings;
    }

    public void SetTrials()
    {
        overrideAIBehaviour = AIBehaviour.Idle;
        formation = Formation.F1_1;
        matchType = MatchType.TRI;
    }
}
