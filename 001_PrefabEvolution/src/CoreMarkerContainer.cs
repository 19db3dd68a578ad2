/*
 * Holds a fixed array of markers and lets callers show or hide all of them at once, or find one by
 * its GameObject name. Null entries are skipped.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CoreMarkerContainer : MonoBehaviour {
	
	public CoreMarker[] markers;
	
	public void ShowAll () {
		foreach (CoreMarker marker in markers) {
			if (marker != null) {
				marker.hidden = false;
			}
		}
	}
	
	public void HideAll () {
		foreach (CoreMarker marker in markers) {
			if (marker != null) {
				marker.hidden = true;
			}
		}
	}
	
	public CoreMarker GetMarker (string name) {
		foreach (CoreMarker marker in markers) {
			if (marker != null && marker.gameObject.name.Equals(name)) {
				return marker;
			}
		}
		return null;
	}
}
