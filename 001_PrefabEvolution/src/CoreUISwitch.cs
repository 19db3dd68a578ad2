/*
 * A toggle switch whose thumb slides along a background. movePercent, from 0 to 1, is the thumb
 * position. When the switch is not pressed, the thumb eases toward the on or off end. While it is
 * pressed, it follows the mouse horizontally. On release, OnPointerUp decides whether to call
 * Switch, which flips the state, recolours, and fires callbackFunction and then OnSwitch. Setting
 * switchedOn snaps the thumb and fires nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CoreUISwitch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public MyEventType OnSwitch;
	private bool _interactable = true;
	public Image background;
	public Image thumb;
	public float thumbOverflow = 0.33f;
	public bool setColors = true;
	public Color normalThumbColor = Color.white;
	public Color activeThumbColor = Color.white;
	public Color normalBackgroundColor = new Color(0.5f, 0.5f, 0.5f);
	public Color activeBackgroundColor = new Color(0f, 100f/255f, 200f/255f);
	private float movePercent;
	public System.Action<bool> callbackFunction;

	private bool _switchedOn;

	private float percentDelta;
	private float pointerDownPercent;
	private bool pointerDown;
	private float lastMousePosition;

	public virtual bool interactable{
		get{ return _interactable; }
		set{ _interactable = value; }
	}

	public bool switchedOn
	{
		set{ _switchedOn = value; movePercent = value ? 1f : 0f; UpdateContent(); } get{ return _switchedOn; }
	}
		
	public void Switch()
	{
		_switchedOn = !_switchedOn;
		UpdateContent ();
		if (callbackFunction != null) {
			callbackFunction (_switchedOn);
		}
		if (OnSwitch != null) {
			OnSwitch.Invoke (_switchedOn);
		}
	}

	private void UpdateContent()
	{
		if (setColors) {
			background.color = _switchedOn ? activeBackgroundColor : normalBackgroundColor;
			thumb.color = _switchedOn ? activeThumbColor : normalThumbColor;
		}
	}

	private void Update()
	{
		if (!pointerDown) {
			// A rate of 4 per second makes a full travel take 0.25 s. Unscaled time keeps it
			// moving while timeScale is 0.
			movePercent = Mathf.MoveTowards (movePercent, _switchedOn ? 1f : 0f, Time.unscaledDeltaTime * 4f);
			// Cleared so that percentDelta only ever holds the last drag frame's movement.
			percentDelta = 0f;
		} else {
			// move thumb to mouse position
			float width = background.rectTransform.rect.width - thumb.rectTransform.rect.width * (1f - thumbOverflow);
			float move = Input.mousePosition.x - lastMousePosition;
			percentDelta = move / width;
			movePercent = Mathf.Clamp01(movePercent + percentDelta);
			lastMousePosition = Input.mousePosition.x;
		}
		thumb.rectTransform.anchorMin = new Vector2 (movePercent, 0.5f);
		thumb.rectTransform.anchorMax = new Vector2 (movePercent, 0.5f);
		// Anchored at movePercent, the thumb is shifted by half its non-overflowing width toward
		// the centre: +13.4 at 0 and −13.4 at 1 for a 40-wide thumb.
		thumb.rectTransform.anchoredPosition = new Vector2 (Mathf.Lerp (1f, -1f, movePercent) * thumb.rectTransform.rect.width * 0.5f * (1f - thumbOverflow), 0);
	}

	private void Start()
	{
		UpdateContent ();
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		if (!interactable) return;
		pointerDown = true;
		pointerDownPercent = movePercent;
		lastMousePosition = Input.mousePosition.x;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		// pointerDown is cleared before the interactable check, so a switch made non-interactable
		// mid-drag still stops following the mouse.
		pointerDown = false;
		if (!interactable) return;
		// this is a crude method to check whether the mouse has moved away from the mouse position when being pressed but still be released on the switch
		if (Mathf.Abs(pointerDownPercent - movePercent) < 0.01f) {
			// The thumb barely moved, so the release counts as a tap.
			Switch ();
		} else if (Mathf.Abs (percentDelta) > 0.01f) {
			// The last drag frame still moved more than 1% of the travel, as in a flick.
			Switch ();
		} else if (_switchedOn && movePercent == 0f || !_switchedOn && movePercent == 1f) {
			// The thumb was dragged fully to the opposite end. In every other case, Update eases
			// it back to the current state.
			Switch ();
		}
	}

	/// <summary>
	/// A non-generic subclass, so that the bool event can be serialized and shown in the Inspector.
	/// </summary>
	[System.Serializable]
	public class MyEventType : UnityEvent<bool> { }
}
