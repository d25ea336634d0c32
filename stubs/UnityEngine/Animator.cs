// Stand-in for Unity's Animator, AnimatorStateInfo, AnimatorTransitionInfo and StateMachineBehaviour:
// parameters are kept and read back, Play records the current state per layer, each frame advances its normalized time
// and calls the registered StateMachineBehaviours. The controller's transitions are data (transitions): a state goes on
// to the next at its exit time, when a trigger (used up) or bool is on, or a float passes a value. The clips' root
// motion is data too (rootMotion): with applyRootMotion on, it moves the object along its forward (or the state's
// rootMotionDirection). So are the clips' animation events (events), sent to the object when the state passes their
// time, and the default state.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int fullPath, shortName, tag;
		internal float normTime, len;
		public int fullPathHash { get { return fullPath; } }
		public int shortNameHash { get { return shortName; } }
		public int tagHash { get { return tag; } }
		public float normalizedTime { get { return normTime; } }
		public float length { get { return len; } }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullPath || h == shortName; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == this.tag; }
	}

	public struct AnimatorTransitionInfo
	{
		public int fullPathHash { get { return 0; } }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		static readonly uint[] crcTable = BuildCrcTable();
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		readonly Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>();

		public float speed = 1f;
		public bool applyRootMotion;
		// Layer names used to build full path hashes ("Base Layer.Idle"); the host may set them.
		public string[] layerNames = { "Base Layer" };
		// Clip length per state name (seconds), 1 when unknown; the host may fill it.
		public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		// Behaviours called on state enter/update/exit, as the controller's states would; the host may add them.
		public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		// Behaviours of each state (by state name), as the controller asset holds them; each Animator runs its own copies.
		public Dictionary<string, StateMachineBehaviour[]> stateBehaviours = new Dictionary<string, StateMachineBehaviour[]>();
		readonly Dictionary<StateMachineBehaviour, StateMachineBehaviour> copies = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
		readonly Dictionary<int, string> stateNames = new Dictionary<int, string>();
		readonly HashSet<int> triggers = new HashSet<int>();
		// The controller's transitions, checked in order each frame: on a layer, from a state (null: any state) to another,
		// when the parameter is on ("!Name": the bool is off, "Name>0.1" / "Name<0.1": the float is past the value) or, with
		// no parameter, when the state reaches its exit time.
		public List<(int layer, string from, string when, string to)> transitions = new List<(int, string, string, string)>();
		// The base layer's root motion per state: units a second along the object's forward, times a float parameter
		// (a blend tree's, null: none).
		public Dictionary<string, (string param, float speed)> rootMotion = new Dictionary<string, (string, float)>();
		// The direction a state's clip moves in, in the object's own axes (Vector3.back: backwards), where not forward.
		public Dictionary<string, Vector3> rootMotionDirection = new Dictionary<string, Vector3>();
		// The clips' animation events: the function sent when the state's normalized time passes the event's.
		public List<(string state, float time, string function)> events = new List<(string, float, string)>();
		// The state played on the base layer each time the Animator is enabled (null: none).
		public string defaultState;

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return (int)~crc;
		}

		static uint[] BuildCrcTable()
		{
			var t = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				t[i] = c;
			}
			return t;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float from = GetFloat(id);
			floats[id] = dampTime <= 0f ? value : from + (value - from) * Mathf.Clamp01(deltaTime / dampTime);
		}
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }

		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }

		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { bools[id] = true; triggers.Add(id); }
		public void ResetTrigger(string name) { bools[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { bools[id] = false; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (layer < 0) layer = 0;
			string shortName = stateName, fullName = stateName;
			int dot = stateName.LastIndexOf('.');
			if (dot >= 0) shortName = stateName.Substring(dot + 1);
			else fullName = LayerName(layer) + "." + stateName;
			float len;
			if (!stateLengths.TryGetValue(shortName, out len)) len = 1f;
			AnimatorStateInfo old;
			bool had = current.TryGetValue(layer, out old);
			var info = new AnimatorStateInfo
			{
				fullPath = StringToHash(fullName), shortName = StringToHash(shortName),
				normTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime, len = len
			};
			current[layer] = info;
			string oldName;
			stateNames.TryGetValue(layer, out oldName);
			stateNames[layer] = shortName;
			if (had) foreach (var b in Behaviours(oldName)) b.OnStateExit(this, old, layer);
			foreach (var b in Behaviours(shortName)) b.OnStateEnter(this, info, layer);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			return current.TryGetValue(layerIndex, out info) ? info : default(AnimatorStateInfo);
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }

		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return default(AnimatorTransitionInfo); }

		public bool isInitialized { get { return isActiveAndEnabled; } }

		public void Rebind()
		{
			floats.Clear(); ints.Clear(); bools.Clear(); current.Clear(); stateNames.Clear();
		}

		void OnEnable()
		{
			if (defaultState != null) Play(defaultState, 0);
		}

		// Sent each frame by Host while enabled: advances the recorded states' normalized time.
		void Update()
		{
			float deltaTime = Time.deltaTime;
			foreach (var layer in new List<int>(current.Keys))
			{
				var info = current[layer];
				float was = info.normTime;
				info.normTime += deltaTime * speed / (info.len > 0f ? info.len : 1f);
				current[layer] = info;
				string name;
				stateNames.TryGetValue(layer, out name);
				foreach (var e in events)
					if (e.state == name && was < e.time && info.normTime >= e.time) gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
				foreach (var b in Behaviours(name)) b.OnStateUpdate(this, info, layer);
				if (current.ContainsKey(layer) && stateNames.TryGetValue(layer, out name)) Transit(layer, name);
			}
			foreach (var t in transitions) if (t.from == null && !current.ContainsKey(t.layer)) Transit(t.layer, null);
			string state;
			(string param, float speed) motion;
			if (applyRootMotion && stateNames.TryGetValue(0, out state) && state != null && rootMotion.TryGetValue(state, out motion))
			{
				float factor = motion.param == null ? 1f : GetFloat(motion.param);
				Vector3 direction;
				if (!rootMotionDirection.TryGetValue(state, out direction)) direction = Vector3.forward;
				transform.position += transform.TransformDirection(direction) * (motion.speed * factor * speed * deltaTime);
			}
		}

		void Transit(int layer, string state)
		{
			foreach (var t in transitions)
			{
				if (t.layer != layer || (t.from != null && t.from != state) || t.to == state) continue;
				bool on;
				if (t.when == null) on = state != null && current[layer].normTime >= 1f;
				else if (t.when.StartsWith("!")) on = !GetBool(t.when.Substring(1));
				else if (t.when.Contains(">") || t.when.Contains("<"))
				{
					string[] f = t.when.Split('>', '<');
					float limit = float.Parse(f[1], System.Globalization.CultureInfo.InvariantCulture);
					on = t.when.Contains(">") ? GetFloat(f[0]) > limit : GetFloat(f[0]) < limit;
				}
				else on = GetBool(t.when);
				if (!on) continue;
				if (t.when != null && triggers.Contains(StringToHash(t.when))) bools[StringToHash(t.when)] = false;
				Play(t.to, layer, 0f);
				return;
			}
		}

		List<StateMachineBehaviour> Behaviours(string state)
		{
			var all = new List<StateMachineBehaviour>(behaviours);
			StateMachineBehaviour[] own;
			if (state != null && stateBehaviours != null && stateBehaviours.TryGetValue(state, out own))
				foreach (var b in own)
				{
					StateMachineBehaviour copy;
					if (!copies.TryGetValue(b, out copy)) copies[b] = copy = Object.Instantiate(b);
					all.Add(copy);
				}
			return all;
		}

		string LayerName(int layer)
		{
			return layerNames != null && layer < layerNames.Length ? layerNames[layer] : "Layer " + layer;
		}
	}
}
