/*
 * Sets an Image's sprite from a CoreUISpriteType, looked up with CoreUIDesign.GetSprite. The
 * sprite is applied on Start and again in Update whenever the type differs from the last one
 * applied. The static allSetter list lets UpdateAllSetter refresh every listed setter at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CoreUISpriteSetter : MonoBehaviour {

	public Image image;
	public CoreUISpriteType type;

	private CoreUISpriteType lastType;

	public static List<CoreUISpriteSetter> allSetter = new List<CoreUISpriteSetter>();

	// updates all registered SpriteSetter
	public static void UpdateAllSetter()
	{
		for (int i = 0; i < allSetter.Count; i++) {
			allSetter [i].UpdateSprite ();
		}
	}

	void Awake ()
	{
		if (image == null) {
			image = GetComponent<Image> ();
		}
	}

	public void UpdateSprite ()
	{
		if (image != null) {
			Sprite sprite = CoreUIDesign.GetSprite (type);
			// A null lookup keeps the current sprite.
			if (sprite != null) {
				image.sprite = sprite;
			}
		}
		// lastType is recorded even when no sprite was found, so Update does not retry the lookup
		// every frame.
		lastType = type;
	}

	void Start ()
	{
		UpdateSprite ();
	}

	void Update ()
	{
		if (type != lastType) {
			UpdateSprite ();
		}
	}
}
