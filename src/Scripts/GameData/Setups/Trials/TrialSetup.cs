/*
 * Serializable trial description grouping its type, profile, title and description text ids,
 * handler and HUD prefab.
 */
using UnityEngine;

[System.Serializable]
public class TrialSetup
{
    #region INSPECTOR PROPERTIES
    public string name;
    public TrialType type;
    public TrialProfile profile;
    public string titleTextId;
    public string descriptionTextId;
    public GameObject handler;
    public GameObject hudPrefab;
    #endregion
}
