/*
 * Base for UI panels, combining a static registry of started objects with a fade-and-scale
 * animation state machine. The registry backs lookup by id, pointer hit tests and layout
 * refreshes. Start registers the object and sets its first visible or hidden state, possibly
 * beginning an opening animation. The hidden setter starts hiding or unhiding, and Close starts
 * closing, which ends by destroying the object. Update advances whichever of opening, closing or
 * hiding is active, once its pre-delay timer completes, by lerping CanvasGroup alpha and a scale
 * between 0.9 and 1. Subclasses override Start, Update and OnDestroy and call the base versions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;



[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
public class CoreUIObject : MonoBehaviour
{

	/// <summary>
	/// Filled in Start and emptied in OnDestroy, so objects that never started are missing from id
	/// lookups, pointer queries and RefreshAllLayouts.
	/// </summary>
	private static List<CoreUIObject> allObjects = new List<CoreUIObject>();
	
	/// <summary>
	/// Returns the first match in start order, so with duplicate ids the earliest registered wins;
	/// null when none matches.
	/// </summary>
	public static CoreUIObject GetObjectById (string id)
	{
		foreach(CoreUIObject obj in allObjects)
		{
			if(obj.id == id)
			{
				return obj;
			}
		}
		return null;
	}

	

	//---------
	/**
	 * The string id of the CoreUIObject.
	**/
	//---------
	public string id;


	//---------
	/**
	 * Set to true, the gameObject is deactivated when the CoreUIObject is hidden.
	 * Careful: CoreUIObjects with this value set to true have to open and close manually (GameObject.SetActive()).
	**/
	//---------
	public bool deactivateGameObjectWhenHidden;

	[SerializeField]
	private bool _isInteractionBlocker = true;
	public bool isInteractionBlocker
	{
		get
		{
			return _isInteractionBlocker;
		}
		set
		{
			_isInteractionBlocker = value;
		}
	}
	//---------
	/**
	 * Returns a array of all CoreUIObjects, the user is pointing to.
	**/
	//---------
	public static CoreUIObject[] GetObjectsUnderPointer (bool ignoreHiddenObjects = true)
	{
		List<CoreUIObject> pointerObjectList = new List<CoreUIObject>();
		foreach(CoreUIObject obj in allObjects)
		{
			if(obj == null) Debug.Log("noooooooooooooo");
			// An object whose hidden flag is set is skipped as soon as hiding begins, since
			// _hidden changes before the fade runs.
			if(obj.pointerInside)
			{
				if(ignoreHiddenObjects && obj._hidden) {continue;}
				pointerObjectList.Add(obj);
			}
		}
		return pointerObjectList.ToArray();
	}


	public bool pointerInside
	{
		get
		{
			Vector3 inputPosition;
			if(CoreBase.isMobile)
			{
				if(Input.touchCount == 0)
				{
					return false;
				}
				// Only the first touch is tested on mobile, and no touch means no hit.
				inputPosition = Input.GetTouch(0).position;
			}
			else
			{
				inputPosition = Input.mousePosition;
			}
			
			Vector3[] worldCorners = new Vector3[4];
			rectTransform.GetWorldCorners(worldCorners);
			
			// Corners 0 and 2 are bottom-left and top-right; comparing them with the input
			// position matches pixel coordinates in a Screen Space - Overlay canvas.
			return new Rect(worldCorners[0].x, worldCorners[0].y, worldCorners[2].x - worldCorners[0].x, worldCorners[2].y - worldCorners[0].y).Contains(inputPosition);
		}
	}
	
	
	//-------------------------
	
	
	
	

	//-------------------------

	public float openingPreDelay;

	public float closingPreDelay;

	public float hidingPreDelay;

	private bool closing;
	private bool opening;
	private bool hiding;

	/// <summary>
	/// Created when a transition starts; Update waits until their percent reaches 1 before
	/// animating.
	/// </summary>
	private TimeSupplier closingPreDelayTimer;
	private TimeSupplier openingPreDelayTimer;
	private TimeSupplier hidingPreDelayTimer;

	public RectTransform rectTransform;
	public CanvasGroup canvasGroup;

	private TimeSupplier openingTimer = new TimeSupplier(CoreUILayout.openingDuration, false, 0);
	private TimeSupplier hidingTimer = new TimeSupplier(CoreUILayout.hidingDuration, false, 0);

	private TimeSupplier closingTimer;

	/// <summary>
	/// Captured when closing or hiding starts, so the fade continues from the current alpha and
	/// scale instead of jumping.
	/// </summary>
	private float startingCanvasGroupAlpha;
	private float startingRectScale;
	
	
	
	
	
	//-------------

	public bool openingAnimation = true;

	public bool closingAnimation = true;

	public bool hidingAnimation = true;

	public bool unhidingAnimation = true;
	
	
	[SerializeField]
	private bool _hidden;

	/// <summary>
	/// Set when opening or unhiding first completes; from then on Update spends the next ten frames
	/// of firstShowingHack toggling canvasGroup.interactable off and back.
	/// </summary>
	private bool firstFullVisible;


	//---------
	/**
	 * Returns if the CoreUIObject is in closing mode.
	**/
	//---------
	public bool isClosing
	{
		get
		{
			return closing;
		}
	}
	
	
	//---------
	/**
	 * Returns if the CoreUIObject is in opening mode.
	**/
	//---------
	public bool isOpening
	{
		get
		{
			return opening;
		}
	}
	
	
	//---------
	/**
	 * Returns if the CoreUIObject is in hiding mode.
	**/
	//---------
	public bool isHiding
	{
		get
		{
			return hiding;
		}
	}
	
	
	//---------
	/**
	 * Returns if the CoreUIObject is in any animation mode.
	**/
	//---------
	public bool isAnimating
	{
		get
		{
			return closing || opening || hiding;
		}
	}
   
	
	//---------
	/**
	 * Returns the closing animation percent.
	**/
	//---------
	public float closingPercent
	{
		get
		{
			return closing ? closingTimer.percent : 0;
		}
	}
	
	
	//---------
	/**
	 * Returns the hiding animation percent.
	**/
	//---------
	public float hidingPercent
	{
		get
		{
			if(hiding)
			{
				// 0 means shown and 1 hidden; while unhiding it returns 1 minus the timer, so a
				// timer at 0.25 gives 0.75.
				return _hidden ? hidingTimer.percent : 1 - hidingTimer.percent;
			}
			else
			{
				return _hidden ? 1 : 0;
			}
		}
	}
	
	
	//---------
	/**
	 * Returns if the  CoreUIObject is interactable.
	 * Alias for CoreUIObject.canvasgroup.interactable
	**/
	//---------
	
	[SerializeField]
	private bool _interactable = true;
	public virtual bool interactable
	{
		get
		{
			return _interactable;
		}
		set
		{	
			// When an animation has forced the group non-interactable while _interactable is true,
			// only the stored value changes; Update applies it when the animation ends.
			if(canvasGroup.interactable || !_interactable)
			{
				canvasGroup.interactable = value;
			}
			_interactable = value;
		}
	}

	private int firstShowingHack = 10;
	
	//-------------

	public virtual bool hidden
	{
		get
		{
			return _hidden;
		}
		
		set
		{
			// Ignored while closing or when the value is unchanged.
			if(closing || _hidden == value) {return;}
			
			opening = false;
			hidingTimer.Reset();
			_hidden = value;
			// Ensures rectTransform and canvasGroup are resolved even if the setter runs before
			// this object's own OnEnable.
			OnEnable();
			canvasGroup.blocksRaycasts = !value;
			// Animations run only in play mode; in the editor the end state is applied at once.
			if(Application.isPlaying && ((value && hidingAnimation) || (!value && unhidingAnimation)))
			{
			
				// Activated so Update can run the fade, even for objects that deactivate when
				// hidden.
				gameObject.SetActive(true);
			
				hiding = true;
				hidingPreDelayTimer = new TimeSupplier(hidingPreDelay, false, 0);

				canvasGroup.interactable = false;
				
				
				startingCanvasGroupAlpha = canvasGroup.alpha;
				startingRectScale = rectTransform.localScale.x;
			}
			else
			{
				if(deactivateGameObjectWhenHidden)
				{
					gameObject.SetActive(!value);
				}
				
				canvasGroup.interactable = !value && _interactable;
				canvasGroup.alpha = value ? 0 : 1;
				// The hidden rest state, alpha 0 and scale 0.9, matches the end points of the
				// hiding animation.
				rectTransform.localScale = Vector3.one * (value ? 0.9f : 1.0f);
			}
		}
		
	}


	//-------------------------
	
	public virtual void RefreshLayout ()
	{
		
	}
	
	public static void RefreshAllLayouts ()
	{
		for(int i = 0; i < allObjects.Count; i++)
		{
			allObjects[i].RefreshLayout();
		}
	}


	//-------------------------

	


	public virtual void Close ()
	{
		
		canvasGroup.interactable = false;
		
		startingCanvasGroupAlpha = canvasGroup.alpha;
		startingRectScale = rectTransform.localScale.x;
		
		closingPreDelayTimer = new TimeSupplier(closingPreDelay, false, 0);
		closingTimer = new TimeSupplier(CoreUILayout.closingDuration, false, 0);
			
		opening = false;
		hiding = false;
		// Without a closing animation, or when already hidden, the object is destroyed at once:
		// Destroy in play mode, DestroyImmediate in the editor, where Destroy may not be used.
		if(closingAnimation && !_hidden)
		{
			closing = true;
		}
		else if(Application.isPlaying)
		{
			Destroy(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject,false);
		}
	}

	
	//-------------------------

	public static void ClearList ()
	{
	     allObjects.Clear();
	}


	//-------------------------

	protected virtual void OnEnable ()
	{
		if(rectTransform == null)
		{
			rectTransform = GetComponent<RectTransform>();
		}
		
		if(canvasGroup == null)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}
	}
	
	
	protected virtual void OnDestroy ()
	{
		allObjects.Remove(this);
	}
	
	protected virtual void Start ()
	{
		allObjects.Add(this);
		
		if(hidden)
		{
			canvasGroup.blocksRaycasts = false;
			canvasGroup.interactable = false;
			canvasGroup.alpha = 0;
			
			if(deactivateGameObjectWhenHidden)
			{
				gameObject.SetActive(false);
			}
			
			// A hidden object starts at the hidden end state: no raycasts, alpha 0, scale 0.9.
			hidingTimer.percent = 1;
			rectTransform.localScale = Vector3.one * 0.9f;
		}
		else
		{
			if(openingAnimation && Application.isPlaying)
			{
				canvasGroup.interactable = false;
				opening = true;	
				canvasGroup.alpha = 0;
				
				// Opening only sets alpha to 0 here; the scale is first changed once the pre-delay
				// completes.
				openingPreDelayTimer = new TimeSupplier(openingPreDelay, false, 0);
				
				
				
			}
			else
			{
				canvasGroup.interactable = _interactable;
				canvasGroup.alpha = 1;
				rectTransform.localScale = Vector3.one;
			}
		}
	}
	
	//-------------------------
	
	protected virtual void Update ()
	{
		if(firstFullVisible)
		{
			if(firstShowingHack > 0)
			{
				firstShowingHack--;
				canvasGroup.interactable = false;
				canvasGroup.interactable = _interactable;
			}
		}
		
		// At most one of opening, closing and hiding runs per frame, in that priority; the hidden
		// setter clears opening, and Close clears opening and hiding.
		if(opening)
		{
			if(openingPreDelayTimer.percent == 1)
			{
				
				float percent = openingTimer.percent;
				float animatedValue = Transition.EaseOutCubic(percent);
				
				canvasGroup.alpha = animatedValue;
				rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * 0.9f, Vector3.one, animatedValue);
				
				if(percent == 1)
				{
					opening = false;
					canvasGroup.interactable = _interactable;
					firstFullVisible = true;
				}
			}
		}
		else
		if(closing)
		{
			if(closingPreDelayTimer.percent == 1)
			{
				
				float percent = closingTimer.percent;
				
				float slowedPercent = Transition.EaseInCubic(percent);
				
				canvasGroup.alpha = Mathf.Lerp(startingCanvasGroupAlpha, 0, slowedPercent);
				rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * startingRectScale, Vector3.one * 0.9f, slowedPercent);
				
				if(percent == 1)
				{
					Destroy(gameObject);
				}
			}
		}
		else
		if(hiding)
		{
			if(hidingPreDelayTimer.percent == 1)
			{
				float percent = hidingTimer.percent;
				
				if(_hidden)
				{
					float slowedPercent = Transition.EaseInCubic(percent);
					
					canvasGroup.alpha = Mathf.Lerp(startingCanvasGroupAlpha, 0, slowedPercent);
					rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * startingRectScale, Vector3.one * 0.9f, slowedPercent);
				}
				else
				{
					float slowedPercent = Transition.EaseOutCubic(percent);
					
					canvasGroup.alpha = Mathf.Lerp(startingCanvasGroupAlpha, 1, slowedPercent);
					rectTransform.localScale = MathSupplier.LerpWithOverflow(Vector3.one * startingRectScale, Vector3.one, slowedPercent);
				}
				
				if(percent == 1)
				{
					// Unhiding restores interactivity at its end; hiding ends by deactivating the
					// object only when deactivateGameObjectWhenHidden is set.
					hiding = false;
					if(!_hidden)
					{
						canvasGroup.interactable = _interactable;
						firstFullVisible = true;
					}
					else
					if(deactivateGameObjectWhenHidden)
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
		
	}
	//-------------------------
}
