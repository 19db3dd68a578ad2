/*
 * An icon button whose interactable setter also sets its image alpha to 1 when enabled and 0.15
 * when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUIIconButton : CoreUIButton {

	public Image image;
	
	public override bool interactable {
		get {
			return base.interactable;
		} set {
			base.interactable = value;
			this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, value ? 1.0f : 0.15f);
		}
	}
}
