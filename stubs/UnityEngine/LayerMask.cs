// Stand-in for UnityEngine.LayerMask. Layers 0-7 are Unity's built-ins; a project layer name gets the next
// free index (8-31) the first time it is asked for, and keeps it for the run.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };

		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			lock (names)
			{
				int i = System.Array.IndexOf(names, name);
				if (i >= 0) return i;
				for (i = 8; i < 32; i++) if (names[i] == null) { names[i] = name; return i; }
				return -1;
			}
		}
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}
