using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class ProfileManager : MonoBehaviour
{
	const string PROFILES_FILENAME = "/profiles.dat";

	private List<ProfileData> profiles = new List<ProfileData>();


	internal void InitializeInstance()
	{
		Load();
	}


	internal bool HasProfile(string name, bool ignoreCase = false)
	{
		return GetProfile(name, ignoreCase) != null;
	}


	internal bool HasProfiles()
	{
		return profiles.Count > 0;
	}


	internal ProfileData GetProfile(string name, bool ignoreCase = false)
	{
		StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

		for (int i = 0; i < profiles.Count; i++)
		{
			if (string.Equals(profiles[i].name, name, comparison))
			{
				return profiles[i];
			}
		}

		return null;
	}


	// Fills the list with the profiles, the temporary ones only if asked
	internal void GetProfiles(ref List<ProfileData> result, bool includeTemporary = true)
	{
		result.Clear();

		for (int i = 0; i < profiles.Count; i++)
		{
			if (includeTemporary || !profiles[i].temporary)
			{
				result.Add(profiles[i]);
			}
		}
	}


	internal int GetCntProfiles(bool includeTemporary = true)
	{
		int count = 0;

		for (int i = 0; i < profiles.Count; i++)
		{
			if (includeTemporary || !profiles[i].temporary)
			{
				count++;
			}
		}

		return count;
	}


	// Adds the profile, or replaces the one with the same name, and stores all of them
	internal void Save(ProfileData profile)
	{
		ProfileData existing = GetProfile(profile.name);
		if (existing != null)
		{
			profiles[profiles.IndexOf(existing)] = profile;
		}
		else
		{
			profiles.Add(profile);
		}

		SaveAll();
	}


	internal void SaveAll()
	{
		StringBuilder data = new StringBuilder("[");

		for (int i = 0; i < profiles.Count; i++)
		{
			ProfileData profile = profiles[i];
			if (profile.temporary)
			{
				continue;
			}

			JSONObject profileData = new JSONObject(JSONObject.Type.OBJECT);
			profileData.AddField("name", profile.name);
			profileData.AddField("type", (int)profile.type);
			profileData.AddField("stats", JSONBuilder.PackStats(profile.stats));

			if (data.Length > 1)
			{
				data.Append(",");
			}
			data.Append(profileData.ToString());
		}

		data.Append("]");

		DiskUtils.Write(GetFilePath(), data.ToString());
	}


	// Renames the profile and changes its character, keeping its stats
	internal void ModifyProfile(string profileName, ProfileData modified)
	{
		ProfileData profile = GetProfile(profileName);
		if (profile == null)
		{
			Save(modified);
			return;
		}

		profile.name = modified.name;
		profile.type = modified.type;
		profile.stats.playerName = modified.name;

		SaveAll();
	}


	internal void DeleteAndSave(string profileName)
	{
		ProfileData profile = GetProfile(profileName);
		if (profile != null)
		{
			profiles.Remove(profile);
			SaveAll();
		}
	}


	// Makes every profile available again for selection
	internal void ResetSelected()
	{
		for (int i = 0; i < profiles.Count; i++)
		{
			profiles[i].selected = false;
		}
	}


	void Load()
	{
		profiles.Clear();

		string data;
		if (!DiskUtils.Read(GetFilePath(), out data) || string.IsNullOrEmpty(data))
		{
			return;
		}

		try
		{
			JSONObject profilesData = new JSONObject(data, -2, false, false);
			if (!profilesData.IsArray)
			{
				Debug.LogError("Profiles file contains invalid data.");
				return;
			}

			for (int i = 0; i < profilesData.list.Count; i++)
			{
				JSONObject profileData = profilesData.list[i];
				if (!profileData.HasField("name"))
				{
					continue;
				}

				string name = profileData["name"].str;
				CharacterType type = profileData.HasField("type") ? (CharacterType)(int)profileData["type"].n : CharacterType.None;

				ProfileData profile = new ProfileData(name, type);
				if (profileData.HasField("stats"))
				{
					profile.stats = JSONBuilder.UnpackStats(name, profileData["stats"]);
				}

				profiles.Add(profile);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Error reading profiles file: " + ex.Message);
		}
	}


	string GetFilePath()
	{
		return Application.persistentDataPath + PROFILES_FILENAME;
	}
}
