using UnityEngine;

// A point of the level the AI agents of a team use to get away or to protect their base.
public class AIWaypoint : MonoBehaviour
{
    public TeamColor teamColor;
    public WaypointType waypointType;
}
