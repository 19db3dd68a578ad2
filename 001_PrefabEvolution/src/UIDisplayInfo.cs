/*
 * Keeps NGUI's virtual screen size in static fields for the rest of the program. The pixel size is
 * scaled by UIRoot.activeHeight over Screen.height, so the virtual height matches activeHeight up
 * to rounding and the width follows the aspect ratio. Awake fills the fields once. Update
 * recomputes every frame, but writes the fields and dispatches a resolution-change event only when
 * the size differs.
 */
using UnityEngine;

public class UIDisplayInfo : MonoBehaviour {
	
	public static UIRoot root;
	
	public static int screenWidth;
	public static int screenHeight;
	public static Vector2 screenDimensions;
	public static Vector2 worldScreenDimensions;
	public static float screenRatio;
	public int newScreenWidth;
	public int newScreenHeight;
	
	public void CalculateSize() {
		// For example, activeHeight 1080 on a 1280x720 screen gives ratio 1.5 and a virtual size
		// of 1920x1080.
		float dynamicRatio = (float) root.activeHeight / (float) Screen.height;
		newScreenWidth = Mathf.CeilToInt(Screen.width * dynamicRatio);
		newScreenHeight = Mathf.CeilToInt(Screen.height * dynamicRatio);
		
		if (UICamera.currentCamera != null) {
			// The bottom-left screen corner in world space, times -2; for a camera centred on the
			// origin this is the full world width and height. It is only updated while a current
			// camera exists.
			worldScreenDimensions = (Vector2)(UICamera.currentCamera.ScreenToWorldPoint(new Vector3(0, 0)) * -2);
		}
		
	}
	
	public void Awake() {
		root = GetComponent<UIRoot>();
		CalculateSize();
		SetFields();
	}
	
	/// <summary>
	/// Must run after CalculateSize, since it copies the new values.
	/// </summary>
	private void SetFields() {
		screenWidth = newScreenWidth;
		screenHeight = newScreenHeight;
		screenRatio = 1f * screenWidth / screenHeight;
		screenDimensions = new Vector2(screenWidth, screenHeight);
	}
	
	/// <summary>
	/// Recalculates every frame, but only informs NGUI about change in resolution!
	/// </summary>
	public void Update() {
		CalculateSize();
		if (screenWidth != newScreenWidth || screenHeight != newScreenHeight) {
			SetFields();
			CoreEventSystem.DispatchEvent(new UIScreenEvent("UIScreenEvent_resolutionChange", UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight));
		}
	}
	
	/// <summary>
	/// Converts native screen coordinates (0,0 = left bottom..) to NGUI screen coordinates (0,0 = center..)
	/// </summary>
	public static Vector2 ConvertScreenToUIPoint(Vector2 screenPoint) {
		// On a 1920x1080 virtual screen, the pixel centre maps to (0, 0) and the bottom-left
		// corner maps to (-960, -540).
		return new Vector2(screenPoint.x / Screen.width * screenWidth - screenWidth * 0.5f,
		                   screenPoint.y / Screen.height * screenHeight - screenHeight * 0.5f);
	}
	
	/// <summary>
	/// Returns current mouse position on screen in NGUI coordinates
	/// </summary>
	public static Vector2 GetMousePosition() {
		return ConvertScreenToUIPoint(Input.mousePosition);
	}
	
	public static Vector2 GetRelativeOffset(Transform t) {
		// Local position as a fraction of the virtual screen size.
		return new Vector2(t.localPosition.x / screenDimensions.x, t.localPosition.y / screenDimensions.y);
	}
}
