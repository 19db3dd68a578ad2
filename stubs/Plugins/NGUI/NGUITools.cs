// Stand-in for NGUI's NGUITools: the lookups the other stand-ins share, on the Unity stand-in's object model.
using UnityEngine;

public static class NGUITools
{
	// The first T on the object or its parents, active or not.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
