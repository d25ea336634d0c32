// The game's scenes as Unity would load them: objects created inactive, their serialized fields set as the scene
// holds them (missing art as blank placeholders), then activated. Each builder is public, so tests and tries can
// begin behind the licence guards by building a scene directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	public const string First = "Disclaimer";

	// Each scene's builder is the method of this class named as the scene (the game names its scenes by `Levels`)
	public static void Register()
	{
		Host.SceneBuilders[First] = Disclaimer;
		foreach (string scene in Enum.GetNames(typeof(Levels)))
		{
			MethodInfo builder = typeof(Scenes).GetMethod(scene, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
			if (builder != null)
			{
				Host.SceneBuilders[scene] = (Action)Delegate.CreateDelegate(typeof(Action), builder);
			}
		}
	}

	// The first scene: the licence guards, the services and the disclaimer
	public static void Disclaimer()
	{
		Services();
		Activate(Make("Validation", typeof(DateValidation), typeof(MACValidation)), go =>
		{
			DateValidation date = go.GetComponent<DateValidation>();
			date.expireDay = 31; date.expireMonth = 12; date.expireYear = 2019;
		});
		Activate(Canvas("Disclaimer", typeof(Disclaimer_PanelController)));
	}

	// GameManager with every service it names, and the Database with its setups
	public static void Services()
	{
		if (GameObject.Find("GameManager") != null)
		{
			return;
		}
		GameObject gm = Make("GameManager", typeof(GameManager), typeof(Assets), typeof(AudioListener), typeof(AudioManager), typeof(InputManager), typeof(GameSettings),
			typeof(GameTimer), typeof(LevelManager), typeof(ProfileManager), typeof(ServerDataManager), typeof(StatsManager),
			typeof(SocialClient), typeof(TextManager), typeof(TrialManager), typeof(Unlocker), typeof(MatchDefaultSettings), typeof(MatchSettings));
		Make("FPSCounter", gm.transform, typeof(UnityStandardAssets.Utility.FPSCounter));
		GameObject db = Make("Database", gm.transform, typeof(Database), typeof(CharactersSetup), typeof(InputsSetup), typeof(TeamsSetup), typeof(ItemsSetup),
			typeof(HeadsSetup), typeof(LevelsSetup), typeof(SpawnModelsSetup), typeof(TrialsSetup), typeof(MatchTypesSetup),
			typeof(StatsSetup), typeof(TitlesSetup), typeof(UnlockablesSetup));
		foreach (MonoBehaviour setup in db.GetComponents<MonoBehaviour>().Skip(1))
		{
			FillSetups(setup);
		}
		TrialsData(db);
		Transitions(gm);
		Activate(gm, go => { go.transform.Find("FPSCounter").gameObject.SetActive(false); go.GetComponent<ServerDataManager>().debugMode = true; MatchProfile(go.GetComponent<MatchDefaultSettings>().settingsProfile); });
		Activate(Make("LoadingSceneManager", typeof(LoadingSceneManager)));
	}

	public static void Intro()
	{
		GameObject canvas = Canvas("Intro");
		GameObject couch = Make("CouchLogo", canvas.transform, typeof(CouchLogo_PanelController));
		GameObject company = Make("CompanyLogo", canvas.transform, typeof(RectTransform), typeof(EasingController), typeof(CompanyLogo_PanelController));
		company.GetComponent<CompanyLogo_PanelController>().publisherLogoPanel = couch;
		Activate(canvas, go => { couch.SetActive(false); FixEasings(go); });
	}

	// The loading screen, kept under the LoadingSceneManager until the level has loaded (the services keep one already)
	public static void Loading()
	{
		LoadingSceneManager kept = UnityEngine.Object.FindObjectOfType<LoadingSceneManager>();
		GameObject manager = kept != null ? kept.gameObject : Activate(Make("LoadingSceneManager", typeof(LoadingSceneManager)));
		GameObject canvas = Activate(Canvas("Loading", typeof(UILoadingMatchController)), go => go.GetComponent<UILoadingMatchController>().loadingCanvas = go);
		canvas.transform.SetParent(manager.transform, false);
		MatchSettings match = MatchSettings.instance;
		Debug.Log("Loading " + match.levelSetup?.type + ": " + match.matchType + ", " + match.playerSetups.Count + " players in " + match.teams.GetTeamsWithPlayers().Count
			+ " teams, " + match.rounds + " rounds of " + match.winScore + " points, " + match.roundTime + ", head " + match.headSetup?.type
			+ ", start items " + match.numOfInitialItems + " " + match.initialItem + ", spawned items: "
			+ string.Join(" ", typeof(ItemSpawnerConfig).GetFields().Where(f => f.FieldType == typeof(bool) && (bool)f.GetValue(match.itemSpawnerConfig)).Select(f => f.Name)));
	}

	// ---- Unity's part: objects, serialized values, activation

	public static GameObject Make(string name, params Type[] components) => Make(name, null, components);

	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
			go.SetActive(true);
		}
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	public static GameObject Canvas(string name, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.AddComponent<Canvas>();
		return go;
	}

	// Fills what the scene file would hold, lets the builder set its values, then activates the object
	public static GameObject Activate(GameObject root, Action<GameObject> values = null)
	{
		foreach (Component c in root.GetComponentsInChildren<Component>(true).ToList())
		{
			Serialize(c, c.gameObject, 0);
		}
		values?.Invoke(root);
		root.SetActive(true);
		return root;
	}

	// What Unity's serializer gives a field the scene leaves unset: "" for strings, empty lists and arrays, instances of
	// serializable classes, and blank placeholder objects for missing art and UI parts
	static void Serialize(object target, GameObject owner, int depth)
	{
		for (Type t = target.GetType(); t != null && t.Assembly != typeof(Component).Assembly && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly;
				if (serialized && f.GetValue(target) == null)
				{
					f.SetValue(target, Blank(f.FieldType, f.Name, owner, depth));
				}
			}
		}
	}

	static object Blank(Type type, string name, GameObject owner, int depth)
	{
		if (type == typeof(string)) return "";
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		if (typeof(GameObject) == type) return Make(name, owner.transform);
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (type.Assembly != typeof(Component).Assembly || type.IsAbstract) return owner.transform.root.GetComponentInChildren(type, true);
			GameObject part = Make(name, owner.transform, type == typeof(Transform) ? new Type[0] : new[] { type });
			return part.GetComponent(type);
		}
		if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
		{
			ScriptableObject asset = ScriptableObject.CreateInstance(type);
			Serialize(asset, owner, depth + 1);
			return Named(asset, name);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			return type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null ? null : Named((UnityEngine.Object)Activator.CreateInstance(type), name);
		}
		if (depth < 4 && type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
		{
			object value = Activator.CreateInstance(type);
			Serialize(value, owner, depth + 1);
			return value;
		}
		return null;
	}

	static UnityEngine.Object Named(UnityEngine.Object asset, string name)
	{
		asset.name = name;
		return asset;
	}

	// A Database setup list holds one entry for each member of the enum its entries are looked up by
	static void FillSetups(MonoBehaviour setup)
	{
		foreach (FieldInfo f in setup.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
			FieldInfo key = item?.GetFields().OrderBy(k => k.Name.EndsWith("familyType") ? 1 : 0).FirstOrDefault(k => k.FieldType.IsEnum || k.Name == "playerId");
			if (key == null)
			{
				continue;
			}
			IList values = key.FieldType.IsEnum ? Enum.GetValues(key.FieldType) : Enumerable.Range(0, GameManager.MAX_PLAYERS).ToList();
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
			List<string> codes = new List<string>();
			foreach (object value in values)
			{
				string name = value.ToString();
				if (name == "None" || name == "Count" || name == "Max" || name == "Total" || list.Cast<object>().Any(e => key.GetValue(e).Equals(value)))
				{
					continue;
				}
				object entry = Activator.CreateInstance(item);
				Serialize(entry, setup.gameObject, 1);
				key.SetValue(entry, value);
				item.GetField("name")?.SetValue(entry, name);
				TextIds(entry, name, codes);
				list.Add(entry);
			}
			if (f.FieldType.IsArray)
			{
				Array array = Array.CreateInstance(item, list.Count);
				list.CopyTo(array, 0);
				f.SetValue(setup, array);
			}
			else
			{
				f.SetValue(setup, list);
			}
		}
	}

	// The entry's text ids in the game's style: a head's localizationId is its code (TextManager adds "HED_NAM_"/"HED_DSC_"),
	// the others are group, part and code, as "LVL_NAM_VLC" for the Vulcano level's nameTextId
	static void TextIds(object entry, string name, List<string> codes)
	{
		string code = null;
		foreach (FieldInfo f in entry.GetType().GetFields().Where(f => f.FieldType == typeof(string) && f.Name.EndsWith("Id")))
		{
			if (code == null) codes.Add(code = Code(name, codes));
			string part = f.Name.StartsWith("name") ? "NAM" : f.Name.StartsWith("title") ? "TIT" : "DSC";
			f.SetValue(entry, f.Name == "localizationId" ? code : Code(entry.GetType().Name.Replace("Setup", ""), null) + "_" + part + "_" + code);
		}
	}

	// Three letters for a name: its words' initials, then the last word without its vowels from the end ("DoubleKills" DKL,
	// "Vulcano" VLC, "Zeus" ZES),
	// a number added where another name of the list has them already
	static string Code(string name, List<string> used)
	{
		string digits = new string(name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
		string[] words = System.Text.RegularExpressions.Regex.Split(name.Substring(0, name.Length - digits.Length), "(?<!^)(?=[A-Z])");
		string last = words[words.Length - 1];
		for (int i = last.Length - 1; i > 0 && last.Length + words.Length > 4; i--)
		{
			if ("aeiou".IndexOf(last[i]) >= 0) last = last.Remove(i, 1);
		}
		string code = new string(words.Take(words.Length - 1).Select(w => w[0]).Concat(last).Take(3).ToArray()).ToUpper();
		for (int n = 2; used != null && used.Contains(code + digits); n++) code = code.Substring(0, 3) + n;
		return code + digits;
	}

	// Rewired action id for a typed name: the game's own action constants, or a number; -1 for another name
	public static int ActionId(string action)
	{
		if (int.TryParse(action, out int id))
		{
			return id;
		}
		foreach (Type t in new[] { typeof(Actions), typeof(ControllerButtons) })
		{
			FieldInfo f = t.GetField(action, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
			if (f != null) return (int)f.GetValue(null);
		}
		return Enum.TryParse(action, true, out GameInput input) ? (int)input : -1;
	}
}
