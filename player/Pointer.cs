// The host's part of the event systems: in Unity the input modules hand the mouse to uGUI's handlers
// and NGUI's UICamera sends its messages to the object under the pointer. Here the player's input
// lines name that object by its path, and these methods deliver the press, release, click, drag,
// drop and typed text as those systems would, with a frame between press and release.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Pointer
{
	/// <summary>
	/// The active object whose path from its scene root is PATH, or ends with "/PATH"; "#N" picks the
	/// Nth of several (from 1, in hierarchy order). Null when none matches.
	/// </summary>
	public static GameObject Find(string path)
	{
		int pick = 1;
		int hash = path.LastIndexOf('#');
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out pick))
		{
			path = path.Substring(0, hash);
		}
		List<GameObject> found = new List<GameObject>();
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
		{
			Collect(root, root.name, path, found);
		}
		return pick >= 1 && pick <= found.Count ? found[pick - 1] : null;
	}

	static void Collect(Transform t, string fullPath, string path, List<GameObject> found)
	{
		if (fullPath == path || fullPath.EndsWith("/" + path))
		{
			found.Add(t.gameObject);
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeInHierarchy)
			{
				Collect(child, fullPath + "/" + child.name, path, found);
			}
		}
	}

	/// <summary>uGUI's objects are laid out by a RectTransform; NGUI's widgets have a plain Transform.</summary>
	static bool IsNGUI(GameObject go)
	{
		return !(go.transform is RectTransform);
	}

	public static void Click(GameObject go)
	{
		PointerEventData data = Press(go);
		Release(go, data, true);
	}

	/// <summary>A press, steps moves of delta in screen pixels with a frame after each, and a release; a uGUI drag that ends on dropTarget is dropped there.</summary>
	public static void Drag(GameObject go, Vector2 delta, int steps, GameObject dropTarget = null)
	{
		PointerEventData data = Press(go);
		if (!IsNGUI(go))
		{
			Execute<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
		}
		for (int i = 0; i < steps; i++)
		{
			Input.mousePosition += (Vector3)delta;
			data.position = Input.mousePosition;
			data.delta = delta;
			if (IsNGUI(go))
			{
				UICamera.currentTouch.delta = delta;
				go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				Execute<IDragHandler>(go, h => h.OnDrag(data));
			}
			StandInPlayer.Frame();
		}
		Release(go, data, false);
		if (dropTarget != null)
		{
			Execute<IDropHandler>(dropTarget, h => h.OnDrop(data));
		}
		if (!IsNGUI(go))
		{
			Execute<IEndDragHandler>(go, h => h.OnEndDrag(data));
		}
		StandInPlayer.Frame();
	}

	/// <summary>Text typed into the uGUI InputField or NGUI UIInput at go: a click gives it the focus, then the characters come in one frame.</summary>
	public static void Type(GameObject go, string text)
	{
		Click(go);
		Input.inputString = text;
		StandInPlayer.Frame();
	}

	/// <summary>The texts shown under go (uGUI Text and NGUI UILabel), each with its object's path below go.</summary>
	public static List<string> Texts(GameObject go)
	{
		return go.GetComponentsInChildren<Text>().Select(t => t.text + "  (" + PathBelow(go, t.transform) + ")")
			.Concat(go.GetComponentsInChildren<UILabel>().Select(l => l.text + "  (" + PathBelow(go, l.transform) + ")")).ToList();
	}

	static string PathBelow(GameObject go, Transform t)
	{
		return t == go.transform ? go.name : PathBelow(go, t.parent) + "/" + t.name;
	}

	static PointerEventData Press(GameObject go)
	{
		PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
		Input.KeyDown(KeyCode.Mouse0);
		if (IsNGUI(go))
		{
			// UICamera: the mouse's touch id, the pressed object selected, the hit where the object is.
			if (UICamera.currentCamera != null)
			{
				Input.mousePosition = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
			}
			data.position = Input.mousePosition;
			UICamera.lastHit = new RaycastHit { point = go.transform.position };
			UICamera.currentTouchID = -1;
			UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = go };
			UICamera.selectedObject = go;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			UICamera.selectedObject = null;
			Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
		}
		StandInPlayer.Frame();
		return data;
	}

	static void Release(GameObject go, PointerEventData data, bool click)
	{
		Input.KeyUp(KeyCode.Mouse0);
		if (IsNGUI(go))
		{
			UICamera.currentTouchID = -1;
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (click)
			{
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			if (click)
			{
				Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
			}
		}
		if (click)
		{
			StandInPlayer.Frame();
		}
	}

	/// <summary>As the event system does: the handlers on the nearest object from go upward that has any; an exception is logged.</summary>
	static void Execute<T>(GameObject go, Action<T> call) where T : class
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] handlers = t.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).Cast<T>().ToArray();
			if (handlers.Length == 0)
			{
				continue;
			}
			foreach (T handler in handlers)
			{
				try
				{
					call(handler);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return;
		}
	}
}
