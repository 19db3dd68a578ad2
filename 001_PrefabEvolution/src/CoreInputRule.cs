/*
 * Turns one configured input source (a keyboard key or typed string, mouse buttons or motion,
 * touch gestures, or a named axis) into a per-frame accepted flag and float value. The owner calls
 * Update once per frame; it clears both results, then the branch for ruleType sets them through
 * SetValue, which defaults to 1 for plain triggers. Double presses, clicks and taps share one
 * timestamp in IsDoublePress and one doublePress flag. Mouse and touch rules keep last positions
 * between frames to compute deltas, and can be limited to a screen region given in pixels or as
 * fractions of the screen.
 */
using UnityEngine;

[System.Serializable]
public class CoreInputRule
{
	public enum RuleType
	{
		Keyboard,
		Mouse,
		Touch,
		Axis
	}
	
	public enum KeyboardRules
	{
		Press,
		Hold,
		Release,
		DoublePress,
		DoublePressHold
	}
	
	public enum MouseRules
	{
		Press,
		Hold,
		Release,
		DoubleClick,
		DoubleClickHold,
		MoveHorizontal,
		MoveVertical,
		ScrollWheel
	}
	
	public enum TouchRules
	{
		Press,
		Hold,
		Release,
		DoubleTap,
		DoubleTapHold,
		DragHorizontal,
		DragVertical,
		TwoFingerDragHorizontal,
		TwoFingerDragVertical,
		TwoFingerZoom,
		TwoFingerRotate,
		ThreeFingerDragHorizontal,
		ThreeFingerDragVertical,
		ThreeFingerZoom
	}
	
	public enum AxisRules
	{
		RawData,
		SmoothData
	}
	
		
	public RuleType ruleType;
	public KeyboardRules keyboardRule;
	public MouseRules mouseRule;
	public TouchRules touchRule;
	public AxisRules axisRule;

	
	public bool accepted
	{
		get
		{
			return _accepted;
		}
	}
	
	public float value
	{
		get
		{
			return _value;
		}
	}
	
	public bool useKeyCode;
	public string inputString;
	public int mouseButton;
	public bool screenRelativeValues;
	public bool useRegion;
	public bool usePixelRegion;
	public Rect pixelRect = new Rect(0, 0, 50, 50);
	public Rect relativeRect = new Rect(0, 0, 1, 1);
	public KeyCode keyCode;
	public string axisName;
	public bool axisAcceptZeroValues;
	
	/// <summary>
	/// Latch for the inputString mode: set when the string is typed, cleared only when no key at
	/// all is held.
	/// </summary>
	private bool keyDown;
	[SerializeField] private bool _accepted;
	[SerializeField] private float _value;
	private float clickTime;
	private bool doublePress;
	
	private Vector3 lastMousePosition;
	private Vector3 mouseDelta;
	private float mouseWheelDelta;
	private float axisValue;
	
	/// <summary>
	/// Touch state carried from one Update to the next; it is only correct if Update runs every
	/// frame.
	/// </summary>
	private int touchCount;
	private int lastTouchCount;
	private Vector2 lastTouchPosition1 = Vector2.zero;
	private Vector2 lastTouchPosition2 = Vector2.zero;
	private Vector2 lastTouchPosition3 = Vector2.zero;
	private float lastTouchAngle;
	private float touchAngle;
	private Touch[] touches;
	private float touchZoomStartValue;
	
	private void SetValue(float val = 1.0f)
	{
		_value = val;
		_accepted = true;
	}
	
	/// <summary>
	/// Compares against the previous press on unscaled time, so a paused game still detects
	/// doubles. Presses at 10.0 s and 10.2 s differ by 0.2 &lt; 0.25 and count as a double;
	/// clickTime is then set to 0 so a third quick press starts a new pair instead of counting
	/// again.
	/// </summary>
	private bool IsDoublePress()
	{
		if(Time.unscaledTime - clickTime < 0.25f)
		{
			clickTime = 0;
			return true;
		}
		else
		{
			clickTime = Time.unscaledTime;
		}
		return false;
	}
	
	public void Update()
	{
		// Results are cleared first, so a rule is accepted only in a frame where its condition
		// holds.
		this._accepted = false;
		_value = 0;
		
		switch(this.ruleType)
		{
			case RuleType.Keyboard:
				if(useKeyCode)
				{
					// doublePress is set on the second press within the window and cleared on key
					// up, so DoublePressHold stays accepted only while that second press is held.
					if(Input.GetKeyDown(keyCode) && IsDoublePress())
					{
						doublePress = true;
					}
					if(Input.GetKeyUp(keyCode))
					{
						doublePress = false;
					}
					switch(keyboardRule)
					{
						case KeyboardRules.Press:
							if(Input.GetKeyDown(keyCode))
							{
								SetValue();
							}
							break;
						case KeyboardRules.Hold:
							if(Input.GetKey(keyCode))
							{
								SetValue();
							}
							break;
						case KeyboardRules.Release:
							if(Input.GetKeyUp(keyCode))
							{
								SetValue();
							}
							break;
						case KeyboardRules.DoublePress:
							if(Input.GetKeyDown(keyCode) && doublePress)
							{
								SetValue();
							}
							break;
						case KeyboardRules.DoublePressHold:
							if(Input.GetKey(keyCode) && doublePress)
							{
								SetValue();
							}
							break;
					}
				}
				else if(!string.IsNullOrEmpty(inputString))
				{
					if(!keyDown)
					{
						// Needs Input.inputString to equal the whole string in a single frame;
						// text typed over several frames does not match.
						if(Input.inputString == inputString)
						{
							if(IsDoublePress())
							{
								doublePress = true;
							}
							keyDown = true;
							if(keyboardRule == KeyboardRules.Press || (keyboardRule == KeyboardRules.DoublePress && doublePress))
							{
								SetValue();
							}
						}
					}
					else if(!Input.anyKey)
					{
						doublePress = false;
						keyDown = false;
						if(keyboardRule == KeyboardRules.Release)
						{
							SetValue();
						}
					}
					else if(keyboardRule == KeyboardRules.Hold || (keyboardRule == KeyboardRules.DoublePressHold && doublePress))
					{
						SetValue();
					}
				}
				break;

			case RuleType.Mouse:
				// On mobile the rule returns at once, leaving accepted false and value 0.
				if(CoreBase.isMobile)
				{
					return;
				}
				mouseWheelDelta = Input.GetAxisRaw("Mouse ScrollWheel");
				// Restarting the reference position on any button down makes the delta 0 in the
				// press frame instead of the jump since the last Update.
				if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
				{
					lastMousePosition = Input.mousePosition;
				}
				mouseDelta = Input.mousePosition - lastMousePosition;
				lastMousePosition = Input.mousePosition;
				
				if(Input.GetMouseButtonDown(mouseButton) && IsDoublePress())
				{
					doublePress = true;
				}
				if(Input.GetMouseButtonUp(mouseButton))
				{
					doublePress = false;
				}
				
				bool isActive = true;
				if(useRegion)
				{
					if(usePixelRegion)
					{
						if(!RectSupplier.MouseInside(pixelRect))
						{
							isActive = false;
						}
					}
					else if(!RectSupplier.MouseInside(new Rect(relativeRect.x * Screen.width, relativeRect.y * Screen.height, relativeRect.width * Screen.width, relativeRect.height * Screen.height)))
					{
						isActive = false;
					}
				}
				
				if(isActive)
				{
					switch(mouseRule)
					{
						case MouseRules.Press:
							if(Input.GetMouseButtonDown(mouseButton))
							{
								SetValue();
							}
							break;
						case MouseRules.Hold:
							if(Input.GetMouseButton(mouseButton))
							{
								SetValue();
							}
							break;
						case MouseRules.Release:
							if(Input.GetMouseButtonUp(mouseButton))
							{
								SetValue();
							}
							break;
						case MouseRules.DoubleClick:
							if(Input.GetMouseButtonDown(mouseButton) && doublePress)
							{
								SetValue();
							}
							break;
						case MouseRules.DoubleClickHold:
							if(Input.GetMouseButton(mouseButton) && doublePress)
							{
								SetValue();
							}
							break;
						case MouseRules.ScrollWheel:
							if(mouseWheelDelta != 0)
							{
								// Scaled by 100, so a wheel step of 0.1 reports 10.
								SetValue(mouseWheelDelta * 100);
							}
							break;
						case MouseRules.MoveHorizontal:
							// Set even when the delta is 0, so this rule is accepted in every
							// active frame.
							SetValue(screenRelativeValues ? mouseDelta.x / Screen.width : mouseDelta.x);
							break;
						case MouseRules.MoveVertical:
							SetValue(screenRelativeValues ? mouseDelta.y / Screen.height : mouseDelta.y);
							break;
					}
				}
				break;
				
			case RuleType.Touch:
				lastTouchCount = touchCount;
				touchCount = Input.touchCount;
				
				touches = Input.touches;
				
				// When a finger is added or lifted, the stored positions are reseeded so drag
				// deltas do not jump between different fingers.
				if(lastTouchCount != touchCount)
				{
					if(touchCount > 0)
					{
						lastTouchPosition1 = touches[0].position;
					}
					if(touchCount > 1)
					{
						lastTouchPosition2 = touches[1].position;
					}
					if(touchCount > 2)
					{
						lastTouchPosition3 = touches[2].position;
					}
				}
				
				isActive = true;
				if(useRegion && touchCount > 0)
				{
					// Touch y counts from the bottom of the screen and is flipped to count from
					// the top for the region test, e.g. y 1000 on a 1080 high screen becomes 80.
					// Only the first touch is tested.
					Vector2 touchPosition = new Vector2(touches[0].position.x, Screen.height - touches[0].position.y);
					if(usePixelRegion)
					{
						if(!pixelRect.Contains(touchPosition))
						{
							isActive = false;
						}
					}
					else if(!new Rect(relativeRect.x * Screen.width, relativeRect.y * Screen.height, relativeRect.width * Screen.width, relativeRect.height * Screen.height).Contains(touchPosition))
					{
						isActive = false;
					}
				}
				
				if(isActive)
				{
					// A double tap is counted only when the first finger lands, not when more
					// fingers are added.
					if(touchCount > 0 && lastTouchCount == 0 && IsDoublePress())
					{
						doublePress = true;
					}
					if(touchCount == 0 && lastTouchCount > 0)
					{
						doublePress = false;
					}
					switch(touchRule)
					{
						case TouchRules.Press:
							if(touchCount > 0 && lastTouchCount == 0)
							{
								SetValue();
							}
							break;
						case TouchRules.Hold:
							if(touchCount == 1)
							{
								SetValue();
							}
							break;
						case TouchRules.Release:
							if(touchCount == 0 && lastTouchCount > 0)
							{
								SetValue();
							}
							break;
						case TouchRules.DoubleTap:
							if(touchCount > 0 && lastTouchCount == 0 && doublePress)
							{
								SetValue();
							}
							break;
						case TouchRules.DoubleTapHold:
							if(touchCount == 1 && doublePress)
							{
								SetValue();
							}
							break;
						case TouchRules.DragHorizontal:
							
							if(touchCount == 1)
							{
								SetValue((touches[0].position.x - lastTouchPosition1.x) / (screenRelativeValues ? Screen.width : 1));
							}
							break;
						case TouchRules.DragVertical:
							if(touchCount == 1)
							{
								SetValue((touches[0].position.y - lastTouchPosition1.y) / (screenRelativeValues ? Screen.height : 1));
							}
							break;
						case TouchRules.TwoFingerDragHorizontal:
							if(touchCount == 2)
							{
								// Averages the finger movements, e.g. +30 and +10 pixels give 20,
								// or 0.02 on a 1000 pixel wide screen with screenRelativeValues.
								SetValue(((touches[0].position.x - lastTouchPosition1.x) + (touches[1].position.x - lastTouchPosition2.x)) * 0.5f / (screenRelativeValues ? Screen.width : 1));
							}
							break;
						case TouchRules.TwoFingerDragVertical:
							if(touchCount == 2)
							{
								SetValue(((touches[0].position.y - lastTouchPosition1.y) + (touches[1].position.y - lastTouchPosition2.y)) * 0.5f / (screenRelativeValues ? Screen.height : 1));
							}
							break;
						case TouchRules.ThreeFingerDragHorizontal:
							if(touchCount == 3)
							{
								SetValue(((touches[0].position.x - lastTouchPosition1.x) + (touches[1].position.x - lastTouchPosition2.x) + (touches[2].position.x - lastTouchPosition3.x)) / 3 / (screenRelativeValues ? Screen.width : 1));
							}
							break;
						case TouchRules.ThreeFingerDragVertical:
							if(touchCount == 3)
							{
								SetValue(((touches[0].position.y - lastTouchPosition1.y) + (touches[1].position.y - lastTouchPosition2.y) + (touches[2].position.y - lastTouchPosition3.y)) / 3 / (screenRelativeValues ? Screen.height : 1));
							}
							break;
						case TouchRules.TwoFingerZoom:
							if(touchCount == 2)
							{
								float value = Vector2.Distance(touches[0].position, touches[1].position);
								// On the first two-finger frame the start equals the current
								// distance, so the value is 0; afterwards it is the change since
								// the previous frame, e.g. 400 to 420 on 1920x1080 gives 20 /
								// 3840.
								if(lastTouchCount != 2)
								{
									touchZoomStartValue = value;
								}
								SetValue((value - touchZoomStartValue) / (screenRelativeValues ? Mathf.Max(Screen.height, Screen.width) * 2 : 1));
								touchZoomStartValue = value;
							}
							break;
						case TouchRules.TwoFingerRotate:
							if(touchCount == 2)
							{
								lastTouchAngle = touchAngle;
								touchAngle = GeometrySupplier.GetAngleBetweenPoints(touches[0].position, touches[1].position);
								// Wraps the angle step across the 0/360 seam: from 350 to 10 the
								// raw step is -340, lastTouchAngle becomes -10 and the step is 20,
								// reported as 20/360.
								if(touchAngle - lastTouchAngle > 180)
								{
									lastTouchAngle += 360;
								}
								else if(touchAngle - lastTouchAngle < -180)
								{
									lastTouchAngle -= 360;
								}
								// The first two-finger frame reports 0 because touchAngle still
								// holds an older angle.
								SetValue(lastTouchCount == 2 ? (touchAngle - lastTouchAngle) / 360 : 0);
							}
							break;
						case TouchRules.ThreeFingerZoom:
							if(touchCount == 3)
							{
								// Unlike the two-finger zoom, the start value is only taken when
								// three fingers land, so the value is the total change in the z
								// component since then, not a per-frame step.
								if(lastTouchCount != 3)
								{
									touchZoomStartValue = GeometrySupplier.CircleByPoints(touches[0].position, touches[1].position, touches[2].position).z;
								}
								SetValue((GeometrySupplier.CircleByPoints(touches[0].position, touches[1].position, touches[2].position).z - touchZoomStartValue) / (screenRelativeValues ? Mathf.Max(Screen.height, Screen.width) * 2 : 1));
							}
							break;
					}
				}
				// Stored after evaluation and regardless of region, so the next frame's deltas use
				// this frame's positions.
				if(touchCount > 0)
				{
					lastTouchPosition1 = touches[0].position;
				}
				if(touchCount > 1)
				{
					lastTouchPosition2 = touches[1].position;
				}
				if(touchCount > 2)
				{
					lastTouchPosition3 = touches[2].position;
				}
				break;
				
			case RuleType.Axis:
				try
				{
					// Unity throws for an axis name that is not set up; the exception is swallowed
					// and axisValue keeps its previous value.
					axisValue = axisRule == AxisRules.RawData ? Input.GetAxisRaw(axisName) : Input.GetAxis(axisName);
				}
				catch(System.Exception)
				{
					
				}
				// A zero reading is not accepted unless axisAcceptZeroValues is set.
				if(axisAcceptZeroValues || axisValue != 0)
				{
					SetValue(axisValue);
				}
				break;
		}
	}
}
