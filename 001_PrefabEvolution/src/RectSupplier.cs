using UnityEngine;

public static class RectSupplier {
	/// <summary>
	/// Whether the mouse is inside the rect, given in screen pixels with the origin at the bottom
	/// left, as Input.mousePosition and Camera.pixelRect are.
	/// </summary>
	public static bool MouseInside(Rect rect) {
		return rect.Contains(Input.mousePosition);
	}

	/// <summary>
	/// The largest rect of the ratio width : height that fits inside bounds, centred in it, e.g.
	/// 1920 x 1080 in (0, 0, 256, 256) gives (0, 56, 256, 144).
	/// </summary>
	public static Rect FittingInsideWithoutRatioLost(float width, float height, Rect bounds) {
		float newWidth = bounds.width;
		float newHeight = height * bounds.width / width;
		// The side that limits keeps the bound's size exactly, so a cast to int does not lose a pixel.
		if(newHeight > bounds.height) {
			newHeight = bounds.height;
			newWidth = width * bounds.height / height;
		}
		return new Rect(bounds.x + (bounds.width - newWidth) * 0.5f, bounds.y + (bounds.height - newHeight) * 0.5f, newWidth, newHeight);
	}
}
