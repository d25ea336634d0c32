/*
 * Returns the prefab whose list index equals the TeamColor's integer value, so the list order must
 * follow the enum.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VFXTeamList
{
    public List<GameObject> vfxList;

    public GameObject GetByTeamColor(TeamColor teamColor)
    {
        return vfxList[(int)teamColor];
    }
}
