/*
 * Each frame, sizes the BoxCollider to its UIPanel's clip width and height with zero depth, and
 * does nothing unless both components are on the same object.
 */
using UnityEngine;

public class UIPanelColliderUpdater : MonoBehaviour {

	private UIPanel uiPanel;
	private BoxCollider boxCollider;
	
	private Vector4 baseClipRegion;

	private void Start() {
		uiPanel = GetComponent<UIPanel>();
		boxCollider = GetComponent<BoxCollider>();
	}

	private void Update() {
		if (uiPanel != null && boxCollider != null) {
			baseClipRegion = uiPanel.baseClipRegion;
			boxCollider.size = new Vector3(baseClipRegion.z, baseClipRegion.w, 0);
		}
	}
}
