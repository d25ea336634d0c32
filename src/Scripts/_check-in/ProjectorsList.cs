/*
 * Holds four prefab references for assignment in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ProjectorsList
{
    public GameObject pieProjector;
    public GameObject circleProjector;
    public GameObject powerBar;
    public GameObject playerIcon;
}
