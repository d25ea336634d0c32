// Stand-in for Rewired's Player: per-frame button and axis state fed by ReInput.Host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		public readonly int id;
		public string name;
		public string descriptiveName;
		public bool isPlaying = true;
		public readonly ControllerHelper controllers;

		internal readonly HashSet<int> queued = new HashSet<int>();
		internal readonly HashSet<int> held = new HashSet<int>();
		internal readonly Dictionary<int, float> axes = new Dictionary<int, float>();
		HashSet<int> current = new HashSet<int>();
		HashSet<int> previous = new HashSet<int>();
		HashSet<int> pressedNow = new HashSet<int>();

		internal Player(int id, string name, string descriptiveName)
		{
			this.id = id;
			this.name = name;
			this.descriptiveName = descriptiveName;
			controllers = new ControllerHelper(this);
		}

		internal void Advance()
		{
			previous = current;
			current = new HashSet<int>(held);
			current.UnionWith(queued);
			pressedNow = new HashSet<int>(queued);
			queued.Clear();
			if (current.Count > 0 && controllers.list.Count > 0)
			{
				controllers.lastActive = controllers.list[0];
				ReInput.controllers.lastActive = controllers.lastActive;
			}
		}

		internal void Clear()
		{
			queued.Clear();
			held.Clear();
			axes.Clear();
			current = new HashSet<int>();
			previous = new HashSet<int>();
			pressedNow = new HashSet<int>();
		}

		internal bool AnyButton { get { ReInput.Host.Sync(); return current.Count > 0; } }
		internal bool AnyButtonDown { get { ReInput.Host.Sync(); foreach (int a in current) if (IsDown(a)) return true; return false; } }
		internal bool AnyButtonUp { get { ReInput.Host.Sync(); foreach (int a in previous) if (!current.Contains(a)) return true; return false; } }

		bool IsDown(int a) { ReInput.Host.Sync(); return current.Contains(a) && (!previous.Contains(a) || pressedNow.Contains(a)); }

		public bool GetButton(int actionId) { ReInput.Host.Sync(); return current.Contains(actionId); }
		public bool GetButton(string actionName) { return GetButton(ReInput.Host.Resolve(actionName)); }
		public bool GetButtonDown(int actionId) { return IsDown(actionId); }
		public bool GetButtonDown(string actionName) { return GetButtonDown(ReInput.Host.Resolve(actionName)); }
		public bool GetButtonUp(int actionId) { ReInput.Host.Sync(); return previous.Contains(actionId) && !current.Contains(actionId); }
		public bool GetButtonUp(string actionName) { return GetButtonUp(ReInput.Host.Resolve(actionName)); }

		public bool GetAnyButton() { return AnyButton; }
		public bool GetAnyButtonDown() { return AnyButtonDown; }
		public bool GetAnyButtonUp() { return AnyButtonUp; }

		// An axis set by the host; a button held on the action reads as 1.
		public float GetAxis(int actionId)
		{
			ReInput.Host.Sync();
			float v;
			if (axes.TryGetValue(actionId, out v) && v != 0f) return v;
			return current.Contains(actionId) ? 1f : 0f;
		}
		public float GetAxis(string actionName) { return GetAxis(ReInput.Host.Resolve(actionName)); }
		public float GetAxisRaw(int actionId) { return GetAxis(actionId); }
		public float GetAxisRaw(string actionName) { return GetAxis(actionName); }
		public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId) { return new Vector2(GetAxis(xAxisActionId), GetAxis(yAxisActionId)); }
		public Vector2 GetAxis2D(string xAxisActionName, string yAxisActionName) { return new Vector2(GetAxis(xAxisActionName), GetAxis(yAxisActionName)); }

		public class ControllerHelper
		{
			readonly Player player;
			internal readonly List<Controller> list = new List<Controller>();
			internal Controller lastActive;
			public readonly MapHelper maps = new MapHelper();

			internal ControllerHelper(Player player) { this.player = player; }

			public IList<Controller> Controllers { get { return list; } }
			public int controllerCount { get { return list.Count; } }
			public bool hasKeyboard { get { return Keyboard != null; } }
			public bool hasMouse { get { return Mouse != null; } }
			public int joystickCount { get { return Joysticks.Count; } }
			public IList<Joystick> Joysticks { get { var res = new List<Joystick>(); foreach (Controller c in list) if (c is Joystick j) res.Add(j); return res; } }
			public Keyboard Keyboard { get { foreach (Controller c in list) if (c is Keyboard k) return k; return null; } }
			public Mouse Mouse { get { foreach (Controller c in list) if (c is Mouse m) return m; return null; } }

			public Controller GetLastActiveController() { return lastActive; }

			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (removeFromOtherPlayers)
					foreach (Player p in ReInput.players.AllPlayers) if (p != player) p.controllers.RemoveController(controller);
				if (!list.Contains(controller)) list.Add(controller);
				controller.owners.Add(player);
			}

			public void RemoveController(Controller controller)
			{
				list.Remove(controller);
				controller.owners.Remove(player);
				if (lastActive == controller) lastActive = null;
			}

			public void ClearAllControllers()
			{
				foreach (Controller c in list.ToArray()) RemoveController(c);
			}

			public bool ContainsController(Controller controller) { return list.Contains(controller); }
			public bool ContainsController(ControllerType controllerType, int controllerId) { return list.Exists(c => c.type == controllerType && c.id == controllerId); }
		}

		// The player's controller maps by category: only their enabled flags are kept (input is not gated by them).
		public class MapHelper
		{
			readonly List<ControllerMap> list = new List<ControllerMap>();
			static readonly List<string> categories = new List<string>();

			ControllerMap Category(string categoryName)
			{
				int cat = categories.IndexOf(categoryName);
				if (cat < 0) { categories.Add(categoryName); cat = categories.Count - 1; }
				ControllerMap map = list.Find(m => m.categoryId == cat);
				if (map == null) { map = new ControllerMap { categoryId = cat, categoryName = categoryName }; list.Add(map); }
				return map;
			}

			public void SetMapsEnabled(bool state, string categoryName) { Category(categoryName).enabled = state; }
			public void SetAllMapsEnabled(bool state) { foreach (ControllerMap m in list) m.enabled = state; }
			public IEnumerable<ControllerMap> GetAllMaps() { return list; }
			public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps) { return null; }
		}
	}

	public class ControllerMap
	{
		public int categoryId;
		public string categoryName;
		public bool enabled = true;
	}

	public class ActionElementMap
	{
		public int actionId;
		public int elementIdentifierId;
		public AxisRange axisRange;
	}
}
