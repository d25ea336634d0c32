using System;
using UnityEngine;

[Serializable]
public class TrialProfile : ScriptableObject
{
    public string name;

    public SortMethod sortMethod;
    public LeaderboardEntryType leaderboardEntryType;

    public TrialModeType trialType;
    public TimeLimit scoreType;
    public int goldThreshold;
    public int silverThreshold;
    public int bronzeThreshold;
    public TrialDifficulty difficulty = TrialDifficulty.OneStar;

    public GameObject timerPrefab;
    public TimerMode timerMode;
    public int maxTime;

    public CPUSpawnType cpuSpawnType;
    public AIBehaviour behaviour;
    public GameObject route;

    public TrialType trial;
    public int numOfRounds = 1;
    public int numOfPoints = 3;
    public bool refillItems;
    public bool teamKills;
    public bool needsHead;
    public HeadType head;
    public bool needsBases;
    public bool needsFixedCamera;
    public bool requiresProps;
    public GameObject props;
    public int repetitions = 1;
    public int numOfEnemies = 1;
    public int cpusPerTeam = 1;
    public AILevel level = AILevel.Normal;
    public ItemAmount numOfPies = ItemAmount.Three;
}
