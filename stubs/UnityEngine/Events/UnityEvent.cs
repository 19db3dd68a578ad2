// Stand-in for Unity's UnityEventBase and UnityEvent: runtime listeners that Invoke really calls, in the order added.
// Persistent calls (set in a prefab: target, method, optional argument) are called first, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call) { if (call != null) listeners.Add(call); }

		internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

		// A call on a destroyed target is skipped; without a fixed argument a one-argument method
		// gets the event's own argument.
		internal void InvokePersistent(object dynamicArgument)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				if (call.target == null) continue;
				MethodInfo m = call.Method();
				if (m == null) { Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name); continue; }
				object[] args = m.GetParameters().Length == 0 ? null : new[] { call.hasArgument ? call.argument : dynamicArgument };
				m.Invoke(call.target, args);
			}
		}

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
		public void Invoke() { InvokePersistent(null); foreach (UnityAction a in Calls<UnityAction>()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> a in Calls<UnityAction<T0>>()) a(arg0); }
	}
}

namespace UnityEngine.Events
{
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;

		public MethodInfo Method()
		{
			MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public);
			foreach (MethodInfo m in methods)
			{
				if (m.Name == methodName && m.GetParameters().Length == (hasArgument ? 1 : 0)) return m;
			}
			foreach (MethodInfo m in methods)
			{
				if (m.Name == methodName && m.GetParameters().Length <= 1) return m;
			}
			return null;
		}
	}
}
