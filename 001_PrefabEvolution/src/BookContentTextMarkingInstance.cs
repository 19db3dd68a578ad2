using UnityEngine;

/// <summary>
/// The visible part of a marking in one text content: a coloured sprite behind the marked lines.
/// </summary>
public class BookContentTextMarkingInstance : MonoBehaviour
{
	static Color[] colors = new Color[] {
		new Color(1f, 0.92f, 0.2f),
		new Color(0.45f, 0.9f, 0.35f),
		new Color(0.35f, 0.75f, 1f),
		new Color(1f, 0.5f, 0.75f),
		new Color(1f, 0.6f, 0.2f),
		new Color(0.75f, 0.55f, 1f)
	};

	public UISprite sprite;

	/// <summary>
	/// The colour of a marking; the current (highlighted) marking is shown stronger.
	/// </summary>
	public static Color GetColor(int color, bool highlight)
	{
		Color result = colors[Mathf.Clamp(color, 0, colors.Length - 1)];
		result.a = highlight ? 0.75f : 0.4f;
		return result;
	}

	/// <summary>
	/// Covers the label's width from the top of the line of the first marked character to the
	/// bottom of the line of the last one (top and bottom measured down from the label's top).
	/// </summary>
	public void SetMarking(BookContentTextMarkingData markingData, UILabel label, float top, float bottom)
	{
		gameObject.layer = label.gameObject.layer;
		transform.parent = label.transform;
		transform.localScale = Vector3.one;

		if (sprite == null)
			sprite = gameObject.AddComponent<UISprite>();

		sprite.pivot = UIWidget.Pivot.TopLeft;
		sprite.depth = label.depth - 1;
		sprite.color = GetColor(markingData.color, markingData.highlight);
		Vector4 dimensions = label.drawingDimensions;
		sprite.SetDimensions((int)(dimensions.z - dimensions.x), Mathf.Max(2, (int)(bottom - top)));
		transform.localPosition = new Vector3(dimensions.x, dimensions.w - top, 0);
	}
}
