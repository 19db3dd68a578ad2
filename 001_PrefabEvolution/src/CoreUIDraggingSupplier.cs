/*
 * Lets the pointer drag a UI RectTransform by moving its anchors. Pointer down records the start
 * position and anchors, each drag shifts both anchors by the pointer offset as a fraction of the
 * parent's size, and pointer up ends the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CoreUIDraggingSupplier : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

	public RectTransform objectToDrag;

	private bool _isdragging = false;
	public bool isDragging  {
		get {
			return this._isdragging;
		}
	}

	public bool draggingPossible = true;

	private bool pointerDown = false;

	public void Start() {
		if (objectToDrag == null) {
			objectToDrag = GetComponent<RectTransform>();
		}
	}

	private Vector2 originMinAchnor;
	private Vector2 originMaxAchnor;

	private Vector2 mouseStart;

	private Rect parentRect;
	private Vector2 anchorDelta;

	public void OnDrag(PointerEventData eventData) {
		if (pointerDown && draggingPossible) {

			// The parent must be a RectTransform, or this cast throws.
			parentRect = ((RectTransform)objectToDrag.parent).rect;

			// Example: moving the pointer 100 px right in an 800 px wide parent adds 0.125, so
			// anchorMin.x 0.1 becomes 0.225.
			anchorDelta = new Vector2((Input.mousePosition.x - mouseStart.x) / parentRect.width,
			                          (Input.mousePosition.y - mouseStart.y) / parentRect.height);

			objectToDrag.anchorMin = this.originMinAchnor + anchorDelta;
			objectToDrag.anchorMax = this.originMaxAchnor + anchorDelta;
			this._isdragging = true;
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		pointerDown = true;
		mouseStart = Input.mousePosition;
		originMinAchnor = objectToDrag.anchorMin;
		originMaxAchnor = objectToDrag.anchorMax;
	}

	public void OnPointerUp(PointerEventData eventData) {
		pointerDown = false;
		this._isdragging = false;
	}
}
