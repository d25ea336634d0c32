/*
 * Static helpers shared by AI agents. They attach the behaviour component for an id, pick the
 * default behaviour for a match type and the profile for a difficulty level, and find the nearest
 * selectable player, item spawner or waypoint. They also answer geometry questions: facing angles,
 * range checks and ground or navmesh points. No per-agent state is kept; the only shared state is
 * the navmesh area mask built at type initialization and the ground layer mask computed on first
 * read. Many distance checks compare squared magnitudes, so thresholds passed in squared form must
 * match their plain counterparts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AIHelpers : MonoBehaviour
{
    /// <summary>
    /// Used by ArePossibleInterceptors; the 80 default in the IsFacing overloads is a separate
    /// literal, so changing this constant does not change that default.
    /// </summary>
    private const float FACING_ENEMY_ANGLE = 80f;
    private const float FACING_GOAL_ANGLE = 20f;
    private const float PLAYER_ATTACK_REACH = 1.5f;
    private const float PLAYER_HALF_WIDTH = 0.5f;
    private const float ATTACK_DISTANCE = 2.5f;

    /// <summary>
    /// Square of ATTACK_DISTANCE (2.5 × 2.5 = 6.25), so callers can test against sqrMagnitude
    /// without a square root; the two are separate literals and must be changed together.
    /// </summary>
    internal const float ATTACK_DISTANCE_SQR = 6.25f;

    public const float THROW_DISTANCE = 12f;

    /// <summary>
    /// Square of THROW_DISTANCE (12 × 12 = 144), for the same squared-distance comparisons; keep it
    /// in step with THROW_DISTANCE.
    /// </summary>
    public const float THROW_DISTANCE_SQR = 144f;

    /// <summary>
    /// Built by the static initializer when the type is first used, combining the two named navmesh
    /// areas; every navmesh query in this class filters with it.
    /// </summary>
    public static int WalkableMask = GetNavMeshMask("Walkable", "Jump");

    /// <summary>
    /// -1 marks the mask as not yet computed; the property fills it on first read and caches it.
    /// </summary>
    private static LayerMask _GroundLayerMask = -1;

    public static LayerMask GroundLayerMask
    {
        get
        {
            if ((int)_GroundLayerMask == -1)
            {
                _GroundLayerMask = Helper.GetLayerMask("GroundCollision", "GroundCollisionAndDecal");
            }
            return _GroundLayerMask;
        }
    }

    /// <summary>
    /// Adds the component for the given id to go and returns it as PlayerBaseBehaviour.
    /// RandomKiller and RandomChaser both add RandomChaserBehaviour. An id with no case here, such
    /// as None, logs an error, adds nothing and returns null.
    /// </summary>
    public static PlayerBaseBehaviour AddBehaviourComponent(GameObject go, AIBehaviour behaviourId)
    {
        PlayerBaseBehaviour result = null;
        switch (behaviourId)
        {
            case AIBehaviour.Basic_CTH:
                result = go.AddComponent<CTH_BasicBehaviour>();
                break;
            case AIBehaviour.Basic_KOH:
                result = go.AddComponent<KOH_BasicBehaviour>();
                break;
            case AIBehaviour.Basic_FFA:
                result = go.AddComponent<FFA_BasicBehaviour>();
                break;
            case AIBehaviour.Idle:
                result = go.AddComponent<AIIdleBehaviour>();
                break;
            case AIBehaviour.RandomKiller:
                result = go.AddComponent<RandomChaserBehaviour>();
                break;
            case AIBehaviour.TeamPieThrower:
                result = go.AddComponent<TeamPieThrowerBehaviour>();
                break;
            case AIBehaviour.TargetFollower:
                result = go.AddComponent<TargetFollowerBehaviour>();
                break;
            case AIBehaviour.Patrol:
                result = go.AddComponent<PatrollingBehaviour>();
                break;
            case AIBehaviour.RandomPatrol:
                result = go.AddComponent<RandomPatrolBehaviour>();
                break;
            case AIBehaviour.IdlerPatrol:
                result = go.AddComponent<IdlerPatrolBehaviour>();
                break;
            case AIBehaviour.HeadThrower:
                result = go.AddComponent<HeadThrowerBehaviour>();
                break;
            case AIBehaviour.ItemThrower:
                result = go.AddComponent<ItemThrowerBehaviour>();
                break;
            case AIBehaviour.HeadSlippery:
                result = go.AddComponent<HeadSlipperyBehaviour>();
                break;
            case AIBehaviour.Jumper:
                result = go.AddComponent<JumperBehaviour>();
                break;
            case AIBehaviour.PieThrower:
                result = go.AddComponent<PieThrowerBehaviour>();
                break;
            case AIBehaviour.RandomChaser:
                result = go.AddComponent<RandomChaserBehaviour>();
                break;
            case AIBehaviour.TezcatlipocaTrialer:
                result = go.AddComponent<TezcatlipocaTrialer>();
                break;
            default:
                Debug.LogError("Attempt to add a non registered Behaviour as a component");
                break;
        }
        return result;
    }

    /// <summary>
    /// Reports whether any living, target-selectable enemy lies within FACING_ENEMY_ANGLE (80°) of
    /// the direction from the agent to its base, as seen from the agent. Example: agent at the
    /// origin and base at (0,0,10): an enemy at (5,0,5) is 45° off and counts, while one at
    /// (0,0,-5) is 180° off and does not. The loop stops at the first match; an empty list gives
    /// false.
    /// </summary>
    public static bool ArePossibleInterceptors(Vector3 agentPos, Vector3 basePos, List<PlayerController> enemies)
    {
        bool result = false;
        PlayerController playerController = null;
        Vector3 toBase = basePos - agentPos;
        for (int i = 0; i < enemies.Count && !result; i++)
        {
            playerController = enemies[i];
            // Dead or unselectable enemies cannot intercept, so they are skipped before the angle
            // test.
            if (!playerController.characterHealth.IsAlive() || !playerController.characterHealth.IsTargetSelectable())
            {
                continue;
            }
            result = IsFacing(toBase, agentPos, enemies[i].transform.position, FACING_ENEMY_ANGLE);
        }
        return result;
    }

    /// <summary>
    /// Turns area names into a bitmask with one bit per area index; for example, areas 0 and 2 give
    /// 1 | 4 = 5. NavMesh.GetAreaFromName returns -1 for an unknown name, and C# keeps only the low
    /// five bits of the shift count, so such a name sets bit 31.
    /// </summary>
    public static int GetNavMeshMask(params string[] navList)
    {
        int mask = 0;
        for (int i = 0; i < navList.Length; i++)
        {
            mask |= 1 << NavMesh.GetAreaFromName(navList[i]);
        }
        return mask;
    }

    /// <summary>
    /// Returns the target-selectable player whose model is nearest to point, comparing squared
    /// distances because their order is the same without a square root. The strict &lt; keeps the
    /// earlier player on a tie; the result is null when the list is empty or no player is
    /// selectable.
    /// </summary>
    internal static PlayerController GetClosestPlayer(List<PlayerController> players, Vector3 point)
    {
        float closestSqrDistance = float.MaxValue;
        float sqrDistance = float.MaxValue;
        PlayerController result = null;
        for (int i = 0; i < players.Count; i++)
        {
            PlayerController playerController = players[i];
            if (playerController.characterHealth.IsTargetSelectable())
            {
                sqrDistance = (point - playerController.model.position).sqrMagnitude;
                if (sqrDistance < closestSqrDistance)
                {
                    closestSqrDistance = sqrDistance;
                    result = playerController;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same search measured from player's model, with player itself excluded by reference so an
    /// agent never picks itself.
    /// </summary>
    internal static PlayerController GetClosestPlayer(List<PlayerController> players, PlayerController player)
    {
        float closestSqrDistance = float.MaxValue;
        float sqrDistance = float.MaxValue;
        PlayerController result = null;
        Vector3 position = player.model.position;
        for (int i = 0; i < players.Count; i++)
        {
            PlayerController playerController = players[i];
            if (playerController != player && playerController.characterHealth.IsTargetSelectable())
            {
                sqrDistance = (position - playerController.model.position).sqrMagnitude;
                if (sqrDistance < closestSqrDistance)
                {
                    closestSqrDistance = sqrDistance;
                    result = playerController;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Nearest spawner that currently holds an item, measured from the player's model; null for a
    /// null or empty array or when no spawner has an item.
    /// </summary>
    internal static ItemSpawner GetClosestItemSpawner(ItemSpawner[] spawners, PlayerController player)
    {
        float closestSqrDistance = float.MaxValue;
        float sqrDistance = float.MaxValue;
        ItemSpawner result = null;
        if (spawners == null || spawners.Length == 0)
        {
            return null;
        }
        Vector3 position = player.model.position;
        for (int i = 0; i < spawners.Length; i++)
        {
            ItemSpawner itemSpawner = spawners[i];
            if (itemSpawner.HasItem())
            {
                sqrDistance = (position - itemSpawner.transform.position).sqrMagnitude;
                if (sqrDistance < closestSqrDistance)
                {
                    closestSqrDistance = sqrDistance;
                    result = itemSpawner;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the index, not the transform, of the route waypoint nearest to the player. An empty
    /// Waypoints array leaves the result at 0, the same value as a real match on the first
    /// waypoint.
    /// </summary>
    internal static int GetClosestWaypoint(WaypointRoute route, PlayerController player)
    {
        float closestSqrDistance = float.MaxValue;
        float sqrDistance = float.MaxValue;
        int result = 0;
        Vector3 position = player.model.position;
        for (int i = 0; i < route.Waypoints.Length; i++)
        {
            Vector3 waypointPosition = route.Waypoints[i].position;
            sqrDistance = (position - waypointPosition).sqrMagnitude;
            if (sqrDistance < closestSqrDistance)
            {
                closestSqrDistance = sqrDistance;
                result = i;
            }
        }
        return result;
    }

    /// <summary>
    /// Snaps target to the nearest walkable navmesh edge found by NavMesh.FindClosestEdge; if none
    /// is found, the input is returned unchanged.
    /// </summary>
    internal static Vector3 GetClosestValidPoint(Vector3 target)
    {
        NavMeshHit hit = default(NavMeshHit);
        Vector3 result = target;
        if (NavMesh.FindClosestEdge(target, out hit, WalkableMask))
        {
            result = hit.position;
        }
        return result;
    }

    /// <summary>
    /// NavMesh.Raycast returns true when the straight walk from source toward target is blocked,
    /// and hit.position is where it stops; that point is returned. When the way is clear the result
    /// is Vector3.zero, so a zero result means either a clear path or a stop at the world origin.
    /// </summary>
    internal static Vector3 GetFurthestValidPoint(Vector3 source, Vector3 target)
    {
        NavMeshHit hit = default(NavMeshHit);
        Vector3 result = Vector3.zero;
        if (NavMesh.Raycast(source, target, out hit, WalkableMask))
        {
            result = hit.position;
        }
        return result;
    }

    /// <summary>
    /// Maps the difficulty level to its asset profile; any other level yields null.
    /// </summary>
    internal static AIProfile GetAIProfile(AILevel level)
    {
        AIProfile result = null;
        switch (level)
        {
            case AILevel.Easy:
                result = Assets.ai.easy;
                break;
            case AILevel.Normal:
                result = Assets.ai.normal;
                break;
            case AILevel.Hard:
                result = Assets.ai.hard;
                break;
        }
        return result;
    }

    internal static float GetAngle(Vector3 sourceForward, Vector3 sourcePos, Vector3 targetPos)
    {
        return Vector3.Angle(sourceForward, targetPos - sourcePos);
    }

    /// <summary>
    /// LMS and HHS share the free-for-all behaviour and TRI uses Idle; match types without a case
    /// give AIBehaviour.None, which AddBehaviourComponent rejects with an error.
    /// </summary>
    internal static AIBehaviour GetDefaultBehaviour(MatchType matchType)
    {
        AIBehaviour result = AIBehaviour.None;
        switch (matchType)
        {
            case MatchType.CTH:
                result = AIBehaviour.Basic_CTH;
                break;
            case MatchType.LMS:
            case MatchType.HHS:
                result = AIBehaviour.Basic_FFA;
                break;
            case MatchType.KOH:
                result = AIBehaviour.Basic_KOH;
                break;
            case MatchType.TRI:
                result = AIBehaviour.Idle;
                break;
        }
        return result;
    }

    /// <summary>
    /// Casts up to three rays straight down, starting at the position and then 10 and 20 units
    /// above it, each 100 units long, and returns the first ground hit. The raised starts let a
    /// position slightly below the ground surface still find it; for example, the third ray covers
    /// heights from position.y + 20 down to position.y - 80. On failure, hitPoint stays
    /// Vector3.zero.
    /// </summary>
    internal static bool GetGroundPoint(Vector3 position, out Vector3 hitPoint)
    {
        hitPoint = Vector3.zero;
        RaycastHit hitInfo;
        for (int i = 0; i < 3; i++)
        {
            if (Physics.Raycast(position + Vector3.up * ((float)i * 10f), Vector3.down, out hitInfo, 100f, GroundLayerMask))
            {
                hitPoint = hitInfo.point;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Inclusive: an agent exactly at stoppingDistance counts as arrived. This uses the true
    /// distance, so stoppingDistance is in plain units, unlike the squared IsOnRange thresholds.
    /// </summary>
    internal static bool HasReachedTarget(Vector3 agentPos, Vector3 targetPos, float stoppingDistance)
    {
        bool result = false;
        float distance = Vector3.Distance(agentPos, targetPos);
        if (distance <= stoppingDistance)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// True when the target lies within threshold degrees of sourceForward; Vector3.Angle returns 0
    /// to 180, so a threshold of 180 or more accepts every target.
    /// </summary>
    internal static bool IsFacing(Vector3 sourceForward, Vector3 sourcePos, Vector3 targetPos, float threshold = 80f)
    {
        float angle = Vector3.Angle(sourceForward, targetPos - sourcePos);
        return angle <= threshold;
    }

    internal static bool IsFacing(Transform source, Transform target, float threshold = 80f)
    {
        float angle = Vector3.Angle(source.forward, target.position - source.position);
        return angle <= threshold;
    }

    /// <summary>
    /// Uses the narrower FACING_GOAL_ANGLE (20°), so heading at the base must be much closer to
    /// straight-on than the 80° enemy check.
    /// </summary>
    internal static bool IsFacingBase(Transform source, Transform target)
    {
        return IsFacing(source, target, FACING_GOAL_ANGLE);
    }

    /// <summary>
    /// Looks up the agent's safe distance for the thrown item's type and reports whether the agent
    /// is strictly closer than that. Item types without a case leave effectRange at 0, and since a
    /// distance is never negative they never count as inside. A null throwable also returns false
    /// with a range of 0.
    /// </summary>
    internal static bool IsInsideItemEffectRange(PlayerBaseBehaviour agent, ThrowableItem throwable, out float effectRange)
    {
        effectRange = 0f;
        if (throwable == null)
        {
            return false;
        }
        Vector3 agentPosition = agent.transform.position;
        Vector3 itemPosition = throwable.transform.position;
        float distance = Vector3.Distance(agentPosition, itemPosition);
        switch (throwable.itemType)
        {
            case ItemType.AgyoArtifact:
                effectRange = agent.data.agyoArtifactSafeDistance;
                break;
            case ItemType.Pie:
                effectRange = agent.data.pieArtifactSafeDistance;
                break;
            case ItemType.SkadiArtifact:
                effectRange = agent.data.skadiArtifactSafeDistance;
                break;
        }
        return distance < effectRange;
    }

    /// <summary>
    /// minRange is compared with the squared distance as an inclusive upper bound, so a 3-unit
    /// radius is passed as 9, the way ATTACK_DISTANCE_SQR stores 2.5 units as 6.25.
    /// </summary>
    internal static bool IsOnRange(Vector3 pos1, Vector3 pos2, float minRange)
    {
        return (pos1 - pos2).sqrMagnitude <= minRange;
    }

    /// <summary>
    /// Inclusive band test in squared units, using the range's squared bounds.
    /// </summary>
    internal static bool IsOnRange(Vector3 pos1, Vector3 pos2, MinMaxRange range)
    {
        float sqrMagnitude = (pos1 - pos2).sqrMagnitude;
        return range.rangeStartSqr <= sqrMagnitude && sqrMagnitude <= range.rangeEndSqr;
    }

    /// <summary>
    /// Shifts both squared bounds by the same randomness, added in squared units; for example,
    /// bounds 4 and 16 with randomness 5 become 9 and 21, which is 3 to about 4.58 units.
    /// </summary>
    internal static bool IsOnRange(Vector3 pos1, Vector3 pos2, MinMaxRange range, float randomness)
    {
        float sqrMagnitude = (pos1 - pos2).sqrMagnitude;
        return range.rangeStartSqr + randomness <= sqrMagnitude && sqrMagnitude <= range.rangeEndSqr + randomness;
    }

    /// <summary>
    /// Only a complete path counts as reachable; partial and invalid paths return false.
    /// </summary>
    internal static bool IsTargetReachable(NavMeshPath navpath)
    {
        bool result = true;
        if (navpath.status == NavMeshPathStatus.PathPartial || navpath.status == NavMeshPathStatus.PathInvalid)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Tries up to 30 random points inside a sphere of radius range around center, snapping each to
    /// walkable navmesh within 2 units, and returns the first success. The sphere includes vertical
    /// offsets, so a candidate far above or below the mesh can miss the 2-unit sample. After 30
    /// misses, result is Vector3.zero and the method returns false.
    /// </summary>
    internal static bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 30; i++)
        {
            Vector3 insideUnitSphere = Random.insideUnitSphere;
            Vector3 candidate = center + insideUnitSphere * range;
            NavMeshHit hit = default(NavMeshHit);
            if (NavMesh.SamplePosition(candidate, out hit, 2f, WalkableMask))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Turns the agent toward target by at most 20 radians per second; at 60 frames per second one
    /// call turns at most about 0.33 radians, roughly 19°. Zeroing y keeps the target's height out
    /// of the turn.
    /// </summary>
    internal static void TurnToLookAtTarget(Transform trAgent, Vector3 target)
    {
        Vector3 direction = target - trAgent.position;
        direction.y = 0f;
        float maxRadiansDelta = 20f * Time.deltaTime;
        Vector3 newForward = Vector3.RotateTowards(trAgent.forward, direction, maxRadiansDelta, 0f);
        trAgent.rotation = Quaternion.LookRotation(newForward);
    }

    /// <summary>
    /// Succeeds only if walkable navmesh lies within 1 unit of position, returning the snapped
    /// point in corrected; otherwise corrected is Vector3.zero.
    /// </summary>
    internal static bool IsOverValidPoint(Vector3 position, out Vector3 corrected)
    {
        corrected = Vector3.zero;
        NavMeshHit hit = default(NavMeshHit);
        if (NavMesh.SamplePosition(position, out hit, 1f, WalkableMask))
        {
            corrected = hit.position;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Per-axis test with a strict tolerance: with 0.01, a difference of 0.005 passes and one of
    /// 0.01 fails. The !(x &lt; tolerance) form also fails a NaN difference.
    /// </summary>
    internal static bool CompareApproximate(Vector3 a, Vector3 b, float tolerance = 0.01f)
    {
        if (!(Mathf.Abs(a.x - b.x) < tolerance))
        {
            return false;
        }
        if (!(Mathf.Abs(a.y - b.y) < tolerance))
        {
            return false;
        }
        if (!(Mathf.Abs(a.z - b.z) < tolerance))
        {
            return false;
        }
        return true;
    }
}
