// Stand-in for Unity's MonoBehaviour: coroutines (run by Host's frame loop), Invoke/InvokeRepeating by name, print.
// The lifecycle messages (Awake, OnEnable, Start, Update, ...) are found by name and sent by Host.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, value == null ? -1 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = Host.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			return r is IEnumerator e ? Host.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.routine == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in Host.coroutines) if (c.owner == this) c.done = true; }

		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.PendingInvoke { owner = this, method = methodName, at = Time.s_Time + time, repeat = -1f });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.PendingInvoke { owner = this, method = methodName, at = Time.s_Time + time, repeat = repeatRate });
		public void CancelInvoke() { foreach (Host.PendingInvoke p in Host.invokes) if (p.owner == this) p.cancelled = true; }
		public void CancelInvoke(string methodName) { foreach (Host.PendingInvoke p in Host.invokes) if (p.owner == this && p.method == methodName) p.cancelled = true; }
		public bool IsInvoking() => Host.invokes.Exists(p => p.owner == this && !p.cancelled);
		public bool IsInvoking(string methodName) => Host.invokes.Exists(p => p.owner == this && p.method == methodName && !p.cancelled);

		public static void print(object message) => Debug.Log(message);
	}
}
