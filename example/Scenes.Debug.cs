// The level scene's debug tools, under its GUI object: the DebugController (F1 shows the tools), the debug menu with
// its buttons wired to DebugMenu as the scene's inspector wires them, the console window with its filters, the
// ragdoll spawner (E), and the debug cameras the menu switches to. A click on a console row shows its stack trace.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void DebugTools(Transform parent)
	{
		GameObject tools = Make("DebugController", typeof(DebugController));
		tools.transform.SetParent(parent, false);

		GameObject menuObject = Make("DebugMenu", tools.transform, typeof(RectTransform), typeof(DebugMenu), typeof(DebugFilter));
		DebugMenu menu = menuObject.GetComponent<DebugMenu>();
		menu.debugInfo = Make("DebugInfo", menuObject.transform, typeof(Text)).GetComponent<Text>();
		DebugButton(menuObject, "Fly camera", menu.OnCameraFlying);
		DebugButton(menuObject, "Player camera", menu.OnCameraPlayer);
		DebugButton(menuObject, "Turnaround camera", menu.OnCameraPlayerTurnaround);
		DebugButton(menuObject, "Normal camera", menu.OnCameraNormal);
		foreach (TeamColor team in new[] { TeamColor.Red, TeamColor.Blue, TeamColor.Green, TeamColor.Yellow, TeamColor.Max })
		{
			DebugButton(menuObject, "Team message " + (team == TeamColor.Max ? "all" : team.ToString()), () => menu.OnTeamMessage((int)team));
		}
		DebugButton(menuObject, "Point Red", () => menu.OnScorePointRedTeam(1));
		DebugButton(menuObject, "Point Blue", () => menu.OnScorePointBlueTeam(1));
		DebugButton(menuObject, "Kill all", () => menu.OnClickKillPlayer(0));
		foreach (PlayerNumber player in Enum.GetValues(typeof(PlayerNumber)))
		{
			DebugButton(menuObject, "Kill " + player, () => menu.OnClickKillPlayer((int)player));
		}
		DebugButton(menuObject, "Reset stats and achievements", menu.OnClickResetStatsAndAchievements);
		DebugButton(menuObject, "Hide GUI", menu.OnHideGUI);

		GameObject consoleObject = Make("Console", tools.transform, typeof(RectTransform), typeof(Console), typeof(DebugFilter));
		Console console = consoleObject.GetComponent<Console>();
		GameObject entry = Host.CreatePrefab("LogEntry_Panel");
		entry.AddComponent<RectTransform>();
		entry.AddComponent<Image>();
		entry.AddComponent<Button>();
		entry.AddComponent<LogEntryClick>();
		LogEntry_Data row = entry.AddComponent<LogEntry_Data>();
		row.messageText = Host.CreatePrefab("Message", entry.transform).AddComponent<Text>();
		row.occurrencesText = Host.CreatePrefab("Occurrences", entry.transform).AddComponent<Text>();
		console.LogEntry_Panel_Prefab = entry;
		console.scrollbar = Make("Scrollbar", consoleObject.transform, typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
		console.stacktraceText = Make("Stacktrace", consoleObject.transform, typeof(Text)).GetComponent<Text>();
		consoleObject.AddComponent<ShownLog>().texts = new[] { console.stacktraceText }; // the stack trace a click shows, logged
		console.errorsToggle = DebugToggle(consoleObject, "Errors", console.OnFilterToggled);
		console.infoToggle = DebugToggle(consoleObject, "Info", console.OnFilterToggled);
		console.warningsToggle = DebugToggle(consoleObject, "Warnings", console.OnFilterToggled);
		DebugButton(consoleObject, "Clear", console.OnClearClicked);

		// E drops a ragdoll in a team's colour over the level
		RagdollSpawner ragdolls = Make("RagdollSpawner", tools.transform, typeof(RagdollSpawner), typeof(DebugFilter)).GetComponent<RagdollSpawner>();
		ragdolls.ragdollPrefab = RagdollPrefab();
		ragdolls.colors = Database.instance.teams.teams.Select(t => (Color)t.color).ToList();

		Activate(tools);

		// The debug menu's cameras, beside the level's main camera, off until a button shows one
		CameraController cameras = parent.root.GetComponentInChildren<CameraController>(true);
		if (cameras != null)
		{
			cameras.flyCamera = DebugCamera(cameras, "FlyCamera", typeof(FlyCam));
			cameras.playerCamera = DebugCamera(cameras, "PlayerCamera", typeof(PlayerCameraController));
			cameras.playerTurnAroundCamera = DebugCamera(cameras, "PlayerTurnAroundCamera", typeof(PlayerTurnAroundCamera));
		}
	}

	static Camera DebugCamera(CameraController cameras, string name, Type controller)
	{
		GameObject go = Make(name, cameras.transform, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.DepthOfField), controller);
		go.SetActive(false);
		return go.GetComponent<Camera>();
	}

	static void DebugButton(GameObject parent, string label, UnityEngine.Events.UnityAction onClick)
	{
		GameObject go = Make(label, parent.transform, typeof(Image), typeof(Button));
		Make("Text", go.transform, typeof(Text)).GetComponent<Text>().text = label;
		go.GetComponent<Button>().onClick.AddListener(onClick);
	}

	static Toggle DebugToggle(GameObject parent, string label, UnityEngine.Events.UnityAction onToggled)
	{
		GameObject go = Make(label, parent.transform, typeof(Image), typeof(Toggle));
		Make("Text", go.transform, typeof(Text)).GetComponent<Text>().text = label;
		Toggle toggle = go.GetComponent<Toggle>();
		toggle.isOn = true;
		toggle.onValueChanged.AddListener(on => onToggled());
		return toggle;
	}
}

// The console row prefab's button calls its row's LogEntry_Data.OnClick, as the prefab's persistent listener does (a
// clone's UnityEvents start empty here, so each row adds it)
public class LogEntryClick : MonoBehaviour
{
	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(GetComponent<LogEntry_Data>().OnClick);
	}
}
