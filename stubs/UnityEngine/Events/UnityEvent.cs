// Stand-in for Unity's UnityEventBase and UnityEvent: runtime listeners that Invoke really calls, in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call) { if (call != null) listeners.Add(call); }
		internal void Remove(Delegate call)
		{
			if (call != null) listeners.RemoveAll(d => d.Target == call.Target && d.Method == call.Method);
		}
		public void RemoveAllListeners() { listeners.Clear(); }

		// As in Unity: the list is taken when Invoke starts, and a listener on a destroyed Object is skipped.
		internal List<T> Calls<T>() where T : Delegate
		{
			List<T> calls = new List<T>();
			foreach (Delegate d in listeners)
			{
				Object target = d.Target as Object;
				if (!ReferenceEquals(target, null) && target == null) continue;
				calls.Add((T)d);
			}
			return calls;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction a in Calls<UnityAction>()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls<UnityAction<T0>>()) a(arg0); }
	}
}
