using UnityEngine;

/// <summary>
/// Texture helpers.
/// </summary>
public static class TextureSupplier
{
	/// <summary>
	/// Crops the transparent border away, keeping a margin of the given part of the content size
	/// on each side; gives null when every pixel is transparent.
	/// </summary>
	public static Texture2D CropEmptySpace(Texture2D texture, float border)
	{
		return CropEmptySpace(texture, texture, border);
	}

	/// <summary>
	/// Crops the texture to the area that is not transparent in the mask (a shot of the same view,
	/// e.g. without background), with the margin as above; gives null when the mask is empty.
	/// </summary>
	public static Texture2D CropEmptySpace(Texture2D texture, Texture2D mask, float border)
	{
		Color32[] pixels = mask.GetPixels32();
		int xMin = mask.width, yMin = mask.height, xMax = -1, yMax = -1;
		for (int y = 0; y < mask.height; y++)
		{
			for (int x = 0; x < mask.width; x++)
			{
				if (pixels[y * mask.width + x].a > 0)
				{
					xMin = Mathf.Min(xMin, x);
					xMax = Mathf.Max(xMax, x);
					yMin = Mathf.Min(yMin, y);
					yMax = Mathf.Max(yMax, y);
				}
			}
		}
		if (xMax < 0)
		{
			return null;
		}

		int marginX = Mathf.RoundToInt((xMax - xMin + 1) * border);
		int marginY = Mathf.RoundToInt((yMax - yMin + 1) * border);
		xMin = Mathf.Max(0, xMin - marginX);
		yMin = Mathf.Max(0, yMin - marginY);
		xMax = Mathf.Min(texture.width - 1, xMax + marginX);
		yMax = Mathf.Min(texture.height - 1, yMax + marginY);

		int width = xMax - xMin + 1;
		int height = yMax - yMin + 1;
		Texture2D cropped = new Texture2D(width, height, TextureFormat.ARGB32, false);
		cropped.SetPixels(texture.GetPixels(xMin, yMin, width, height));
		cropped.Apply();
		return cropped;
	}
}
