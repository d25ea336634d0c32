// Stand-in for Unity's ScriptableObject: a data object; CreateInstance sends Awake and OnEnable as Unity does.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject() { Host.scriptables.Add(this); }

		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)NewInstance(type);
			Host.Call(so, Host.MsgsOf(type).Awake);
			Host.Call(so, Host.MsgsOf(type).OnEnable);
			return so;
		}
	}
}
