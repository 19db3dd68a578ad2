using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// CoreUI button. Can be controlled by a CoreUIObject to change interaction after showing / hiding. Use on GameObjects that have an "EventTrigger" Component.
/// </summary>
public class CoreUIButton : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IPointerDownHandler {

	/// <summary>
	/// Event type for CoreUIButton
	/// </summary>
	[System.Serializable]
	public class MyEventType : UnityEvent {}

	/// <summary>
	/// The event gets triggered when Execute() is called, even if there is no callbackFunction.
	/// </summary>
	public MyEventType OnExecute;
	/// <summary>
	/// Callback function - gets called on execute - only use one of both options - otherwise it will get called twice
	/// </summary>
	public System.Action callbackFunction;
	/// <summary>
	/// Index of the button press type. ON_CLICK works for both Mouse and Touch while in Mobile device ON_POINTER_DOWN will execute the method / call the event even on moving the finger while holding it on the screen.
	/// </summary>
	public CoreUIButtonPressType pressType;

	/// <summary>
	/// varible holding the button component
	/// </summary>
	private Button _button;
	/// <summary>
	/// Gets the button component, which should be on the same or a child GameObject.
	/// </summary>
	private Button button {
		get {
			if (_button == null) {
				_button = GetComponent<Button>();
			}
			// Falls back to a child Button when none is on this GameObject; the result is cached
			// once found.
			if (_button == null) {
				_button = GetComponentInChildren<Button>();
			}
			return _button;
		}
	}

	/// <summary>
	/// Gets or sets if the button is interactable. If there is CoreUIObject attached instead, use the CoreUIObject's method Set() instead.
	/// </summary>
	public virtual bool interactable {
		get {
			// Without a Button component the control counts as not interactable, so clicks do
			// nothing.
			if (button == null) {
				return false;
			}
			return button.interactable;
		}
		set {
			if (button != null) {
				button.interactable = value;
			}
		}
	}

	/// <summary>
	/// Can be called manually to activate the button - same behaviour is a click.
	/// </summary>
	public virtual void Execute()
	{
		if (callbackFunction != null) {
			callbackFunction();
		}
		if (OnExecute != null) {
			OnExecute.Invoke();
		}
	}

	/// <summary>
	/// Invoked by the Unity button event. Calls the method Execute, if press type is ON_CLICK. Do not call this method.
	/// </summary>
	public void ButtonClick()
	{
		if (interactable) {
			// The default press type resolves to click on desktop and pointer down on mobile, so
			// each platform executes only once per press.
			if (pressType == CoreUIButtonPressType.ON_CLICK || (pressType == default(CoreUIButtonPressType) && !CoreBase.isMobile)) {
				Execute();
			}
		}
	}

	/// <summary>
	/// Invoked by the Unity button event. Calls the method Execute, if press type is ON_POINTER_DOWN. Do not call this method.
	/// </summary>
	public void ButtonPointerDown()
	{
		if (interactable) {
			if (pressType == CoreUIButtonPressType.ON_POINTER_DOWN || (pressType == default(CoreUIButtonPressType) && CoreBase.isMobile)) {
				Execute();
			}
		}
	}

	/// <summary>
	/// Invoked by the Unity button event. Calls the method Execute, if press type is ON_CLICK. Do not call this method.
	/// </summary>
	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// On mobile, clicks are handled in Update instead, so a finger moved too far is not
		// treated as a click.
		if (!CoreBase.isMobile) {
			if (CoreUISupplier.BlockedByAnyCanvasGroup(this, 0)) {
				return;
			}
			ButtonClick();
		}
	}

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (CoreUISupplier.BlockedByAnyCanvasGroup(this, 0)) {
			return;
		}
		pointerDown = true;
		ButtonPointerDown();
		// Recorded after the press is handled; Update measures how far the pointer moves from this
		// point before release.
		pointerDownPosition = Input.mousePosition;
	}

	private bool pointerDown = false;

	private Vector3 pointerDownPosition;

	/// <summary>
	/// Clicking Threshold for mobile devices, in cm, within which releasing the pointer counts as a click
	/// </summary>
	public static float clickTresholdCentimeter = 0.2f;

	private float t = 0.0f;

	protected virtual void Update() {
		if (Input.GetMouseButtonUp(0)) {
			if (pointerDown && pressType != CoreUIButtonPressType.ON_POINTER_DOWN && CoreBase.isMobile) {
				float dist = Vector3.Distance(Input.mousePosition, pointerDownPosition);
				// Converts the threshold from centimetres to pixels, e.g. 320 dpi / 2.54 × 0.2 ≈
				// 25 px; uses 10 px when the dpi is unknown (0).
				float tresholdPixel = Screen.dpi > 0 ? (Screen.dpi / 2.54f) * clickTresholdCentimeter : 10.0f;
				if (dist < tresholdPixel) {
					ButtonClick();
				}
			}
			// Reset on every release, so a release without a press on this button never clicks it.
			pointerDown = false;
		}
	}
}
