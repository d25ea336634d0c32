// Stand-in for Unity's navigation (UnityEngine.AI): there is no baked mesh, so every point counts as on the mesh and
// paths are straight lines. NavMeshAgent steers its position toward the destination at its speed each Update.
namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public Vector3 normal;
		public float distance;
		public bool hit;
	}

	public struct OffMeshLinkData
	{
		public Vector3 startPos;
		public Vector3 endPos;
		public bool valid;
	}

	public class OffMeshLink : Behaviour
	{
		public Transform startTransform;
		public Transform endTransform;
		public bool activated = true;
	}

	public static class NavMesh
	{
		static readonly string[] areas = { "Walkable", "Not Walkable", "Jump" };

		public static int GetAreaFromName(string areaName) { return System.Array.IndexOf(areas, areaName); }

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true };
			return true;
		}

		// No mesh edges are known.
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return false;
		}

		// Nothing blocks a straight line: returns false with the target as the reached position.
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, distance = (targetPosition - sourcePosition).magnitude };
			return false;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 dest, next;
		bool placed;
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public bool autoBraking = true;
		public bool autoTraverseOffMeshLink = true;
		public bool isStopped;
		public bool hasPath { get; private set; }
		public Vector3 velocity { get; private set; }

		public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return default(OffMeshLinkData); } }

		public Vector3 nextPosition
		{
			get { return placed ? next : transform.position; }
			set { next = value; placed = true; }
		}

		public Vector3 destination
		{
			get { return hasPath ? dest : nextPosition; }
			set { dest = value; hasPath = true; }
		}

		public float remainingDistance { get { return hasPath ? (dest - nextPosition).magnitude : 0f; } }

		public Vector3 desiredVelocity
		{
			get
			{
				if (!hasPath || isStopped) return Vector3.zero;
				Vector3 d = dest - nextPosition;
				return d.magnitude <= stoppingDistance || d.sqrMagnitude == 0f ? Vector3.zero : d.normalized * speed;
			}
		}

		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
		public void CompleteOffMeshLink() { }

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			next = newPosition; placed = true;
			ResetPath();
			return true;
		}

		// Sent each frame by Host while enabled.
		void Update()
		{
			if (!hasPath) return;
			Vector3 v = desiredVelocity;
			Vector3 d = dest - nextPosition;
			Vector3 step = v * Time.deltaTime;
			if (step.sqrMagnitude > d.sqrMagnitude) step = d;
			next = nextPosition + step; placed = true;
			velocity = Time.deltaTime > 0f ? step / Time.deltaTime : Vector3.zero;
			if (updatePosition) transform.position = next;
			if (updateRotation && new Vector3(v.x, 0f, v.z).sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(v.x, 0f, v.z));
		}
	}
}
