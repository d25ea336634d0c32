/*
 * Controls which Rewired controller map categories are enabled for each game phase, and tracks
 * which players drive the menus. RefreshMainControllers rebuilds two lists from Rewired's players:
 * main players, who own the first joystick and the first keyboard, and keyboard players, who own
 * the first keyboard and the first mouse. ApplyMapping disables every map, enables the categories
 * for the requested phase and records that phase, so a controller connection can rebuild the lists
 * and replay it. Rewired's connect, disconnect and pre-disconnect events are logged, handled, then
 * re-raised as this class's own events, and GetGlyph turns an action name into a joystick sprite.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using Rewired;

public class InputManager : MonoBehaviour
{
	internal delegate void ControllerConnectedCallback();
	internal delegate void ControllerDisconnectedCallback();
	internal delegate void ControllerPreDisconnectedCallback(int playerId);

	/// <summary>
	/// Raised after the main player lists are rebuilt and the last mapping is replayed, so handlers
	/// see the updated state.
	/// </summary>
	internal event ControllerConnectedCallback ControllerConnected;
	internal event ControllerDisconnectedCallback ControllerDisconnected;
	/// <summary>
	/// Raised from Rewired's pre-disconnect event with the owning player's id, or -1 when no player
	/// holds the controller.
	/// </summary>
	internal event ControllerPreDisconnectedCallback ControllerPreDisconnected;

	public ControllerGlyphs controllerGlyphs;

	/// <summary>
	/// Last type passed to ApplyMapping, replayed when a controller connects. Awake applies menu
	/// maps without storing them, so until the first ApplyMapping call this keeps the enum's
	/// default value.
	/// </summary>
	private MappingType lastMapping;
	/// <summary>
	/// -1 means no particular player; only the pause mapping reads it.
	/// </summary>
	private int lastMappingPlayerId = -1;
	/// <summary>
	/// Players whose input drives the UI: the owner of the first joystick and the owner of the
	/// first keyboard found. A player owning both appears twice.
	/// </summary>
	private List<Rewired.Player> mainPlayers = new List<Rewired.Player>();
	/// <summary>
	/// Owners of the first keyboard and first mouse, given menu maps when a player without a
	/// joystick pauses.
	/// </summary>
	private List<Rewired.Player> keyboardPlayers = new List<Rewired.Player>();


	void Awake()
	{
		// These are static Rewired events, so OnDestroy must remove the same handlers or they keep
		// firing on a destroyed component.
		Rewired.ReInput.ControllerConnectedEvent += OnControllerConnected;
		Rewired.ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
		Rewired.ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;

		// The lists must be filled before menu maps are enabled per main player.
		RefreshMainControllers();
		ApplyMenuMappingsForMainController();
	}


	void OnDestroy()
	{
		Rewired.ReInput.ControllerConnectedEvent -= OnControllerConnected;
		Rewired.ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
		Rewired.ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;
	}


	void OnControllerConnected(Rewired.ControllerStatusChangedEventArgs args)
	{
		Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);

		// A new controller can change who owns the first joystick or keyboard, so the lists are
		// rebuilt before the stored phase is reapplied, which also sets the maps of the player now
		// holding the new controller.
		RefreshMainControllers();
		LoadLastMapping();

		if (ControllerConnected != null)
		{
			ControllerConnected();
		}
	}


	void OnControllerDisconnected(Rewired.ControllerStatusChangedEventArgs args)
	{
		Debug.Log("A controller was disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);

		RefreshMainControllers();

		// Only the main-menu phase enables maps per main player, so only it is reapplied after the
		// lists change; other phases keep their current maps.
		if (lastMapping == MappingType.MenuMain)
		{
			ApplyMapping(MappingType.MenuMain);
		}

		if (ControllerDisconnected != null)
		{
			ControllerDisconnected();
		}
	}


	void OnControllerPreDisconnect(Rewired.ControllerStatusChangedEventArgs args)
	{
		Debug.Log("A controller is being disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);

		int playerId = -1;
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();

		// The first player holding the controller wins; with no match, handlers receive -1.
		for (int i = 0; i < allPlayers.Count; i++)
		{
			if (allPlayers[i].controllers.ContainsController(args.controllerType, args.controllerId))
			{
				playerId = allPlayers[i].id;
				Debug.Log("Player with id " + playerId + " is being disconnected");
				break;
			}
		}

		if (ControllerPreDisconnected != null)
		{
			ControllerPreDisconnected(playerId);
		}
	}


	// Applies Rewired mapping of specified type
	internal void ApplyMapping(MappingType type, int playerId = -1)
	{
		// Every branch starts by disabling all maps of all players, so only the chosen phase's
		// categories remain. Types with no case, such as Menu or FairMode, change no maps but are
		// still stored.
		switch (type)
		{
		case MappingType.Combat:
			ApplyCombatMappings();
			break;
		case MappingType.PausePlayer:
			ApplyPauseMenuMappings(playerId);
			break;
		case MappingType.PlayerSelect:
			ApplyPlayerSelectMappings();
			break;
		case MappingType.MatchResults:
			ApplyMatchResultsMappings();
			break;
		case MappingType.MenuMain:
			ApplyMenuMappingsForMainController();
			break;
		}

		// Stored after applying so a controller connection replays the same phase with the same
		// player id.
		StoreLastMapping(type, playerId);
	}


	// Returns a glyph corresponding to the last active controller glyph for the mapping with the specified name
	internal Sprite GetGlyph(int playerId, string actionName, bool colored = false)
	{
        return GetGlyph(ReInput.players.GetPlayer(playerId), actionName, colored);
	}


	// Returns true if controller of player with specified id is playing
	internal bool IsPlaying(int playerId)
	{
		return ReInput.players.GetPlayer(playerId).isPlaying;
	}


	internal void InitializeInstance()
	{
	}


	// Returns true if any button is pressed for any player dealing with the UI
	internal bool IsAnyButtonDownForMainPlayer()
	{
		for (int i = 0; i < mainPlayers.Count; i++)
		{
			if (mainPlayers[i].GetAnyButtonDown() == true)
			{
				return true;
			}
		}

		return false;
	}


	// Returns true if button is pressed for any player dealing with the UI
	internal bool IsButtonDownForMainPlayer(int action)
	{
		for (int i = 0; i < mainPlayers.Count; i++)
		{
			if (mainPlayers[i].GetButtonDown(action) == true)
			{
				return true;
			}
		}

		return false;
	}


	// Returns the player id of the first main player with joystick or first main player if there is any, the id of the first player otherwise
	internal int GetPlayerIdForMainWithJoystick()
	{
		// Example: with main players [0, 1] where only player 1 has a joystick, the result is 1;
		// with [0] alone and no joystick it is 0; with no main players it is -1.
		int playerId = -1;

		for (int i = 0; i < mainPlayers.Count; i++)
		{
			if (InputUtils.HasJoystick(mainPlayers[i].id))
			{
				playerId = mainPlayers[i].id;
				break;
			}
		}

		if (playerId == -1 && mainPlayers.Count > 0)
		{
			playerId = mainPlayers[0].id;
		}

		return playerId;
	}


	void ApplyCombatMappings()
	{
		EnableAllMappings(false);
		EnableCombatMapping();
	}


	void ApplyMatchResultsMappings()
	{
		EnableAllMappings(false);
		EnableMatchResultsMapping();
		// FairMode maps stay on in match results, player select and the main menu, while combat
		// enables only Combat maps.
		EnableFairModeMapping();
	}


	void ApplyMenuMappingsForMainController()
	{
		EnableAllMappings(false);
		EnableFairModeMapping();
		EnableMenuMappingForMainControllers();
	}


	[Obsolete]
	void ApplyPauseMenuMappings(int playerId)
	{
		EnableAllMappings(false);

		// A player without a joystick gets menu maps on every keyboard and mouse owner, since
		// those devices may belong to different players; a joystick player gets them on their own
		// controllers only.
		if (InputUtils.HasJoystick(playerId) == false)
		{
			for (int i = 0; i < keyboardPlayers.Count; i++)
			{
				EnableMenuMapping(keyboardPlayers[i]);
			}
		}
		else
		{
            Rewired.Player player = ReInput.players.GetPlayer(playerId);
			EnableMenuMapping(player);
		}
	}


	void ApplyPlayerSelectMappings()
	{
		EnableAllMappings(false);
		EnablePlayerSelectMapping();
		EnableFairModeMapping();
	}


	// Enables or disables all player mappings
	void EnableAllMappings(bool enable = true)
	{
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();

		for (int i = 0; i < allPlayers.Count; i++)
		{
			allPlayers[i].controllers.maps.SetAllMapsEnabled(enable);
		}
	}


	void EnableAllMappings(Rewired.Player player, bool enable = true)
	{
		player.controllers.maps.SetAllMapsEnabled(enable);
	}


	// Enables or disables Combat mapping of all players
	void EnableCombatMapping(bool enable = true)
	{
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();
		for (int i = 0; i < allPlayers.Count; i++)
		{
			// Category names come from MappingType.ToString, so each enum name used here must
			// match a Rewired map category exactly.
			allPlayers[i].controllers.maps.SetMapsEnabled(enable, MappingType.Combat.ToString());
		}
	}


	// Enables or disables FairMode mapping of all players
	void EnableFairModeMapping(bool enable = true)
	{
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();
		for (int i = 0; i < allPlayers.Count; i++)
		{
			allPlayers[i].controllers.maps.SetMapsEnabled(enable, MappingType.FairMode.ToString());
		}
	}


	// Enables or disables PlayerSelect mapping of all players
	void EnablePlayerSelectMapping(bool enable = true)
	{
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();
		for (int i = 0; i < allPlayers.Count; i++)
		{
			allPlayers[i].controllers.maps.SetMapsEnabled(enable, MappingType.PlayerSelect.ToString());
		}
	}


	// Enables or disables MatchResults mapping of all players
	void EnableMatchResultsMapping(bool enable = true)
	{
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();
		for (int i = 0; i < allPlayers.Count; i++)
		{
			allPlayers[i].controllers.maps.SetMapsEnabled(enable, MappingType.MatchResults.ToString());
		}
	}


	// Enables or disables Menu mapping of all players
	void EnableMenuMapping(bool enable = true)
	{
		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();
		for (int i = 0; i < allPlayers.Count; i++)
		{
			allPlayers[i].controllers.maps.SetMapsEnabled(enable, MappingType.Menu.ToString());
		}
	}


	void EnableMenuMapping(Rewired.Player player, bool enable = true)
	{
		player.controllers.maps.SetMapsEnabled(enable, MappingType.Menu.ToString());
	}


	// Enables 'Menu' category maps for all main players
	void EnableMenuMappingForMainControllers()
	{
		for (int i = 0; i < mainPlayers.Count; i++)
		{
			mainPlayers[i].controllers.maps.SetMapsEnabled(true, MappingType.Menu.ToString());
		}
	}


	// Lists all categories of enabled maps for specified player
	void ListEnabledMaps(Rewired.Player player)
	{
		// Debug helper: logs every map of the player, enabled or not, by category id.
		foreach (var map in player.controllers.maps.GetAllMaps())
		{
			Debug.Log("Map " + map.categoryId + " for player: " + player.id + " is enabled: " + map.enabled);
		}
	}


	void RefreshMainControllers()
	{
		// Each flag lets only the first controller of its type, in player order, be taken; a
		// player enters a list once per device type it wins.
		bool joystickAdded = false;
		bool keyboardAdded = false;
		bool mouseAdded = false;

		mainPlayers.Clear();
		keyboardPlayers.Clear();

		IList<Rewired.Player> allPlayers = ReInput.players.GetPlayers();

		for (int pIndex = 0; pIndex < allPlayers.Count; pIndex++)
		{
			foreach (Rewired.Controller controller in allPlayers[pIndex].controllers.Controllers)
			{
				ControllerType type = controller.type;

				if (joystickAdded == false && type == ControllerType.Joystick)
				{
					Debug.Log("Main Player id: " + allPlayers[pIndex].id);
					mainPlayers.Add(allPlayers[pIndex]);
					joystickAdded = true;
				}
				else if (keyboardAdded == false && type == ControllerType.Keyboard)
				{
					mainPlayers.Add(allPlayers[pIndex]);
					keyboardPlayers.Add(allPlayers[pIndex]);
					keyboardAdded = true;
				}
				else if (mouseAdded == false && type == ControllerType.Mouse)
				{
					keyboardPlayers.Add(allPlayers[pIndex]);
					mouseAdded = true;
				}
			}

			// Stops once all three device types have owners; remaining players are not scanned.
			if (joystickAdded == true && keyboardAdded == true && mouseAdded == true)
			{
				return;
			}
		}
	}


	Sprite GetGlyph(Rewired.Player p, string actionName, bool colored)
	{
		Controller controller = p.controllers.GetLastActiveController();

		// The last active controller may be undefined. Let's set a default.
		if (controller == null)
		{
			if (p.controllers.joystickCount > 0)
			{
				// Player has a joystick. Use it as a default to find glyphs.
				controller = p.controllers.Joysticks[0];
			}
			else
			{
				// Player has no joystick. Use the keyboard as a default to find glyphs.
				controller = p.controllers.Keyboard;
			}
		}

		// Get the action
		InputAction action = null;

		// A null or empty name leaves action null, so ShowGlyphHelp returns null.
		if (!string.IsNullOrEmpty(actionName))
		{
			action = ReInput.mapping.GetAction(actionName);
		}

		return ShowGlyphHelp(p, controller, action, colored);
	}


	Sprite ShowGlyphHelp(Rewired.Player p, Controller controller, InputAction action, bool colored)
	{
		if (p == null || controller == null || action == null)
		{
			return null;
		}

		// No binding for the action on this controller yields null.
		ActionElementMap aem = p.controllers.maps.GetFirstElementMapWithAction(controller, action.id, true);
		if (aem == null)
		{
			return null;
		}

		// Only joysticks have glyphs; keyboard or mouse bindings return null even when found.
		if (controller.type != ControllerType.Joystick)
		{
			return null;
		}

		// The lookup key is the joystick's hardware type GUID, the bound element id, its axis
		// range and the colored flag.
		Sprite sprite = controllerGlyphs.GetGlyph((controller as Joystick).hardwareTypeGuid, aem.elementIdentifierId, aem.axisRange, colored);
		if (sprite == null)
		{
			return null;
		}
		else
		{
			return sprite;
		}
	}


	// Loads the last applied mapping
	void LoadLastMapping()
	{
		// Goes through ApplyMapping, which stores the same type and id again.
		ApplyMapping(lastMapping, lastMappingPlayerId);
	}


	// Stores the specified mapping along with player id
	void StoreLastMapping(MappingType type, int playerId)
	{
		lastMapping = type;
		lastMappingPlayerId = playerId;
	}
}
