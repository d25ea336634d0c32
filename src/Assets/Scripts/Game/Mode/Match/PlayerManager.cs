using UnityEngine;
using System.Collections.Generic;

// Keeps the players of the match and their teams
public class PlayerManager : MonoBehaviour
{
	internal List<PlayerController> players = new List<PlayerController>();

	private Dictionary<TeamColor, GameTeam> teams = new Dictionary<TeamColor, GameTeam>();


	internal void Add(PlayerController player)
	{
		if (players.Contains(player))
		{
			return;
		}

		players.Add(player);

		GameTeam team = GetTeam(player.teamColor);
		if (team == null)
		{
			team = new GameTeam(player.teamColor);
			foreach (GameTeam other in teams.Values)
			{
				team.AddEnemies(other);
			}
			teams.Add(player.teamColor, team);
		}

		team.AddPlayer(player);

		foreach (GameTeam other in teams.Values)
		{
			if (other != team)
			{
				other.AddEnemy(player);
			}
		}
	}


	internal void Remove(PlayerController player)
	{
		players.Remove(player);

		foreach (GameTeam team in teams.Values)
		{
			team.RemovePlayer(player);
			team.RemoveEnemy(player);
		}
	}


	internal GameTeam GetTeam(TeamColor teamColor)
	{
		GameTeam team = null;
		teams.TryGetValue(teamColor, out team);
		return team;
	}


	internal TeamColor GetTeamColor(string playerName)
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].playerName == playerName)
			{
				return players[i].teamColor;
			}
		}

		return TeamColor.None;
	}


	internal List<PlayerController> GetTeamPlayers(TeamColor teamColor)
	{
		GameTeam team = GetTeam(teamColor);
		return team != null ? team.players : new List<PlayerController>();
	}


	internal int GetNumberOfTeams()
	{
		int numOfTeams = 0;
		foreach (GameTeam team in teams.Values)
		{
			if (team.HasPlayers())
			{
				numOfTeams++;
			}
		}

		return numOfTeams;
	}


	internal int GetNumberOfPlayersInTeam(TeamColor teamColor)
	{
		return GetTeamPlayers(teamColor).Count;
	}


	internal int GetNumberOfAlivePlayers()
	{
		int alive = 0;
		for (int i = 0; i < players.Count; i++)
		{
			if (IsAlive(players[i]))
			{
				alive++;
			}
		}

		return alive;
	}


	// Returns the color of the only team with players alive, None if there are none or several
	internal TeamColor GetLastManStanding()
	{
		TeamColor standing = TeamColor.None;

		for (int i = 0; i < players.Count; i++)
		{
			if (!IsAlive(players[i]))
			{
				continue;
			}

			if (standing == TeamColor.None)
			{
				standing = players[i].teamColor;
			}
			else if (standing != players[i].teamColor)
			{
				return TeamColor.None;
			}
		}

		return standing;
	}


	internal bool AreAllRivalsDead(PlayerController player)
	{
		GameTeam team = GetTeam(player.teamColor);
		if (team == null)
		{
			return false;
		}

		for (int i = 0; i < team.enemies.Count; i++)
		{
			if (IsAlive(team.enemies[i]))
			{
				return false;
			}
		}

		return true;
	}


	internal bool AreOnlyPlayersFromOneTeamAlive()
	{
		return GetLastManStanding() != TeamColor.None || GetNumberOfAlivePlayers() == 0;
	}


	internal bool AreOnlyCPUPlayersAlive()
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (IsAlive(players[i]) && players[i].IsHuman())
			{
				return false;
			}
		}

		return true;
	}


	// Returns the minimum squared distance between alive players of different teams
	internal float GetMinSqrDistBetweenEnemies()
	{
		float minSqrDist = float.MaxValue;

		for (int i = 0; i < players.Count; i++)
		{
			if (!IsAlive(players[i]))
			{
				continue;
			}

			for (int j = i + 1; j < players.Count; j++)
			{
				if (!IsAlive(players[j]) || players[i].teamColor == players[j].teamColor)
				{
					continue;
				}

				float sqrDist = (players[i].model.position - players[j].model.position).sqrMagnitude;
				if (sqrDist < minSqrDist)
				{
					minSqrDist = sqrDist;
				}
			}
		}

		return minSqrDist;
	}


	internal void KillPlayer(PlayerNumber playerNumber)
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].playerNumber == playerNumber && IsAlive(players[i]))
			{
				players[i].characterHealth.Die(AttackedWith.None);
			}
		}
	}


	internal void KillAllPlayers()
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (IsAlive(players[i]))
			{
				players[i].characterHealth.Die(AttackedWith.None);
			}
		}
	}


	// Kills the enemies of the killer within the region and returns them in reachedPlayers
	internal void KillPlayersInsideRegion(PlayerController killer, AttackedWith attackedWith, Vector3 center, float sqrRadius, ref List<PlayerController> reachedPlayers)
	{
		reachedPlayers.Clear();

		for (int i = 0; i < players.Count; i++)
		{
			PlayerController player = players[i];
			if (player.teamColor == killer.teamColor || !IsAlive(player))
			{
				continue;
			}

			Vector3 offset = player.model.position - center;
			offset.y = 0f;
			if (offset.sqrMagnitude <= sqrRadius)
			{
				player.characterHealth.Die(killer, attackedWith);
				reachedPlayers.Add(player);
			}
		}
	}


	internal void RestartAllPlayers(RestartReason reason)
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].Restart(reason);
		}
	}


	internal void SetPlayersToFullControl()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].locomotionController.SetFullControl();
		}
	}


	internal void SetPlayersToPivotOnly()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].locomotionController.SetPivotOnlyControl();
		}
	}


	internal void DisablePlayersLocomotion()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].locomotionController.SetDisabledControl();
		}
	}


	// Every alive player but the owner stumbles away from the source
	internal void StumbleAllOtherPlayers(Vector3 source, PlayerController owner)
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i] != owner && IsAlive(players[i]))
			{
				players[i].locomotionController.RequestStumble(source, owner);
			}
		}
	}


	// Reverses the controls of the enemies of the specified team for some seconds
	internal void ReverseControls(TeamColor teamColor, float seconds)
	{
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].teamColor != teamColor)
			{
				players[i].locomotionController.ReverseControls(seconds);
			}
		}
	}


	internal void ShowPlayersUI()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].characterUI.ShowUI();
		}
	}


	internal void HidePlayersUI()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].characterUI.HideUI();
		}
	}


	internal void SetVibration(VibrationProfile vibrationProfile)
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].SetTimedVibration(vibrationProfile);
		}
	}


	internal void StopVibration()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].StopVibration();
		}
	}


	internal void NotifyUnpause()
	{
		for (int i = 0; i < players.Count; i++)
		{
			players[i].locomotionController.OnGameUnpaused();
		}
	}


	bool IsAlive(PlayerController player)
	{
		return player != null && player.characterHealth != null && player.characterHealth.IsAlive();
	}
}
