// What a level holds for its CPU players: the board the AIDirector instantiates for each team, each team's waypoints
// (to get away with the head and to protect its base), a patrol route and the ground the head is found on. AIChoices logs what each CPU player's
// behaviour tree chose, so a try shows the AI's decisions.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The match controller prefab's AIDirector gets its team board prefab
	public static void AIDirectorPrefab(GameObject matchController)
	{
		matchController.GetComponent<AIDirector>().boardPrefab = MatchPrefab("TeamBoard", typeof(MemoryBoard));
	}

	// The level's AI points under its world, and the log of the CPU players' choices
	public static void AIPoints(Transform world)
	{
		GameObject points = Make("AIPoints", world, typeof(AIChoices));
		foreach (TeamColor color in new[] { TeamColor.Red, TeamColor.Blue, TeamColor.Green, TeamColor.Yellow })
		{
			float side = (int)color % 2 == 0 ? -1f : 1f, row = (int)color / 2 * 6f;
			Waypoint(points.transform, color, WaypointType.GetAway, new Vector3(side * 12f, 0f, row - 6f));
			Waypoint(points.transform, color, WaypointType.BaseProtection, new Vector3(side * 8f, 0f, row));
		}
		GameObject route = Make("PatrolRoute", points.transform, typeof(WaypointRoute));
		var corners = new List<Transform>();
		foreach (Vector3 corner in new[] { new Vector3(-4f, 0f, -4f), new Vector3(4f, 0f, -4f), new Vector3(4f, 0f, 4f), new Vector3(-4f, 0f, 4f) })
		{
			GameObject point = Make("Point" + corners.Count, route.transform);
			point.transform.position = corner;
			corners.Add(point.transform);
		}
		route.GetComponent<WaypointRoute>().waypointList.items = corners.ToArray();

		// the ground the AIDirector finds the head's point on
		GameObject floor = Make("Floor", points.transform, typeof(BoxCollider));
		floor.layer = LayerMask.NameToLayer("GroundCollision");
		floor.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);
		floor.GetComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);
	}

	static void Waypoint(Transform parent, TeamColor color, WaypointType type, Vector3 position)
	{
		GameObject go = Make(color + "_" + type, parent, typeof(AIWaypoint));
		go.transform.position = position;
		AIWaypoint waypoint = go.GetComponent<AIWaypoint>();
		waypoint.teamColor = color;
		waypoint.waypointType = type;
	}
}

// Logs each CPU player's newly chosen task: "AI Player P2 (FFA_BasicBehaviour): follow_target"
public class AIChoices : MonoBehaviour
{
	readonly Dictionary<PlayerBaseBehaviour, string> last = new Dictionary<PlayerBaseBehaviour, string>();

	void LateUpdate()
	{
		foreach (PlayerBaseBehaviour agent in FindObjectsOfType<PlayerBaseBehaviour>())
		{
			string task = agent.tree != null ? agent.tree.GetLastExecutedTaskId() : "";
			if (task != "" && (!last.TryGetValue(agent, out string before) || before != task))
			{
				last[agent] = task;
				Debug.Log("AI " + agent.name + " (" + agent.GetType().Name + "): " + task);
			}
		}
	}
}
