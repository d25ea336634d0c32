// Stand-in for Unity's UnityEngine.Object: names, instance ids, Unity's null-equality for destroyed objects,
// Instantiate (copy of a hierarchy whose serialized fields are copied, references inside the copy remapped),
// Destroy/DestroyImmediate, DontDestroyOnLoad and FindObject(s)OfType. HideFlags and PrimitiveType live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		string m_Name = "";
		internal bool m_Destroyed;

		public HideFlags hideFlags { get; set; }
		internal virtual Object NameHolder => this;
		public string name { get { return NameHolder.m_Name; } set { NameHolder.m_Name = value; } }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;
		public static bool operator ==(Object x, Object y)
		{
			bool xa = Alive(x), ya = Alive(y);
			if (!xa || !ya) return !xa && !ya;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && !Alive(this));
		public override int GetHashCode() => id;

		// ---- Instantiate
		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

		static Object Clone(Object original, Transform parent, bool keepWorld, Vector3? pos, Quaternion? rot)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)NewInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = CloneTree(src, map);
			foreach (var kv in map)
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			clone.name = src.name + "(Clone)";
			Transform t = clone.transform, st = src.transform;
			if (parent != null)
			{
				t.SetParentRaw(parent);
				if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
				else if (keepWorld) { t.position = st.position; t.rotation = st.rotation; }
			}
			else
			{
				t.localPosition = pos ?? st.position;
				t.localRotation = rot ?? st.rotation;
			}
			Host.Reconcile(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			Transform st = src.transform;
			var go = new GameObject(src.name, st.GetType(), Host.CreationScene);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			map[st] = go.transform;
			go.transform.m_LocalPosition = st.m_LocalPosition;
			go.transform.m_LocalRotation = st.m_LocalRotation;
			go.transform.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = (Component)NewInstance(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_Children.ToArray())
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		internal static object NewInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
			|| t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(GameObject);

		// Unity copies serialized fields: public or [SerializeField], of serializable types. Engine stand-ins (this
		// assembly) keep their state in private fields, so all their non-readonly fields are copied.
		static bool Copied(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copied(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
			if (v is Events.UnityEventBase) return NewInstance(t);
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
				return nd;
			}
			if (t.Assembly != typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract)
			{
				object n = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : NewInstance(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}

		// ---- Destroy and friends
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			Host.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Host.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!Alive(go)) return;
			go.transform.root.gameObject.sceneHandle = SceneManager.DontDestroyHandle;
		}

		// ---- Find (active objects of loaded scenes)
		public static T FindObjectOfType<T>() where T : Object { foreach (Object o in Host.FindLive(typeof(T))) return (T)o; return null; }
		public static Object FindObjectOfType(Type type) { foreach (Object o in Host.FindLive(type)) return o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object => Host.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = Host.FindLive(type);
			Object[] a = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, l.Count) : new Object[l.Count];
			l.CopyTo(a);
			return a;
		}
	}
}
