using UnityEngine;

/// <summary>
/// One stretch of the heart cycle, from startPercent to endPercent of it (0 to 1); curveFunction,
/// when set, gives the height of the phase's chart (0 to 1) at a percent of the whole cycle.
/// </summary>
public class HeartPhase
{
	public float startPercent;
	public float endPercent;
	public System.Func<float, float> curveFunction;

	public HeartPhase(float startPercent, float endPercent, System.Func<float, float> curveFunction = null)
	{
		this.startPercent = startPercent;
		this.endPercent = endPercent;
		this.curveFunction = curveFunction;
	}

	/// <summary>
	/// The start belongs to the phase and the end to the next one, so each percent has one phase.
	/// </summary>
	public bool IsActive(float percent)
	{
		return percent >= startPercent && percent < endPercent;
	}

	/// <summary>
	/// Draws the phase's share of a chart width by height pixels: white below its curve, clear
	/// above; a phase without a curve is white all over. The image tints it.
	/// </summary>
	public Texture2D CreateTexture(int width, int height)
	{
		int textureWidth = Mathf.Max(1, Mathf.RoundToInt((endPercent - startPercent) * width));
		height = Mathf.Max(1, height);
		Texture2D texture = new Texture2D(textureWidth, height, TextureFormat.ARGB32, false);
		Color[] pixels = new Color[textureWidth * height];
		for (int x = 0; x < textureWidth; x++)
		{
			float curveHeight = height;
			if (curveFunction != null)
			{
				curveHeight = curveFunction.Invoke(Mathf.Lerp(startPercent, endPercent, (x + 0.5f) / textureWidth)) * height;
			}
			for (int y = 0; y < height; y++)
			{
				pixels[y * textureWidth + x] = y < curveHeight ? Color.white : Color.clear;
			}
		}
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}
}
