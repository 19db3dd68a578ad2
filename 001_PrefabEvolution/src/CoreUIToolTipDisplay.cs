/*
 * Shows a tooltip panel while the pointer rests over a UI object carrying CoreUITooltip. Each
 * frame it raycasts all UI under the mouse and takes the first hit that has that component. A new
 * hovered tooltip restarts a half-second delay counted in unscaled time, after which the reference
 * panel appears near the pointer with the text set through referenceTextSetter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CoreUIToolTipDisplay : MonoBehaviour {

	private CoreUITooltip currentTooltip;
	private string textToShow = string.Empty;

	private float displayDelay;
	private bool show;

	public RectTransform reference;
	public CoreUITextSetter referenceTextSetter;

	private void Start () {
		
	}

	private void Update () {
		PointerEventData ped = new PointerEventData(EventSystem.current);
		ped.pointerId = -1;
		ped.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(ped, results);

		if (results.Count == 0) {
			HideTooltip();
		} else {

			bool foundToolTip = false;
			CoreUITooltip newTooltip = null;
			foreach (RaycastResult result in results) {
				CoreUITooltip tooltip = result.gameObject.GetComponent<CoreUITooltip>();
				if (tooltip != null) {
					newTooltip = tooltip;
					foundToolTip = true;
					break;
				}
			}

			if (!foundToolTip) {
				HideTooltip();
			} else if (newTooltip != currentTooltip) {
				FoundNewToolTip(newTooltip);
			} else if (displayDelay > 0) {
				displayDelay -= Time.unscaledDeltaTime;
			} else {
				show = true;
			}
		}

		if (show && !string.IsNullOrEmpty(textToShow)) {
			reference.gameObject.SetActive(true);
			// x is capped at screen width minus panel width: on a 1920-wide screen with a 300-wide
			// panel, a mouse at 1800 gives 1620. y sits 14 px below the pointer.
			reference.position = new Vector3(Mathf.Min(Input.mousePosition.x, Screen.width - reference.rect.width), Input.mousePosition.y - 14, 0);
			referenceTextSetter.SetNormalText(currentTooltip.text);
		} else {
			reference.gameObject.SetActive(false);
		}
	}

	private void FoundNewToolTip (CoreUITooltip newToolTip) {
		currentTooltip = newToolTip;
		textToShow = newToolTip.text;
		displayDelay = 0.5f;
		show = false;
	}

	private void HideTooltip () {
		currentTooltip = null;
		show = false;
	}

}
