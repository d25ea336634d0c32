// Stand-in for Unity's GameObject: components, activation (runs the lifecycle through Host), tags, layers,
// Find/FindWithTag, SendMessage/BroadcastMessage and CreatePrimitive. SendMessageOptions and PrimitiveType live here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal int sceneHandle;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), Host.CreationScene) { }
		public GameObject(string name, params Type[] components) : this(name, typeof(Transform), Host.CreationScene)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, Type transformType, int scene)
		{
			this.name = name;
			sceneHandle = scene;
			Host.gameObjects.Add(this);
			Attach((Component)NewInstance(transformType));
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public Scene scene => new Scene(transform.root.gameObject.sceneHandle);
		public bool activeSelf => m_ActiveSelf;
		internal bool ActiveChain => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.ActiveChain);
		public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null ? sceneHandle != SceneManager.AssetHandle : m_Transform.m_Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			m_ActiveSelf = value;
			Host.Reconcile(this);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform t)
			{
				m_Transform = t;
				if (components.Count > 0 && components[0] is Transform) components[0] = t; else components.Insert(0, t);
			}
			else components.Add(c);
			Host.components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("GameObject (" + name + ") AddComponent: cannot add " + type + ".");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
			var c = (Component)NewInstance(type);
			Attach(c);
			if (activeInHierarchy) Host.Activate(c);
			return c;
		}

		Component ReplaceTransform(Type type)
		{
			Transform old = m_Transform;
			if (old.GetType() == type) return old;
			var t = (Transform)NewInstance(type);
			t.m_LocalPosition = old.m_LocalPosition;
			t.m_LocalRotation = old.m_LocalRotation;
			t.m_LocalScale = old.m_LocalScale;
			t.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
			foreach (Transform ch in old.m_Children) { ch.m_Parent = t; t.m_Children.Add(ch); }
			old.m_Children.Clear();
			Attach(t);
			old.m_Destroyed = true;
			if (activeInHierarchy) Host.Activate(t);
			return t;
		}

		// ---- GetComponent family (T may be an interface)
		public T GetComponent<T>() { foreach (Component c in components) if (c is T x) return x; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T x) l.Add(x); return l.ToArray(); }
		public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (Component c in components) if (type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }

		internal void Collect(Type type, bool includeInactive, bool down, List<Component> into, bool firstOnly)
		{
			if (down)
			{
				if (!includeInactive && !ActiveChain) return;
				foreach (Component c in components) { if (type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; } }
				foreach (Transform ch in m_Transform.m_Children.ToArray()) { ch.gameObject.Collect(type, includeInactive, true, into, firstOnly); if (firstOnly && into.Count > 0) return; }
			}
			else
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!includeInactive && !t.gameObject.ActiveChain) continue;
					foreach (Component c in t.gameObject.components) { if (type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; } }
				}
			}
		}
		T[] Collected<T>(bool includeInactive, bool down, bool firstOnly)
		{
			var l = new List<Component>();
			Collect(typeof(T), includeInactive, down, l, firstOnly);
			var r = new T[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
			return r;
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { T[] a = Collected<T>(includeInactive, true, true); return a.Length > 0 ? a[0] : default(T); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); Collect(type, includeInactive, true, l, true); return l.Count > 0 ? l[0] : null; }
		public T[] GetComponentsInChildren<T>() => Collected<T>(false, true, false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Collected<T>(includeInactive, true, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); Collect(type, includeInactive, true, l, false); return l.ToArray(); }
		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive) { T[] a = Collected<T>(includeInactive, false, true); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInParent<T>() => Collected<T>(false, false, false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => Collected<T>(includeInactive, false, false);

		// ---- messages
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Host.SendByName(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			void Walk(GameObject g) { if (!g.activeInHierarchy) return; any |= Host.SendByName(g, methodName, parameter); foreach (Transform c in g.m_Transform.m_Children.ToArray()) Walk(c.gameObject); }
			Walk(this);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// ---- finding
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Host.gameObjects.ToArray())
			{
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform; bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.m_Parent; ok = t != null && t.name == parts[i]; }
				if (ok && (!name.StartsWith("/") || t.m_Parent == null)) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject g in Host.gameObjects.ToArray()) if (g.activeInHierarchy && g.tag == tag) return g; return null; }
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.gameObjects.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();

		// Named like Unity's primitives, with a MeshFilter, MeshRenderer and collider when those stand-ins exist.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			string col = type == PrimitiveType.Sphere ? "SphereCollider" : type == PrimitiveType.Capsule ? "CapsuleCollider" : type == PrimitiveType.Cube ? "BoxCollider" : "MeshCollider";
			foreach (string n in new[] { "MeshFilter", "MeshRenderer", col })
			{
				Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + n);
				if (t != null && !t.IsAbstract) go.AddComponent(t);
			}
			return go;
		}
	}
}
