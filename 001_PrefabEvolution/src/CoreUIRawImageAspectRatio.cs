/*
 * Sizes a LayoutElement so it keeps the aspect ratio of a RawImage's texture. Start fills in any
 * missing references, adding a LayoutElement if none exists. LateUpdate then resizes the element
 * every frame, but only in VERTICAL_BY_HORIZONTAL mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CoreUIRawImageAspectRatio : MonoBehaviour {

	public enum Direction
	{
		HORIZONTAL_BY_VERTICAL,
		VERTICAL_BY_HORIZONTAL
	}

	public Direction direction;
	public LayoutElement layoutElement;
	public RectTransform rectTransform;
	public RawImage rawImage;

	public void Start ()
	{
		if (layoutElement == null) {
			layoutElement = gameObject.GetComponent<LayoutElement> ();
		}
		if (layoutElement == null) {
			layoutElement = gameObject.AddComponent<LayoutElement> ();
		}
		if (rawImage == null) {
			rawImage = gameObject.GetComponent<RawImage> ();
		}
		rectTransform = gameObject.GetComponent<RectTransform> ();
	}

	public void LateUpdate ()
	{
		if (rawImage != null) {
			Texture texture = rawImage.texture;
			if (texture != null) {
				if (direction == Direction.VERTICAL_BY_HORIZONTAL) {
					layoutElement.preferredWidth = texture.width;
					// The 1f forces float division. Example: a 200×100 texture in a rect 400 wide
					// gives 100/200·400 = 200 preferred height.
					layoutElement.preferredHeight = 1f * texture.height / texture.width * rectTransform.rect.width;
				}
			}
		}
	}
}
