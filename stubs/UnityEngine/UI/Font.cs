// Stand-in for Unity's Font and TextAnchor (UnityEngine): a font asset holds no glyphs; the anchor is a plain enum.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerRight }

	public class Font : Object
	{
	}
}
