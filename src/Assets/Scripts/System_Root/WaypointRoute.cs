/*
 * Holds an ordered list of waypoint transforms and answers index queries over it. Sequential steps
 * wrap to the start, and random picks avoid repeating the current index. In the editor it draws
 * the route as a closed loop of arrows.
 */
using System;
using UnityEngine;

public class WaypointRoute : MonoBehaviour
{
    [Serializable]
    public class AIWaypointList
    {
        public WaypointRoute route;

        public Transform[] items = new Transform[0];
    }

	public AIWaypointList waypointList = new AIWaypointList();

	private int numPoints;

	public Transform[] Waypoints
    {
        get
        {
            return waypointList.items;
        }
    }

	internal Vector3 GetWaypoint(int idx)
    {
        return Waypoints[idx].position;
    }

	internal int GetNextRandomWaypointIdx(int idx)
    {
        var num = UnityEngine.Random.Range(0, Waypoints.Length);
        // If the random pick equals the current index, it falls back to the next index. With a
        // single waypoint, both give 0.
        return (num != idx) ? num : GetNextWaypointIdx(idx);
    }

	internal int GetNextWaypointIdx(int idx)
    {
        // Wraps to the first waypoint: with 3 waypoints, index 2 gives 0.
        return (idx + 1) % Waypoints.Length;
    }

	internal bool HasNextWaypoint(int idx)
    {
        return true;
    }

	private void OnDrawGizmos()
    {
        DrawGizmos(false);
    }

	private void OnDrawGizmosSelected()
    {
        DrawGizmos(true);
    }

	private void DrawGizmos(bool selected)
    {
        waypointList.route = this;
        if (Waypoints.Length > 1)
        {
            numPoints = Waypoints.Length;
            Gizmos.color = (!selected) ? new Color(1f, 1f, 0f, 0.5f) : Color.yellow;
            Vector3 a = Waypoints[0].position;
            // Each pass draws an arrow from the previous point to the next one, and the last pass
            // closes the loop back to waypoint 0.
            for (var i = 0; i < numPoints; i++)
            {
                Vector3 position = Waypoints[(i + 1) % numPoints].position;

                Gizmos.DrawIcon(position + Vector3.up, "AIProfile icon.png");
                DrawArrow.ForGizmo(a, position - a, 0.5f, 20f);
                a = position;
            }
        }
    }
}
