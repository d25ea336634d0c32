using System;
using UnityEngine;

[Serializable]
public class RespawnCameraTimes : ScriptableObject
{
    [Range(0f, 10)]
    [Tooltip("Time the camera takes to go back to spawn point.")]
    public float respawnTime = 1;
    [Range(0f, 10)]
    [Tooltip("Time this characters is tracked before respawning.")]
    public float delay = 1;
}
