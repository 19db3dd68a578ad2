using UnityEngine;

/// <summary>
/// Shows one frame of a sprite sheet on the renderer's material: percent 0 to 1 runs through all
/// frames, row by row from the top left; larger percents wrap.
/// </summary>
public class SpriteSheet : MonoBehaviour
{
	public float percent;
	public int columns = 1;
	public int rows = 1;

	private Material material;

	void Start()
	{
		material = GetComponent<Renderer>().material;
		material.mainTextureScale = new Vector2(1f / columns, 1f / rows);
	}

	void Update()
	{
		int frameCount = columns * rows;
		int frame = Mathf.Min(frameCount - 1, (int)(Mathf.Repeat(percent, 1f) * frameCount));
		// Texture coordinates start at the bottom, so the first row is the top one.
		material.mainTextureOffset = new Vector2((frame % columns) / (float)columns, 1f - (frame / columns + 1) / (float)rows);
	}
}
