// Stand-in for the native share plug-in (MobileNative), a device service: there is no device here,
// so sharing only logs what would be shared.
using UnityEngine;

public static class MobileNative
{
	public static void ShareImage(Texture2D image, string text)
	{
		Debug.Log("MobileNative.ShareImage: " + (image == null ? "no image" : image.width + "x" + image.height) + ", text: " + text);
	}
}
