// Stand-in for Unity's GameObject: components, activation, Find, SendMessage and copies for Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool _activeSelf = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		GameObject(string name, bool register)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (register) all.Add(this);
		}

		/// <summary>A prefab asset: in no scene, inactive until the loader sets its flag.</summary>
		internal static GameObject CreateAsset(string name) { GameObject go = new GameObject(name, false); go._activeSelf = false; return go; }
		internal bool activeSelfQuiet { set { _activeSelf = value; } }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Here an undefined tag just compares false, while Unity also logs an error for a tag the
		/// project does not define.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
			_activeSelf = value;
			if (!parentActive || destroyed) return;
			if (value) StandInPlayer.Activate(this); else StandInPlayer.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return transform;
			Component c;
			if (componentType == typeof(RectTransform))
			{
				if (transform is RectTransform) return transform;
				RectTransform rt = new RectTransform();
				rt.gameObject = this;
				rt.TakeOver(transform);
				components[0] = rt;
				return rt;
			}
			c = (Component)Activator.CreateInstance(componentType, true);
			FillSerializedFields(c, 0);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.required) == null) AddComponent(r.required);
			}
			if (activeInHierarchy) StandInPlayer.Activate(c);
			return c;
		}

		/// <summary>As Unity's serializer does for a new component: serialized fields that are null
		/// become "" (strings), empty arrays and lists, and new instances of serializable classes.</summary>
		static void FillSerializedFields(object o, int depth)
		{
			// Nesting stops past depth 6 here, whereas Unity's serializer goes ten levels deep.
			if (depth > 6) return;
			for (Type type = o.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					Type t = f.FieldType;
					if (t == typeof(string)) f.SetValue(o, string.Empty);
					else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
					else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
						&& t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(t);
						f.SetValue(o, value);
						FillSerializedFields(value, depth + 1);
					}
				}
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(this, type, includeInactive, found);
			return found.ToArray();
		}
		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, found);
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type) { return GetComponentsInParent(type, false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents(type));
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour) received |= StandInPlayer.Invoke((MonoBehaviour)c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage: nothing on " + name + " takes " + methodName);
			}
		}



		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in all.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) StandInPlayer.Deactivate(this);
			DestroyTree();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			transform.parentTransform = null;
		}
		void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour) StandInPlayer.SendDestroy((MonoBehaviour)c);
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove(this);
		}

		/// <summary>Copies a GameObject with its children and components, as Instantiate does:
		/// built-in components copy their state; scripts are made anew and get their serialized
		/// fields copied (public or [SerializeField], deep for serializable classes, arrays and
		/// lists), so fields Unity does not serialize keep their initial values. References to
		/// objects inside the copied tree point to the copies.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> scripts = new List<Component>();
			GameObject copy = CopyTree(original, map, scripts);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Value is Component) || pair.Value is Transform) continue;
				if (scripts.Contains((Component)pair.Key))
				{
					CopySerializedFields(pair.Key, pair.Value, map, 0);
					if (pair.Key is Behaviour) ((Behaviour)pair.Value)._enabled = ((Behaviour)pair.Key)._enabled;
				}
				else Remap(pair.Value, map);
				CopyPersistentCalls(pair.Key, pair.Value, map);
			}
			copy.transform.SetParent(parent, false);
			if (copy.activeInHierarchy) StandInPlayer.Activate(copy);
			return copy;
		}
		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map, List<Component> scripts)
		{
			GameObject go = new GameObject(original.name, false);
			go._activeSelf = original._activeSelf;
			go.tag = original.tag;
			go.layer = original.layer;
			map[original] = go;
			foreach (Component c in original.components)
			{
				if (c.destroyed) continue;
				if (c is Transform)
				{
					Transform source = (Transform)c;
					if (source is RectTransform) ((RectTransform)go.AddComponent(typeof(RectTransform))).CopyRect((RectTransform)source);
					go.transform.CopyLocal(source);
					map[c] = go.transform;
					continue;
				}
				Component clone;
				if (c.GetType().Assembly == typeof(Object).Assembly)
				{
					clone = c.CloneComponent();
				}
				else
				{
					clone = (Component)Activator.CreateInstance(c.GetType(), true);
					scripts.Add(c);
				}
				clone.gameObject = go;
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in original.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map, scripts);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			all.Add(go);
			return go;
		}
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type type = source.GetType(); type != null && type.Assembly != typeof(Object).Assembly && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object value;
					if (CopyValue(f.GetValue(source), map, depth, out value)) f.SetValue(target, value);
				}
			}
		}
		static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			// A null serializable class stays null, and a struct is copied as it is, so Object
			// references inside it are not remapped. Unity fills the null with a new instance and
			// remaps references inside structs.
			if (value == null || value is string || value.GetType().IsValueType) return true;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) copy = mapped;
				return true;
			}
			// Past depth 6 the field keeps the value the new instance was built with, whereas
			// Unity's limit is ten levels.
			if (depth > 6) return false;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					if (CopyValue(source.GetValue(i), map, depth + 1, out element)) array.SetValue(element, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object item in (System.Collections.IList)value)
				{
					object element;
					list.Add(CopyValue(item, map, depth + 1, out element) ? element : null);
				}
				copy = list;
				return true;
			}
			if (type.Assembly == typeof(Object).Assembly)
			{
				// Unity's own serializable classes: events start without runtime listeners, the rest copy their values.
				copy = typeof(Events.UnityEventBase).IsAssignableFrom(type) ? Activator.CreateInstance(type, true) : memberwiseClone.Invoke(value, null);
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				// The copy keeps the value's runtime type, whereas Unity serializes the field by
				// its declared type, so a derived instance comes back as the base class.
				copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) copy = Activator.CreateInstance(type, true);
				CopySerializedFields(value, copy, map, depth + 1);
				return true;
			}
			return false;
		}
		/// <summary>The persistent calls of every event on a component go to the copy, aimed at the
		/// copies of targets inside the tree.</summary>
		static void CopyPersistentCalls(Object source, Object target, Dictionary<Object, Object> map)
		{
			// Calls are copied for every event field, serialized or not, but an event inside a
			// serializable class, array or list arrives empty. Unity copies just the serialized
			// events, nested ones included.
			for (Type type = source.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
					CopyCalls(f.GetValue(source) as Events.UnityEventBase, f.GetValue(target) as Events.UnityEventBase, map);
				}
			}
			EventSystems.EventTrigger trigger = source as EventSystems.EventTrigger;
			for (int i = 0; trigger != null && i < trigger.triggers.Count; i++) CopyCalls(trigger.triggers[i].callback, ((EventSystems.EventTrigger)target).triggers[i].callback, map);
		}
		static void CopyCalls(Events.UnityEventBase from, Events.UnityEventBase to, Dictionary<Object, Object> map)
		{
			if (from == null || to == null || from == to) return;
			foreach (Events.PersistentCall call in from.persistentCalls)
			{
				Object mapped;
				Object argument = call.argument as Object, mappedArgument;
				to.persistentCalls.Add(new Events.PersistentCall { target = map.TryGetValue(call.target, out mapped) ? mapped : call.target, methodName = call.methodName,
					argument = !ReferenceEquals(argument, null) && map.TryGetValue(argument, out mappedArgument) ? mappedArgument : call.argument, hasArgument = call.hasArgument });
			}
		}
		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			for (Type type = o.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Object).IsAssignableFrom(f.FieldType))
					{
						Object value = f.GetValue(o) as Object;
						Object mapped;
						if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(o, mapped);
					}
				}
			}
		}
	}
}
