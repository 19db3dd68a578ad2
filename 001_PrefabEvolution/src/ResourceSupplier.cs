/*
 * Each helper asks Resources.Load for one asset type and converts the result with as, so callers
 * get the typed object or null.
 */
using System;
using UnityEngine;

/// <summary>
/// Typed loading from the Resources folders; a missing resource gives null.
/// </summary>
public static class ResourceSupplier
{
	public static GameObject LoadGameObject(string path)
	{
		return Resources.Load(path, typeof(GameObject)) as GameObject;
	}

	public static Texture2D LoadTexture2D(string path)
	{
		return Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	public static string LoadText(string path)
	{
		TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		// Checking for null first means a missing text asset gives null instead of failing on
		// .text.
		return textAsset == null ? null : textAsset.text;
	}

	public static UnityEngine.Object LoadResource(string path, Type type)
	{
		// Unlike the typed helpers, this one leaves the cast to the caller.
		return Resources.Load(path, type);
	}
}
