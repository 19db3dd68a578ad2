using UnityEngine;

/// <summary>
/// Base of the contents that an infobox holds; Init binds the infobox the content was put in.
/// </summary>
public class CoreUIInfoboxContent : MonoBehaviour {

	public CoreUIInfobox infobox;

	public void Init () {
		if (infobox == null) {
			CoreUIInfobox[] infoboxes = GetComponentsInParent<CoreUIInfobox>(true);
			infobox = infoboxes.Length > 0 ? infoboxes[0] : null;
		}
	}
}
