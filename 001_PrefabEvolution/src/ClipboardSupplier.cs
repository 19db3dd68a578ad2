using UnityEngine;

/// <summary>
/// Text to and from the system clipboard.
/// </summary>
public static class ClipboardSupplier
{
	public static void CopyToClipboard(string text)
	{
		GUIUtility.systemCopyBuffer = text;
	}

	public static string GetTextFromClipboard()
	{
		return GUIUtility.systemCopyBuffer;
	}
}
