// Stand-in for Unity's Resources and TextAsset. Load reads <Application.dataPath>/Resources/<path>.<ext> for text
// assets; GameObjects (and their components) come from Host.Prefabs; other asset types (textures, sprites, clips...)
// are blank placeholder instances, one per path and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes => m_Bytes;
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if ((wantsObject || type == typeof(Object)) && Host.Prefabs.TryGetValue(path, out GameObject prefab) && prefab)
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
			if (wantsObject) return null;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string basePath = Path.Combine(Application.dataPath, "Resources", path);
				foreach (string ext in textExtensions)
					if (File.Exists(basePath + ext))
						return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) };
				return null;
			}
			if (cache.TryGetValue((path, type), out Object o) && o) return o;
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			o = (Object)Activator.CreateInstance(type);
			o.name = Path.GetFileName(path);
			return cache[(path, type)] = o;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			var l = new List<T>();
			foreach (Object o in Host.Find(typeof(T), true)) l.Add((T)o);
			foreach (Object o in cache.Values) if (o is T t && o) l.Add(t);
			return l.ToArray();
		}
	}
}
