// Stand-in for the TextureScale helper package: rescales a Texture2D's pixels in place, bilinearly.
using System;
using UnityEngine;

public static class TextureScale
{
	// Corner-aligned: the new corner pixels sample the old corner pixels exactly.
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		if (newWidth <= 0 || newHeight <= 0) throw new ArgumentException("The new size must be positive.");
		int w = tex.width, h = tex.height;
		Color[] src = tex.GetPixels();
		Color[] dst = new Color[newWidth * newHeight];
		float sx = newWidth > 1 ? (w - 1f) / (newWidth - 1) : 0f;
		float sy = newHeight > 1 ? (h - 1f) / (newHeight - 1) : 0f;
		for (int y = 0; y < newHeight; y++)
		{
			float fy = y * sy;
			int y0 = Math.Min((int)fy, h - 1), y1 = Math.Min(y0 + 1, h - 1);
			float ty = fy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * sx;
				int x0 = Math.Min((int)fx, w - 1), x1 = Math.Min(x0 + 1, w - 1);
				float tx = fx - x0;
				Color bottom = Color.LerpUnclamped(src[y0 * w + x0], src[y0 * w + x1], tx);
				Color top = Color.LerpUnclamped(src[y1 * w + x0], src[y1 * w + x1], tx);
				dst[y * newWidth + x] = Color.LerpUnclamped(bottom, top, ty);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}
}
