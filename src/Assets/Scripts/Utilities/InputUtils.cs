using UnityEngine;
using System.Collections.Generic;

using Rewired;

// Input queries over the Rewired players
public static class InputUtils
{
	// Mapped buttons

	public static bool IsAnyButtonDownForAnyPlayer()
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].GetAnyButtonDown())
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsButtonDownForAnyPlayer(int action)
	{
		Player player;
		return IsButtonDownForAnyPlayer(action, out player);
	}

	public static bool IsButtonDownForAnyPlayer(int action, out Player player)
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].GetButtonDown(action))
			{
				player = players[i];
				return true;
			}
		}
		player = null;
		return false;
	}

	public static bool IsButtonDownForAnyPlayer(string action)
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].GetButtonDown(action))
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsButtonDownForPlayer(string action, int playerId)
	{
		Player player = GetPlayer(playerId);
		return player != null && player.GetButtonDown(action);
	}

	public static bool IsButtonHeldForAnyPlayer(int action)
	{
		Player player;
		return IsButtonHeldForAnyPlayer(action, out player);
	}

	public static bool IsButtonHeldForAnyPlayer(int action, out Player player)
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].GetButton(action))
			{
				player = players[i];
				return true;
			}
		}
		player = null;
		return false;
	}

	public static bool IsButtonHeldForAnyPlayer(string action, out int playerId)
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].GetButton(action))
			{
				playerId = players[i].id;
				return true;
			}
		}
		playerId = -1;
		return false;
	}

	public static bool IsButtonHeldForPlayer(string action, int playerId)
	{
		Player player = GetPlayer(playerId);
		return player != null && player.GetButton(action);
	}

	// Fair mode is only accepted from joysticks, so keyboard users can't trigger it by accident
	public static bool IsFairModeHeldFromControllerForAnyPlayer(int action)
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].controllers.joystickCount > 0 && players[i].GetButton(action))
			{
				return true;
			}
		}
		return false;
	}

	// Hardware buttons, mapped or not

	public static bool IsAnyHardwareButtonDownForAnyPlayer()
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			foreach (Controller controller in players[i].controllers.Controllers)
			{
				if (controller.GetAnyButtonDown())
				{
					return true;
				}
			}
		}
		return false;
	}

	public static Vector2 GetAxis2D()
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			Vector2 axis = players[i].GetAxis2D(0, 1);
			if (axis != Vector2.zero)
			{
				return axis;
			}
		}
		return Vector2.zero;
	}

	// Controllers

	public static bool HasJoystick(int playerId)
	{
		Player player = GetPlayer(playerId);
		return player != null && player.controllers.joystickCount > 0;
	}

	// The keyboard player on the left side of the keyboard
	public static bool HasKeyboardWASD(int playerId)
	{
		Player player = GetPlayer(playerId);
		return player != null && player.controllers.hasKeyboard && !player.controllers.hasMouse;
	}

	// The keyboard player on the right side of the keyboard comes along with the mouse
	public static bool HasKeyboardArrows(int playerId)
	{
		Player player = GetPlayer(playerId);
		return player != null && player.controllers.hasMouse;
	}

	public static ControllerType GetControllerType(int playerId)
	{
		if (HasJoystick(playerId))
		{
			return ControllerType.Joystick;
		}
		if (HasKeyboardArrows(playerId))
		{
			return ControllerType.Mouse;
		}
		return ControllerType.Keyboard;
	}

	public static Player GetPlayerByController(Controller controller)
	{
		IList<Player> players = ReInput.players.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].controllers.ContainsController(controller.type, controller.id))
			{
				return players[i];
			}
		}
		return null;
	}

	static Player GetPlayer(int playerId)
	{
		if (playerId < 0)
		{
			return null;
		}
		return ReInput.players.GetPlayer(playerId);
	}
}
