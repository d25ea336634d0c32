// Stand-in for the SteamManager component of the Steamworks.NET sample: starts the SteamAPI stand-in in Awake, runs
// its callbacks in Update and shuts it down in OnDestroy. Initialized tells whether the Steam API is up.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get { return SteamAPI.running; } }

	void Awake()
	{
		if (!SteamAPI.running)
			SteamAPI.Init();
	}

	void Update()
	{
		if (SteamAPI.running)
			SteamAPI.RunCallbacks();
	}

	void OnDestroy()
	{
		if (SteamAPI.running)
			SteamAPI.Shutdown();
	}
}
