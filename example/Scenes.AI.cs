// What a level holds for its CPU players: the board the AIDirector instantiates for each team, each team's waypoints
// (to get away with the head and to protect its base) and a patrol route;
// the CPU levels' profiles. AIChoices logs what each CPU player's behaviour tree chose, so a try shows the decisions.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// The match controller prefab's AIDirector gets its team board prefab; the CPU levels get their profiles
	public static void AIDirectorPrefab(GameObject matchController)
	{
		matchController.GetComponent<AIDirector>().boardPrefab = MatchPrefab("TeamBoard", typeof(MemoryBoard));
		AIProfiles();
	}

	// Easy CPU players keep the profile's defaults (no dodging, jump or slide attacks, items or passes); Normal and Hard
	// ones may do all a player does, each range the whole span the profile's slider allows but the reaction times and aim
	// errors: Normal ones' reach the slider's middle, Hard ones' a fifth of it; each chance (to attack, grab, throw,
	// react) is at least a half for Normal ones, four fifths for Hard ones
	static void AIProfiles()
	{
		foreach ((AIProfile profile, float skill) in new[] { (Assets.ai.normal, 0.5f), (Assets.ai.hard, 0.8f) })
		{
			foreach (FieldInfo f in typeof(AIProfile).GetFields())
			{
				MinMaxRangeAttribute span = f.GetCustomAttribute<MinMaxRangeAttribute>();
				if (f.FieldType == typeof(bool))
				{
					f.SetValue(profile, true);
				}
				else if (f.Name.EndsWith("Probability"))
				{
					f.SetValue(profile, Mathf.Max((float)f.GetValue(profile), skill));
				}
				else if (span != null)
				{
					float end = f.Name.EndsWith("ReactionTime") || f.Name.EndsWith("Error") ? span.maxLimit * (1f - skill) : span.maxLimit;
					f.SetValue(profile, new MinMaxRange { rangeStart = span.minLimit, rangeEnd = end,
						rangeStartSqr = span.minLimit * span.minLimit, rangeEndSqr = end * end });
				}
			}
		}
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

// Logs each CPU player's newly chosen task: "AI Player_P2_Robot (FFA_BasicBehaviour): follow_target"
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
