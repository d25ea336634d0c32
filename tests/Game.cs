// Test helpers: a fresh engine, a fresh save folder, the start's scenes, and the log
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly List<string> Errors = new List<string>();
	static bool hooked;

	// A new run of the game with an empty save folder (or the one given, to see what a restart finds)
	public static string Reset(string dataDir = null)
	{
		dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "omg-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Host.Reset();
		Host.LogToConsole = false;
		Environment.SetEnvironmentVariable("OMG_DATA_DIR", dataDir);
		Scenes.Register();
		Errors.Clear();
		if (!hooked)
		{
			hooked = true;
			Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) Errors.Add(text); };
		}
		return dataDir;
	}

	// Human players for the match, one in each team given, on pads 0, 1... (the standalone level adds a CPU otherwise)
	public static void Humans(params TeamColor[] colors)
	{
		Teams teams = new Teams();
		var players = new List<PlayerSetup>();
		foreach (TeamColor color in colors)
		{
			TeamData team = teams.teams.FirstOrDefault(t => t.teamSetup.teamColor == color) ?? teams.AddTeam(Database.instance.teams.GetTeamSetup(color));
			int n = players.Count;
			PlayerSetup player = new PlayerSetup(PlayerType.Human, (PlayerNumber)(n + 1), "P" + (n + 1), Database.instance.characters.characters[0],
				new InputSetup { playerId = n }, team.teamSetup, AIBehaviour.None, AILevel.Easy);
			team.AddPlayer(player);
			players.Add(player);
		}
		MatchSettings.instance.SetPlayers(players, teams);
	}

	// The player placed where the head is (the body round it): the physics step pushes them apart and finds them touching
	public static void AtHead(PlayerController player, Head head) => player.model.position = head.transform.position - Vector3.up;

	// The enemy placed in front of the player, in the sword's reach (the hitbox reaches 1.5 ahead)
	public static void InReach(PlayerController player, PlayerController enemy)
	{
		enemy.model.position = player.model.position + player.model.forward * 1.2f;
	}

	// Begins behind the licence guards: the services, then the scene
	public static void Load(string scene)
	{
		Scenes.Services();
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Host.RunFrames(2);
	}
}
