// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lookups on the owning GameObject, enabling, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObject.GetComponentsInParent<T>(includeInactive); }

		internal virtual Component CloneComponent() { return (Component)MemberwiseClone(); }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			// Destroying a Transform destroys its whole GameObject in this stub, unlike Unity,
			// which refuses to destroy a Transform and logs an error.
			if (this is Transform) { gameObject.DestroyNow(); return; }
			if (this is MonoBehaviour) StandInPlayer.SendDestroy((MonoBehaviour)this);
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && !destroyed)
				{
					if (value) StandInPlayer.Activate(this); else StandInPlayer.Disable((MonoBehaviour)this);
				}
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal override Component CloneComponent()
		{
			MonoBehaviour copy = (MonoBehaviour)base.CloneComponent();
			copy.awoken = copy.onEnableCalled = copy.started = false;
			typeof(MonoBehaviour).GetField("coroutines", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, new List<Coroutine>());
			return copy;
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("StartCoroutine: no routine given");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: " + name + " is inactive, so the routine does not start");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }


	}
}
