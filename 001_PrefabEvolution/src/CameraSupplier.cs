using UnityEngine;

/// <summary>
/// Camera helpers.
/// </summary>
public static class CameraSupplier
{
	/// <summary>
	/// Renders the camera, or every enabled camera in depth order when it is null, into a new
	/// texture of the given size; the caller owns the texture.
	/// </summary>
	public static Texture2D CreateScreenshot(int width, int height, Camera camera)
	{
		Camera[] cameras = camera != null ? new Camera[] { camera } : Camera.allCameras;
		System.Array.Sort(cameras, (a, b) => a.depth.CompareTo(b.depth));

		RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 24);
		foreach (Camera c in cameras)
		{
			RenderTexture targetTexture = c.targetTexture;
			c.targetTexture = renderTexture;
			c.Render();
			c.targetTexture = targetTexture;
		}

		RenderTexture activeTexture = RenderTexture.active;
		RenderTexture.active = renderTexture;
		Texture2D screenshot = new Texture2D(width, height, TextureFormat.ARGB32, false);
		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenshot.Apply();
		RenderTexture.active = activeTexture;
		RenderTexture.ReleaseTemporary(renderTexture);

		return screenshot;
	}
}
