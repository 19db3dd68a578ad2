// Stand-in for Unity's Font and TextAnchor (UnityEngine): a font asset holds no glyphs; the anchor is a plain enum.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Font : Object
	{
	}
}
