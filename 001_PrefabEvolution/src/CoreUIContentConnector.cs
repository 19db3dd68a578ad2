using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for tabs to connect the content of the tab with the main content container
/// </summary>
public class CoreUIContentConnector : MonoBehaviour {

	void Start() {
		// Needs the content container to have run Awake already; otherwise the parent is null.
		transform.SetParent(CoreUIContentContainer.rectTransform, false);
		(transform as RectTransform).anchoredPosition = Vector2.zero;
		(transform as RectTransform).sizeDelta = Vector2.zero;
	}
}
