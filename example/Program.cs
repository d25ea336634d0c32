// The start: does Unity's part and no more. Builds the game's first scene as Unity would load it (Scenes.cs),
// then runs frames until Application.Quit() or a frame limit. Lines typed on standard input press buttons:
// "0 SUBMIT" (or "0 9") presses that action for player 0 for one frame; "0 7 -1" (or "0 UIHorizontal -1") pushes
// that axis for one frame; "hold 0 RESET" / "hold 0 7 -1" keep a button or axis down until "release 0 RESET";
// "type ANA" types into the selected text field; "key F1" presses a keyboard key for one frame; "click Kill P2"
// clicks the active, interactable selectable of that name (the mouse); "wait 60" runs 60 frames first.
// An exception in a handler a line reaches is logged, as Unity logs it, and the frames go on.
// `dotnet run --project example -- Title` is a try that begins behind the licence guards: it builds the
// services and that scene directly, as the tests do.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : Scenes.First;
		int maxFrames = args.Length > 1 ? int.Parse(args[1]) : 60 * 60 * 10;
		Scenes.Register();
		if (scene != Scenes.First)
		{
			Scenes.Services();
		}
		SceneManager.LoadScene(scene);

		bool interactive = !System.Console.IsInputRedirected;
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => { string l; while ((l = System.Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true };
		reader.Start();

		int wait = 0;
		for (int frame = 0; frame < maxFrames && !Host.IsQuitting; frame++)
		{
			while (wait == 0 && (interactive ? lines.TryTake(out string line) : TakeScripted(lines, out line)))
			{
				wait = Apply(line);
			}
			if (wait > 0) wait--;
			Host.RunFrame();
			foreach ((int player, int axis) in pushed) ReInput.Host.SetAxis(player, axis, 0f);
			pushed.Clear();
			foreach (KeyCode key in keys) Input.SetKey(key, false);
			keys.Clear();
			if (interactive) Thread.Sleep((int)(Host.FrameTime * 1000));
		}
		System.Console.WriteLine(Host.IsQuitting ? "The game quit." : "Frame limit reached.");
		return 0;
	}

	static bool TakeScripted(BlockingCollection<string> lines, out string line)
	{
		line = null;
		return !lines.IsCompleted && lines.TryTake(out line, Timeout.Infinite);
	}

	static readonly System.Collections.Generic.List<(int, int)> pushed = new System.Collections.Generic.List<(int, int)>();
	static readonly System.Collections.Generic.List<KeyCode> keys = new System.Collections.Generic.List<KeyCode>();

	// Applies one typed line; returns the frames to run before the next line
	public static int Apply(string line)
	{
		try
		{
			return Take(line);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			return 1;
		}
	}

	// The action a typed word names: its id, a constant of the game's (Scenes.ActionId) or a Rewired action's name
	static int Action(string word)
	{
		int id = Scenes.ActionId(word);
		return id >= 0 ? id : ReInput.Host.Resolve(word);
	}

	static bool Value(string word, out float value)
	{
		return float.TryParse(word, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
	}

	static int Take(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 2 && parts[0] == "wait" && int.TryParse(parts[1], out int frames))
		{
			return frames;
		}
		if (parts.Length == 2 && parts[0] == "type")
		{
			GameObject selected = UnityEngine.EventSystems.EventSystem.current?.currentSelectedGameObject;
			UnityEngine.UI.InputField field = selected != null ? selected.GetComponent<UnityEngine.UI.InputField>() : null;
			if (field != null) field.text = parts[1];
			return 1;
		}
		if (parts.Length == 2 && parts[0] == "key" && Enum.TryParse(parts[1], true, out KeyCode key))
		{
			Input.SetKey(key, true);
			keys.Add(key);
			return 1;
		}
		if (parts.Length > 1 && parts[0] == "click")
		{
			// the mouse pressed and let go over it, as the event system sends it
			string name = line.Trim().Substring(6).Trim();
			UnityEngine.UI.Selectable target = Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>(), s => s.name == name && s.IsActive() && s.IsInteractable());
			if (target != null)
			{
				var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = target.gameObject, clickCount = 1 };
				UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
				UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
				UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
			}
			return 1;
		}
		if (parts.Length == 3 && int.TryParse(parts[0], out int axisPlayer) && Value(parts[2], out float value))
		{
			int axis = Action(parts[1]);
			ReInput.Host.SetAxis(axisPlayer, axis, value);
			pushed.Add((axisPlayer, axis));
			return 1;
		}
		if ((parts.Length == 3 || parts.Length == 4) && (parts[0] == "hold" || parts[0] == "release") && int.TryParse(parts[1], out int holder))
		{
			int id = Action(parts[2]);
			if (parts.Length == 4 && Value(parts[3], out float held)) ReInput.Host.SetAxis(holder, id, held);
			else if (parts[0] == "hold") ReInput.Host.Hold(holder, id);
			else { ReInput.Host.Release(holder, id); ReInput.Host.SetAxis(holder, id, 0f); }
			return 1;
		}
		if (parts.Length == 2 && int.TryParse(parts[0], out int player))
		{
			ReInput.Host.Press(player, Action(parts[1]));
			return 1;
		}
		if (parts.Length > 0)
		{
			Debug.LogWarning("Type \"<player> <action>\" (for instance \"0 SUBMIT\") or \"wait <frames>\"");
		}
		return 0;
	}
}
