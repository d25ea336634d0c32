/*
 * Holds one RespawnCameraTimes asset per kind of respawn, assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class RespawnList
{
    public RespawnCameraTimes defaultRespawn;
    public RespawnCameraTimes explosionRespawn;
    public RespawnCameraTimes outOfBoundsRespawn;
    public RespawnCameraTimes sandRespawn;
    public RespawnCameraTimes swordRespawn;
    public RespawnCameraTimes waterRespawn;
}
