using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TeamSpawnConfig
{
    public string name;
    public List<GameObject> teamSpawnPrefabs;

    internal GameObject GetSpawnPrefab(int playerNumber)
    {
        return teamSpawnPrefabs[playerNumber];
    }
}

[Serializable]
public class SpawnConfig
{
    public string name;
    public List<TeamSpawnConfig> teamSpawnConfigs;

    internal GameObject GetSpawnPrefab(int teamNumber, int playerNumber)
    {
        return teamSpawnConfigs[teamNumber].GetSpawnPrefab(playerNumber);
    }
}

[Serializable]
public class SpawnDataProfile : ScriptableObject
{
    [Header("Player Formations Spawns")]
    public List<SpawnConfig> spawnConfigs;

    [Header("Head Spawn")]
    public GameObject headSpawnPointPrefab;

    [Header("Item Spawns")]
    public GameObject[] itemSpawnpoints;

    internal SpawnConfig GetSpawnPointsConfig(string configName)
    {
        for (int i = 0; i < spawnConfigs.Count; i++)
        {
            SpawnConfig spawnConfig = spawnConfigs[i];
            if (spawnConfig.name == configName)
            {
                return spawnConfig;
            }
        }

        Debug.LogWarning("Spawn configuraiton not found : " + configName);

        return null;
    }

}
