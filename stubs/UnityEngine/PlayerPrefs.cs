// Stand-in for Unity's PlayerPrefs: int/float/string values kept in PlayerPrefs.json under
// Application.persistentDataPath, read on first use and written by Save (and when the application quits).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store store;
		static bool dirty;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Store S
		{
			get
			{
				if (store == null)
				{
					try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : null; }
					catch (JsonException) { store = null; }
					store = store ?? new Store();
				}
				return store;
			}
		}
		static void Set<T>(Dictionary<string, T> into, string key, T value)
		{
			DeleteKey(key);
			into[key] = value;
			dirty = true;
		}

		public static void SetInt(string key, int value) => Set(S.Ints, key, value);
		public static void SetFloat(string key, float value) => Set(S.Floats, key, value);
		public static void SetString(string key, string value) => Set(S.Strings, key, value);
		public static int GetInt(string key, int defaultValue = 0) => S.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => S.Floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.Strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => S.Ints.ContainsKey(key) || S.Floats.ContainsKey(key) || S.Strings.ContainsKey(key);
		public static void DeleteKey(string key) { dirty |= S.Ints.Remove(key) | S.Floats.Remove(key) | S.Strings.Remove(key); }
		public static void DeleteAll() { store = new Store(); dirty = true; }
		public static void Save()
		{
			if (store == null || !dirty) return;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
			dirty = false;
		}

		// Host.Reset: write what is pending and read the file again on next use.
		internal static void Unload() { Save(); store = null; }
	}
}
