using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Formats log messages with their type and the current indent, and hands each one to the
/// interceptors (e.g. the language editor's panel) before it is logged.
/// </summary>
public static class DebugSupplier
{
	public static bool shouldLog = true;

	public static event Action<string, int, DebugType, DebugImportance> messageInterceptors;

	static int tabCount;

	public static void BeginTab()
	{
		tabCount++;
	}

	public static void EndTab()
	{
		if (tabCount > 0)
		{
			tabCount--;
		}
	}

	public static string GetMessage(string message)
	{
		return GetMessage(message, DebugType.NEUTRAL, DebugImportance.NONE);
	}

	public static string GetMessage(string message, DebugType type, DebugImportance importance = DebugImportance.NONE)
	{
		if (messageInterceptors != null)
		{
			messageInterceptors(message, tabCount, type, importance);
		}
		string prefix = new string('\t', tabCount);
		if (type != DebugType.NEUTRAL)
		{
			prefix += "[" + type + "] ";
		}
		return prefix + message;
	}

	/// <summary>
	/// Logs a warning with the object's path in the scene, so it can be found.
	/// </summary>
	public static void LogWithSceneHierarchy(Transform transform, string message)
	{
		StringBuilder path = new StringBuilder(transform.name);
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			path.Insert(0, t.name + "/");
		}
		Debug.LogWarning(GetMessage(message + " (" + path + ")", DebugType.WARNING, DebugImportance.MEDIUM));
	}
}
