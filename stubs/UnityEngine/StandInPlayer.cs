// Stand-in for Unity's player loop: Awake/OnEnable on activation, Start before the first Update,
// Update, coroutines, LateUpdate, end-of-frame coroutines, OnDisable/OnDestroy and Destroy at the
// end of the frame. The host (player or test) calls Frame() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandInPlayer
	{
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static string pendingScene;
		internal static AsyncOperation pendingSceneOperation;

		/// <summary>Raised when a scene is loaded, with its name: the host makes what the scene would hold.</summary>
		public static event Action<string> sceneLoaded;

		/// <summary>Fixed time step of one frame, in seconds.</summary>
		public static float frameStep = 1f / 60f;

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.Advance(frameStep);
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Invoke(b, "Start", null, false);
				}
			}
			ForEachEnabled("Update");
			StepCoroutines(false);
			ForEachEnabled("LateUpdate");
			StepCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				if (d.Key) d.Key.DestroyNow();
			}
			if (pendingScene != null) LoadScene(pendingScene);
			Input.EndFrame();
		}

		/// <summary>Loads a scene now, as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go && go.transform.parent == null) go.DestroyNow();
			}
			Application.loadedLevelName = name;
			if (sceneLoaded != null) sceneLoaded(name);
			if (pendingSceneOperation != null) pendingSceneOperation.isDone = true;
			pendingSceneOperation = null;
		}

		/// <summary>Runs n frames.</summary>
		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Destroys every object and clears the loop, as when the player quits; used between tests.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
			GameObject.all.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Application.loadedLevelName = string.Empty;
		}

		static void ForEachEnabled(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.isActiveAndEnabled) Invoke(b, message, null, false);
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				foreach (Coroutine c in b.coroutines.ToArray())
				{
					if (c.Ready(endOfFrame)) c.Step();
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on a behaviour as Unity does: private methods too, an exception is logged and the loop goes on.</summary>
		internal static bool Invoke(MonoBehaviour b, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator && b.gameObject.activeInHierarchy) b.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy) Activate(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Activate(child.gameObject);
			}
		}

		internal static void Activate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (!behaviours.Contains(b)) behaviours.Add(b);
			if (!b.awoken)
			{
				b.awoken = true;
				Invoke(b, "Awake", null, false);
			}
			if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.onEnableCalled = true;
				Invoke(b, "OnEnable", null, false);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour) Disable((MonoBehaviour)c);
			}
		}

		internal static void Disable(MonoBehaviour b)
		{
			b.StopAllCoroutines();
			if (b.onEnableCalled)
			{
				b.onEnableCalled = false;
				Invoke(b, "OnDisable", null, false);
			}
		}

		internal static void SendDestroy(MonoBehaviour b)
		{
			Disable(b);
			if (b.awoken) Invoke(b, "OnDestroy", null, false);
			behaviours.Remove(b);
		}

		internal static void QueueDestroy(Object obj, float time) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, time)); }
	}
}
