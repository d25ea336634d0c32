// Stand-in for the Rewired input library (ReInput and its player/controller/mapping helpers).
// No device is read: the host feeds each player's buttons and axes through ReInput.Host.
using System;
using System.Collections.Generic;

namespace Rewired
{
	public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2, Custom = 20 }

	public enum AxisRange { Full = 0, Positive = 1, Negative = 2 }

	public class ControllerStatusChangedEventArgs : EventArgs
	{
		public string name;
		public int controllerId;
		public ControllerType controllerType;
		public Controller controller;

		public ControllerStatusChangedEventArgs(Controller controller)
		{
			this.controller = controller;
			name = controller.name;
			controllerId = controller.id;
			controllerType = controller.type;
		}
	}

	public class InputAction
	{
		public int id;
		public string name;
		public string descriptiveName;
	}

	public static class ReInput
	{
		public static bool isReady { get { return true; } }

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

		public static readonly PlayerHelper players = new PlayerHelper();
		public static readonly ControllerHelper controllers = new ControllerHelper();
		public static readonly MappingHelper mapping = new MappingHelper();

		static ReInput()
		{
			Host.Reset();
			UnityEngine.Host.Resetting += Host.ClearInput;
		}

		public class PlayerHelper
		{
			internal List<Player> list = new List<Player>();
			internal Player system;

			public int playerCount { get { return list.Count; } }
			public IList<Player> Players { get { return list; } }
			public IList<Player> AllPlayers { get { var all = new List<Player>(list); all.Add(system); return all; } }
			public Player SystemPlayer { get { return system; } }

			public IList<Player> GetPlayers(bool includeSystemPlayer = false) { return includeSystemPlayer ? AllPlayers : list; }

			public Player GetPlayer(int playerId)
			{
				if (playerId == system.id) return system;
				foreach (Player p in list) if (p.id == playerId) return p;
				return null;
			}

			public Player GetPlayer(string name)
			{
				foreach (Player p in AllPlayers) if (p.name == name) return p;
				return null;
			}
		}

		public class ControllerHelper
		{
			internal List<Controller> all = new List<Controller>();
			internal Controller lastActive;

			public IList<Controller> Controllers { get { return all; } }
			public int controllerCount { get { return all.Count; } }
			public int joystickCount { get { return Joysticks.Count; } }
			public IList<Joystick> Joysticks { get { var res = new List<Joystick>(); foreach (Controller c in all) if (c is Joystick j) res.Add(j); return res; } }
			public Keyboard Keyboard { get { foreach (Controller c in all) if (c is Keyboard k) return k; return null; } }
			public Mouse Mouse { get { foreach (Controller c in all) if (c is Mouse m) return m; return null; } }

			public IList<Controller> GetControllers(ControllerType type) { return all.FindAll(c => c.type == type); }
			public Controller GetController(ControllerType type, int id) { return all.Find(c => c.type == type && c.id == id); }
			public Controller GetLastActiveController() { return lastActive; }
		}

		public class MappingHelper
		{
			internal List<InputAction> actions = new List<InputAction>();

			public IList<InputAction> Actions { get { return actions; } }
			public InputAction GetAction(int actionId) { return actions.Find(a => a.id == actionId); }
			public InputAction GetAction(string actionName) { return actions.Find(a => a.name == actionName); }
		}

		// Host side: the program (or a test) feeding input. Each frame sees the held buttons plus the presses queued
		// before it began (a frame begins at the first input query of a new Time.frameCount, or at BeginFrame()).
		public static class Host
		{
			internal static int nextAutoId = 100000;

			// Starts over: players 0..3 ("Player0".."Player3") each with one joystick, a keyboard and a mouse
			// connected but unassigned, the System player, and no actions defined.
			public static void Reset()
			{
				players.list.Clear();
				controllers.all.Clear();
				controllers.lastActive = null;
				mapping.actions.Clear();
				nextAutoId = 100000;
				manual = false;
				lastFrame = -1;
				players.system = new Player(9999999, "SYSTEM", "System");
				for (int i = 0; i < 4; i++)
				{
					var p = new Player(i, "Player" + i, "Player " + (i + 1));
					players.list.Add(p);
					p.controllers.AddController(Add(new Joystick(), i, "Joystick " + (i + 1)), false);
				}
				Add(new Keyboard(), 0, "Keyboard");
				Add(new Mouse(), 0, "Mouse");
			}

			// Lets go of every button and axis (the engine's Host.Reset calls it).
			public static void ClearInput()
			{
				lastFrame = -1;
				foreach (Player p in players.AllPlayers) p.Clear();
			}

			// Names an action id, so that GetButton("Name") and GetButton(id) see the same button.
			public static InputAction DefineAction(int id, string name)
			{
				InputAction a = mapping.GetAction(name) ?? mapping.GetAction(id);
				if (a == null)
				{
					a = new InputAction();
					mapping.actions.Add(a);
				}
				a.id = id;
				a.name = name;
				a.descriptiveName = name;
				return a;
			}

			// The id of the action of that name (a new action if none has it yet)
			public static int Resolve(string action)
			{
				InputAction a = mapping.GetAction(action);
				return a != null ? a.id : DefineAction(nextAutoId++, action).id;
			}

			// Down during the next frame only (held that frame, released after).
			public static void Press(int playerId, string action) { Press(playerId, Resolve(action)); }
			public static void Press(int playerId, int actionId) { Get(playerId).queued.Add(actionId); }

			// Held from the next frame on, until Release.
			public static void Hold(int playerId, string action) { Hold(playerId, Resolve(action)); }
			public static void Hold(int playerId, int actionId) { Get(playerId).held.Add(actionId); }
			public static void Release(int playerId, string action) { Release(playerId, Resolve(action)); }
			public static void Release(int playerId, int actionId) { Get(playerId).held.Remove(actionId); }

			// Axis value kept until set again (0 to let go).
			public static void SetAxis(int playerId, string action, float value) { SetAxis(playerId, Resolve(action), value); }
			public static void SetAxis(int playerId, int actionId, float value) { Get(playerId).axes[actionId] = value; }

			// Optional: without calls to it, the state advances by itself on the first query of each engine frame
			// (Time.frameCount); once called, the host drives every frame with it.
			public static void BeginFrame()
			{
				manual = true;
				Advance();
			}

			static bool manual;
			static int lastFrame = -1;

			internal static void Sync()
			{
				if (manual || UnityEngine.Time.frameCount == lastFrame) return;
				Advance();
			}

			static void Advance()
			{
				lastFrame = UnityEngine.Time.frameCount;
				foreach (Player p in players.AllPlayers) p.Advance();
			}

			// Connects a new controller; assigned to the player when playerId >= 0.
			public static Controller Connect(ControllerType type, string name, int playerId = -1)
			{
				Controller c = type == ControllerType.Joystick ? new Joystick() : type == ControllerType.Keyboard ? new Keyboard() : type == ControllerType.Mouse ? new Mouse() : new Controller { type = type };
				int id = 0;
				foreach (Controller o in controllers.all) if (o.type == type && o.id >= id) id = o.id + 1;
				Add(c, id, name);
				if (playerId >= 0) Get(playerId).controllers.AddController(c, false);
				ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(c));
				return c;
			}

			public static void Disconnect(Controller controller)
			{
				var args = new ControllerStatusChangedEventArgs(controller);
				ControllerPreDisconnectEvent?.Invoke(args);
				foreach (Player p in players.AllPlayers) p.controllers.RemoveController(controller);
				controllers.all.Remove(controller);
				controller.isConnected = false;
				if (controllers.lastActive == controller) controllers.lastActive = null;
				ControllerDisconnectedEvent?.Invoke(args);
			}

			static Controller Add(Controller c, int id, string name)
			{
				c.id = id;
				c.name = name;
				c.hardwareName = name;
				c.isConnected = true;
				controllers.all.Add(c);
				return c;
			}

			static Player Get(int playerId)
			{
				Player p = players.GetPlayer(playerId);
				if (p == null) throw new ArgumentException("No Rewired player with id " + playerId);
				return p;
			}
		}
	}
}
