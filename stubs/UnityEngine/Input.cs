// Stand-in for Unity's legacy Input and KeyCode: reads state the host sets (SetKey, mousePosition), default nothing pressed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Space = 32, A = 97, D = 100, E = 101, S = 115, W = 119, Delete = 127,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, LeftShift = 304, Escape = 27
	}

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get; set; }

		// Host side: press or release a key; GetKeyDown answers true in the frame of the press (the next frame when
		// pressed between frames).
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (!pressed) held.Remove(key);
			else if (!held.ContainsKey(key)) held[key] = Host.InFrame ? Time.frameCount : Time.frameCount + 1;
		}

		public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }

		public static bool GetKeyDown(KeyCode key) { int f; return held.TryGetValue(key, out f) && f == Time.frameCount; }
	}
}
