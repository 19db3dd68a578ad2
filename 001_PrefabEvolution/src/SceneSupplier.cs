using UnityEngine;

/// <summary>
/// Scene helpers.
/// </summary>
public static class SceneSupplier
{
	/// <summary>
	/// The name of the scene that is loaded now.
	/// </summary>
	public static string currentScene
	{
		get
		{
			return Application.loadedLevelName;
		}
	}
}
