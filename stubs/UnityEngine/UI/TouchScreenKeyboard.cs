// Stand-in for Unity's TouchScreenKeyboard (UnityEngine): the stand-in player is a desktop one, so there is none.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool isSupported { get { return false; } }
	}
}
