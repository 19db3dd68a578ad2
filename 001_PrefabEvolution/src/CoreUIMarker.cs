/*
 * Draws the on-screen label for one CoreMarker and shows either a language term or plain text. The
 * label follows the marker's 2D position and switches between a compact head view and an expanded
 * text view when the marker's closed flag changes. CoreUIMarkerManager assigns the marker through
 * SetMarkerInstance and writes displayRect and scale each frame. LateUpdate then re-reads the
 * marker, refreshes the text only when its source values change, places the rect and runs the
 * head/text switch animation from closeSwitchTimer. Clicks can push a term into the main infobox,
 * dispatch the marker's event or keep a closed marker expanded until a later mouse release.
 */
using UnityEngine;


[ExecuteInEditMode()]
public class CoreUIMarker : CoreUIObject
{



	//-----------------------------
	public float scale = 1;
	public CoreUITextSetter textSetter;
	public RectTransform textTransform;
	public RectTransform headTransform;
	
	/// <summary>
	/// Container rect set by the manager each frame; LateUpdate adds its x and y to the marker
	/// position and scales by width and height over the screen size, so with the default zero size
	/// every label sits at (0,0) until the manager writes a real rect.
	/// </summary>
	public Rect displayRect = new Rect(0,0,0,0);


	//-------------------------
	private CoreMarker _markerInstance;
	public CoreMarker markerInstance
	{
		get
		{
			return _markerInstance;
		}
	}
	
	//-------------------------
	
	
	public void SetMarkerInstance (CoreMarker markerInstance)
	{
		_markerInstance = markerInstance;
		if(_markerInstance)
		{
			_markerInstance.LateUpdate();
			// With hidingAnimation off, a marker that starts undrawn is hidden at once instead of
			// fading out; it is switched back on for later changes, and unhiding is untouched
			// because unhidingAnimation stays on.
			hidingAnimation = false;
			hidden = !_markerInstance.drawMarker;
			hidingAnimation = true;
		}
	}
	


	//-------------
	
	//-------------------------------------
	
	//-------------------------------------
	
	
	
	
	

	private bool useTerm;
	private string text;
	private string termID;


	//-----------------------

	public bool closingMarker;
	/// <summary>
	/// Set by ClosedMarkerClick; while true, LateUpdate skips syncing with the marker's closed
	/// flag, so the expanded view stays until a mouse release not flagged by beholdFromClosing.
	/// </summary>
	private bool temporarilyVisible;
	
	/// <summary>
	/// Marks that the current click came from this label, so the next mouse release in LateUpdate
	/// keeps temporarilyVisible; every release resets it.
	/// </summary>
	private bool beholdFromClosing; // hack



	/// <summary>
	/// Its percent, from 0 to 1, drives the head/text switch animation in LateUpdate.
	/// </summary>
	private TimeSupplier closeSwitchTimer = new TimeSupplier(0.5f,false,0.5f);
	
	

	private int reactivationFrames = 2;


	//-------------------------
	
	
	
	//-------------------------

	protected override void Start ()
	{
		// Turned off before base.Start so the label shows at full alpha at once, and a later Close
		// from the manager destroys it immediately instead of fading.
		openingAnimation = false;
		closingAnimation = false;
		base.Start();
		if(_markerInstance)
		{
			UpdateTextSetter();
			// Only the view matching the closed flag starts active; both are enabled again
			// whenever a switch animation begins.
			headTransform.gameObject.SetActive(_markerInstance.closed);
			textTransform.gameObject.SetActive(!_markerInstance.closed);
			_markerInstance.LateUpdate();
		}
		Update();
	}

	//-------------------------
	
	public void MarkerClick ()
	{

		if(_markerInstance != null)
		{
			if(_markerInstance.useTerm)
			{
				CoreLanguageTerm languageTerm = CoreLanguage.GetLanguageTerm(_markerInstance.termID);
				// When the lookup gives emptyTerm, the infobox keeps its current term.
				if(languageTerm != CoreLanguageTerm.emptyTerm)
				{
					CoreUIMainInfoboxContent.languageTerm = languageTerm;
				}
			}
			
			if(_markerInstance.isEventDispatcher)
			{
				CoreEventSystem.DispatchEvent(_markerInstance.eventToDispatch);
			}
		}
		
		if(temporarilyVisible)
		{
			// Keeps the release of this same click from collapsing the temporarily expanded view.
			beholdFromClosing = true;
		}
	}
	
	public void ClosedMarkerClick ()
	{
		temporarilyVisible = true;
		// closingMarker false and percent 0 restart the opening animation from its start, with
		// both views active so both can be scaled.
		closingMarker = false;
		closeSwitchTimer.percent = 0;
		headTransform.gameObject.SetActive(true);
		textTransform.gameObject.SetActive(true);
		beholdFromClosing = true;
	}
	
	//-------------------------
	
	private void UpdateTextSetter ()
	{
		// Cached so LateUpdate can compare them with the marker and call the text setter only when
		// one of them differs.
		termID = _markerInstance.termID;
		text = _markerInstance.text;
		useTerm = _markerInstance.useTerm;
			
		if(useTerm)
		{
			textSetter.SetTermText(termID);
		}
		else
		{
			textSetter.SetNormalText(text);
		}
	}
	
	
	
	//-------------------------
	
	
	
	
	
	protected void LateUpdate ()
	{
		
		if(_markerInstance)
		{
			
			// For the first two frames the object is switched off and on again; after that
			// reactivationFrames stays at or below zero.
			if(reactivationFrames-- > 0)
			{
				gameObject.SetActive(false);
				gameObject.SetActive(true);
			}
	
			if(useTerm != _markerInstance.useTerm || text != _markerInstance.text || termID != _markerInstance.termID)
			{
				UpdateTextSetter();
			}
	
			
			_markerInstance.LateUpdate();
		
		
		
			Vector2 position2D = _markerInstance.position2D;
			// Example: marker at (100,50), displayRect (-20,0,960,540) on a 1920x1080 screen gives
			// x = 80 * 0.5 = 40 and y = 50 * 0.5 = 25.
			position2D.x = (position2D.x + displayRect.x) * displayRect.width/Screen.width;
			position2D.y = (position2D.y + displayRect.y) * displayRect.height/Screen.height;
		
			rectTransform.anchoredPosition = position2D;
		
			// Follows drawMarker every frame; the hidden setter ignores unchanged values, so a
			// fade only starts when drawMarker changes.
			hidden = !_markerInstance.drawMarker;
			
			
			 
			if(temporarilyVisible)
			{
				if(Input.GetMouseButtonUp(0))
				{
					if(!beholdFromClosing)
					{
						temporarilyVisible = false;
					}
					beholdFromClosing = false;
				}
			}
			else
			if(_markerInstance.closed && !closingMarker || !_markerInstance.closed && closingMarker )
			{
				closingMarker = _markerInstance.closed;
				closeSwitchTimer.percent = 1 - closeSwitchTimer.percent;
				headTransform.gameObject.SetActive(true);
				textTransform.gameObject.SetActive(true);
			}
			
			if(closeSwitchTimer.isRunning)
			{
				
				float p = closeSwitchTimer.percent;
				
				if(closingMarker)
				{
					headTransform.localScale = Vector3.one * scale * Transition.Calc(Transition.Easing.EaseOutBack, 0 ,p);
					// p * 2 makes the text's shrink term run at twice the timer's speed, and
					// Mathf.Min caps it at 1 so the scale never goes below zero.
					textTransform.localScale = Vector3.one * scale * (1-Mathf.Min(1,Transition.Calc(Transition.Easing.EaseOutQuad, 1, p * 2)));
					textTransform.localEulerAngles = new Vector3(0,0,60*Transition.Calc(Transition.Easing.EaseInElastic, 0, p));
					
					if(closeSwitchTimer.percent == 1)
					{
						// At the end of closing only the head stays active; the opening branch
						// below does the mirror image with the head.
						textTransform.gameObject.SetActive(false);
					}
				}
				else
				{
					headTransform.localScale = Vector3.one * scale * (1-Transition.Calc(Transition.Easing.EaseInCubic, 1, p));
					textTransform.localScale = Vector3.one * scale * Transition.Calc(Transition.Easing.EaseInOutBack, 0, p);
					textTransform.localEulerAngles = new Vector3(0,0,90*(1-Transition.Calc(Transition.Easing.EaseOutBack, 0, p)));
					if(closeSwitchTimer.percent == 1)
					{
						headTransform.gameObject.SetActive(false);
					}
				}
					
			}
			else
			if(!_markerInstance.scalable)
			{
				headTransform.localScale = Vector3.one;
				textTransform.localScale = Vector3.one;
			}
			else
			if(!float.IsNaN(scale))
			{
				headTransform.localScale = Vector3.one * scale;
				textTransform.localScale = Vector3.one * scale;
			}
		
		}
		
	}
	
	//-------------------------
	
}
