/*
 * Maps each DebugLevel to a DebugImportance and passes the message through
 * DebugSupplier.GetMessage, which indents it, tags it with its type and feeds the interceptors,
 * before handing it to Unity's log.
 */
using UnityEngine;

/// <summary>
/// Short forms for logging through DebugSupplier by level.
/// </summary>
public static class Debugger
{
	public enum DebugLevel
	{
		LOW,
		MEDIUM,
		HIGH
	}

	public static void LogLow(string message)
	{
		Log(message, DebugLevel.LOW);
	}

	public static void LogMedium(string message)
	{
		Log(message, DebugLevel.MEDIUM);
	}

	public static void LogHigh(string message)
	{
		Log(message, DebugLevel.HIGH);
	}

	public static void LogWarningLow(string message)
	{
		if (DebugSupplier.shouldLog)
		{
			Debug.LogWarning(DebugSupplier.GetMessage(message, DebugType.WARNING, ToImportance(DebugLevel.LOW)));
		}
	}

	/// <summary>
	/// Errors skip the shouldLog check, so they are logged and intercepted even when other logging
	/// is off.
	/// </summary>
	public static void LogError(string message, DebugLevel level)
	{
		Debug.LogError(DebugSupplier.GetMessage(message, DebugType.ERROR, ToImportance(level)));
	}

	static void Log(string message, DebugLevel level)
	{
		if (DebugSupplier.shouldLog)
		{
			Debug.Log(DebugSupplier.GetMessage(message, DebugType.INFO, ToImportance(level)));
		}
	}

	/// <summary>
	/// HIGH and MEDIUM keep their names; any other level becomes LOW.
	/// </summary>
	static DebugImportance ToImportance(DebugLevel level)
	{
		return level == DebugLevel.HIGH ? DebugImportance.HIGH : level == DebugLevel.MEDIUM ? DebugImportance.MEDIUM : DebugImportance.LOW;
	}
}
