/*
 * Defines a timed camera transition, the colour blends tied to its progress, and rules choosing
 * which value groups it carries. Play installs it as CoreCamera's current transition, and
 * CoreCamera.Evaluate then calls Evaluate to advance time and reads percent and transitionPercent
 * to blend. At the end in play mode it loops or finishes. Finishing applies the goal values
 * through SetValues, then plays playWhenFinished and invokes the callback.
 */
using UnityEngine;

[System.Serializable]
public class CoreCameraTransition{
	[SerializeField]	
	private Transition _transition=new Transition();
	[SerializeField]	
	private float _duration=1;
	[SerializeField]
	private float _time=0;
	[SerializeField]	
	private bool _isPlaying=false;

	public CoreCameraValues goalValues;
	public bool finishWhenDone=true;
	public bool useTimeScale;
	public bool loop;
	public CoreCameraTransitionColorBlend[] colorBlends=new CoreCameraTransitionColorBlend[0];
	public CoreCameraTransition playWhenFinished;
	public CoreCameraTransitionRules rules=new CoreCameraTransitionRules();
	public System.Action callBackActionWhenFinished;
	/// <summary>
	/// Lets Evaluate advance at most once per unscaledTime value, even when the camera is evaluated
	/// several times a frame.
	/// </summary>
	private float lastTime;

	public void ApplyColorBlend(ref Color currentColor,float position){
		for(int i=0;i<colorBlends.Length;i++){
			colorBlends[i].Apply(ref currentColor,position);
		}
	}

	public Transition transition{
		get{return _transition;}
	}

	/// <summary>
	/// The setters below refresh the camera and require CoreCamera.instance.
	/// </summary>
	public float time{
		get{return _time;}
		set{
			_time=value; 
			CoreCamera.instance.UpdateCamera();
		}
	}

	public float duration{
		get{return _duration;}
		set{
			_duration=value;
			CoreCamera.instance.UpdateCamera();
		}
	}

	public float percent{
		// For example, time 0.5 with duration 2 gives 0.25.
		get{return _time/_duration;}
		set{
			// Out-of-range input is clamped; for example, 1.5 sets time to the full duration.
			value=Mathf.Clamp01(value);
			_time=_duration*value;
			CoreCamera.instance.UpdateCamera();
		}
	}

	public float transitionPercent{
		// Passes the linear percent through transition.Trans to get the blend factor.
		get{return transition.Trans(this.percent);}
	}

	public bool isPlaying{
		get{return _isPlaying;}
	}

	/// <summary>
	/// Plays the transition.
	/// </summary>
	public void Play(){
		_isPlaying=true;
		CoreCamera.instance.currentTransition=this;
	}

	/// <summary>
	/// Pauses the transition.
	/// </summary>
	public void Pause(){
		_isPlaying=false;
	}

	/// <summary>
	/// Removes this transition from current execution.
	/// </summary>
	public void Remove(){
		if(CoreCamera.instance!=null&&CoreCamera.instance.currentTransition==this)CoreCamera.instance.currentTransition=null;
	}

	/// <summary>
	/// Resets the transition.
	/// </summary>
	public void Reset(){
		_isPlaying=false;
		_time=0;
		Remove();
	}

	/// <summary>
	/// Evaluates the transition state by changing time. This is used by CoreCamera script.
	/// </summary>
	public void Evaluate(){
		if(Time.unscaledTime==lastTime)return;
		lastTime=Time.unscaledTime;
		if(_isPlaying){
			_time+=useTimeScale?Time.deltaTime:Time.unscaledDeltaTime;
		}
		// Even when paused, time is kept within 0..duration.
		_time=Mathf.Clamp(_time,0f,_duration);
		// Looping and finishing happen only in play mode; loop takes precedence over
		// finishWhenDone.
		if(Application.isPlaying&&_time==_duration){
			if(loop){
				_time=0;
			}else if(finishWhenDone&&_isPlaying){
				Finish();
			}
		}
	}

	/// <summary>
	/// Applies the transition and resets the transition.
	/// </summary>
	public void Apply(){
		// Reset removes the transition first, which restores the pre-transition values, so the
		// goal values are adopted onto that start state.
		Reset();
		CoreCameraValues newValues=CoreCamera.instance.GetValues();
		newValues.AdoptValues(goalValues,rules);
		CoreCamera.instance.SetValues(newValues);
	}

	/// <summary>
	/// Finish tranistion. This call finishes the transition by calling Apply() and also by playing the transition given in playWhenFinished if any.
	/// </summary>
	public void Finish(){
		Apply();
		if(playWhenFinished!=null){
			playWhenFinished.Play();
		}
		if(callBackActionWhenFinished!=null){
			callBackActionWhenFinished();
		}
	}
}

[System.Serializable]
public class CoreCameraTransitionColorBlend{
	public float position;
	public bool blendIn;
	public Color color=Color.white;
	public float duration=0.25f;

	/// <summary>
	/// A blend-in ramps alpha from 0 to 1 over [position−duration, position]; for example, position
	/// 0.5 and duration 0.25 give alpha 0.5 at 0.375. A blend-out ramps alpha from 1 to 0 starting
	/// at position. Earlier positions leave the colour as it is, and later blends in the array
	/// overwrite earlier ones.
	/// </summary>
	public void Apply(ref Color currentColor,float currentPosition){
		if(blendIn){
			if(currentPosition>=position-duration){
				currentColor.r=color.r;
				currentColor.g=color.g;
				currentColor.b=color.b;
				currentColor.a=Mathf.Clamp01((currentPosition-(position-duration))/duration);
			}
		}else{
			if(currentPosition>=position){
				currentColor.r=color.r;
				currentColor.g=color.g;
				currentColor.b=color.b;
				currentColor.a=1-Mathf.Clamp01((currentPosition-(position))/duration);
			}
		}
	}
}

/// <summary>
/// Each flag decides whether its value group is taken from the source by AdoptValues and Lerp; all
/// groups are on by default.
/// </summary>
[System.Serializable]
public class CoreCameraTransitionRules{
	public bool applyRotation=true;
	public bool applyTilt=true;
	public bool applyDrag=true;
	public bool applyZoom=true;
	public bool applyCenter=true;
	public bool applyPosition=true;
	public bool applyRotationLimitX=true;
	public bool applyRotationLimitY=true;
	public bool applyTiltLimit=true;
	public bool applyDragLimitX=true;
	public bool applyDragLimitY=true;
	public bool applyZoomLimit=true;
	public bool applyPositionLimit=true;
	public bool applyScale=true;
	public bool applyUnityValues=true;
	public bool applyExtras=true;
}
