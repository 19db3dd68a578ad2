// Stand-in for Unity's Input and Screen: fed by the host (the player or a test) through the Press*,
// Set* and touch members; key and button "down" and "up" states last one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> releaseAtEnd = new HashSet<KeyCode>();
		// The axes set up: the wheel, which the core reads every frame, and those the host sets.
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> { { "Mouse ScrollWheel", 0 } };
		static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static string inputString { get; set; } = string.Empty;

		/// <summary>Host: the key is down for this frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			KeyDown(key);
			releaseAtEnd.Add(key);
		}
		/// <summary>Host: the key goes down and stays held until KeyUp; a character key also types its character.</summary>
		public static void KeyDown(KeyCode key)
		{
			if (!held.Add(key)) return;
			down.Add(key);
			if (key >= KeyCode.A && key <= KeyCode.Z) inputString += (char)('a' + (key - KeyCode.A));
			else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) inputString += (char)('0' + (key - KeyCode.Alpha0));
			else if (key == KeyCode.Space) inputString += " ";
		}
		/// <summary>Host: the key is released this frame.</summary>
		public static void KeyUp(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
		}
		/// <summary>Host: sets an axis value (e.g. "Horizontal", "Mouse ScrollWheel"); the axis is then set up.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		/// <summary>Host: the touches of this frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			touchList.Clear();
			touchList.AddRange(touches);
		}

		/// <summary>Called by the player loop at the end of a frame.</summary>
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in releaseAtEnd) KeyUp(k);
			releaseAtEnd.Clear();
			inputString = string.Empty;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return held.Count > 0; } }

		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
		public static float GetAxisRaw(string axisName)
		{
			float v;
			if (!axes.TryGetValue(axisName, out v)) throw new ArgumentException("No input axis " + axisName + ": the host sets one up with SetAxis");
			return v;
		}

		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static float dpi { get; set; } = 96f;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
