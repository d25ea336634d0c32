/*
 * Inspector data for one camera waypoint: a target point, how to move to it, and an optional
 * pivot.
 */
using UnityEngine;

public class CameraWaypoint : MonoBehaviour {

	public Transform trans;
    public CameraWaypointType waypointType;
    public Transform rotateAround;
}
