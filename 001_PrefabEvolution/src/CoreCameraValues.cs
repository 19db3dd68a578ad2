using UnityEngine;

/// <summary>
/// The model of the CoreCamera: orbit or fly values, their limits and input scales. Evaluate turns
/// them into position and rotation.
/// </summary>
[System.Serializable]
public class CoreCameraValues{
	private const float openLimit=100000f;

	public CoreCameraType type=CoreCameraType.ORBIT_RESTRICTED;
	public bool ignoreCameraInputManager;

	/// <summary>
	/// Degrees: x turns around the vertical axis, y is the vertical angle (positive looks down).
	/// </summary>
	public Vector2 rotate;
	/// <summary>
	/// Degrees of roll around the view axis.
	/// </summary>
	public float tilt;
	/// <summary>
	/// Orbit types: offset of the camera in its own view plane, in world units.
	/// </summary>
	public Vector2 drag;
	/// <summary>
	/// Orbit types: distance from the center.
	/// </summary>
	public float zoom=10;
	public Vector3 center;
	/// <summary>
	/// When set, its position is used instead of center.
	/// </summary>
	public Transform centerTransform;
	/// <summary>
	/// Set by Evaluate for orbit types; moved directly by input for fly types.
	/// </summary>
	public Vector3 position;
	public Quaternion rotation=Quaternion.identity;

	// Limits (min, max), used by the restricted types only. An angle limit spanning 360 is no limit.
	public Vector2 rotationLimitX=new Vector2(0,360);
	public Vector2 rotationLimitY=new Vector2(0,360);
	public Vector2 tiltLimit=new Vector2(0,360);
	public Vector2 dragLimitX=new Vector2(-openLimit,openLimit);
	public Vector2 dragLimitY=new Vector2(-openLimit,openLimit);
	public Vector2 zoomLimit=new Vector2(0,openLimit);
	public CoreCameraPositionLimitType positionLimitType=CoreCameraPositionLimitType.SPHERE;
	public Vector3 positionLimitCenter;
	public float positionLimitRadius=openLimit;
	public Vector3 positionLimitSize=Vector3.one*(2*openLimit);

	public float rotateScale=1;
	public float tiltScale=1;
	public float dragScale=1;
	public float zoomScale=1;
	public float moveScale=1;

	public float fieldOfView=60;
	public float nearClipPlane=0.3f;
	public float farClipPlane=1000;

	/// <summary>
	/// Pixel rect the view is centred in; an empty rect means the full screen.
	/// </summary>
	public Rect screenRect;

	public bool isRestricted{
		get{return type==CoreCameraType.ORBIT_RESTRICTED||type==CoreCameraType.FLY_RESTRICTED;}
	}

	private bool isOrbit{
		get{return type==CoreCameraType.ORBIT_RESTRICTED||type==CoreCameraType.ORBIT_FREE;}
	}

	private Vector3 currentCenter{
		get{return centerTransform!=null?centerTransform.position:center;}
	}

	public CoreCameraValues CreateClone(){
		return (CoreCameraValues)MemberwiseClone();
	}

	public void SetUnityValues(Camera camera){
		fieldOfView=camera.fieldOfView;
		nearClipPlane=camera.nearClipPlane;
		farClipPlane=camera.farClipPlane;
	}

	/// <summary>
	/// Computes rotation and, for orbit types, position; restricted types are clamped first.
	/// </summary>
	public void Evaluate(){
		if(isRestricted)ApplyLimits();
		rotation=Quaternion.Euler(rotate.y,rotate.x,tilt);
		if(!isOrbit)return;
		position=currentCenter+rotation*new Vector3(drag.x,drag.y,-zoom);
		// Moves the camera so the center shows in the middle of screenRect instead of the screen.
		if(screenRect.width>0&&screenRect.height>0&&Screen.height>0){
			float unitsPerPixel=2*zoom*Mathf.Tan(fieldOfView*0.5f*Mathf.Deg2Rad)/Screen.height;
			Vector2 shift=(new Vector2(Screen.width,Screen.height)*0.5f-screenRect.center)*unitsPerPixel;
			position+=rotation*new Vector3(shift.x,shift.y,0);
		}
	}

	public void EvaluateInput(CoreCameraInputManager inputManager){
		EvaluateInput(inputManager.rotateDelta,inputManager.tiltDelta,inputManager.dragDelta,inputManager.zoomDelta,inputManager.moveDelta,inputManager.resetTiltRequest);
	}

	/// <summary>
	/// Rotate and tilt deltas are fractions of a full turn. Drag and zoom act on orbit types (a positive
	/// zoom moves closer), move on fly types along the camera axes.
	/// </summary>
	public void EvaluateInput(Vector2 rotateDelta,float tiltDelta,Vector2 dragDelta,float zoomDelta,Vector3 moveDelta,bool resetTiltRequest){
		rotate+=rotateDelta*360*rotateScale;
		tilt+=tiltDelta*360*tiltScale;
		if(resetTiltRequest)tilt=0;
		if(isOrbit){
			// The content follows the drag, so the camera moves the other way.
			drag-=dragDelta*dragScale;
			zoom=Mathf.Max(0,zoom-zoomDelta*zoomScale);
		}else{
			position+=Quaternion.Euler(rotate.y,rotate.x,tilt)*(moveDelta*moveScale);
		}
		if(isRestricted)ApplyLimits();
	}

	private void ApplyLimits(){
		rotate.x=ClampAngle(rotate.x,rotationLimitX);
		rotate.y=ClampAngle(rotate.y,rotationLimitY);
		tilt=ClampAngle(tilt,tiltLimit);
		if(isOrbit){
			drag.x=Mathf.Clamp(drag.x,dragLimitX.x,dragLimitX.y);
			drag.y=Mathf.Clamp(drag.y,dragLimitY.x,dragLimitY.y);
			zoom=Mathf.Clamp(zoom,zoomLimit.x,zoomLimit.y);
		}else if(positionLimitType==CoreCameraPositionLimitType.SPHERE){
			position=positionLimitCenter+Vector3.ClampMagnitude(position-positionLimitCenter,positionLimitRadius);
		}else{
			Vector3 min=positionLimitCenter-positionLimitSize*0.5f;
			Vector3 max=positionLimitCenter+positionLimitSize*0.5f;
			position=new Vector3(Mathf.Clamp(position.x,min.x,max.x),Mathf.Clamp(position.y,min.y,max.y),Mathf.Clamp(position.z,min.z,max.z));
		}
	}

	private static float ClampAngle(float angle,Vector2 limit){
		return limit.y-limit.x>=360?angle:GeometrySupplier.ClampAngle(angle,limit.x,limit.y);
	}

	/// <summary>
	/// Copies the groups of values the rules allow.
	/// </summary>
	public void AdoptValues(CoreCameraValues other,CoreCameraTransitionRules rules){
		if(rules.applyRotation)rotate=other.rotate;
		if(rules.applyTilt)tilt=other.tilt;
		if(rules.applyDrag)drag=other.drag;
		if(rules.applyZoom)zoom=other.zoom;
		if(rules.applyCenter){
			center=other.center;
			centerTransform=other.centerTransform;
		}
		if(rules.applyPosition)position=other.position;
		if(rules.applyRotationLimitX)rotationLimitX=other.rotationLimitX;
		if(rules.applyRotationLimitY)rotationLimitY=other.rotationLimitY;
		if(rules.applyTiltLimit)tiltLimit=other.tiltLimit;
		if(rules.applyDragLimitX)dragLimitX=other.dragLimitX;
		if(rules.applyDragLimitY)dragLimitY=other.dragLimitY;
		if(rules.applyZoomLimit)zoomLimit=other.zoomLimit;
		if(rules.applyPositionLimit){
			positionLimitType=other.positionLimitType;
			positionLimitCenter=other.positionLimitCenter;
			positionLimitRadius=other.positionLimitRadius;
			positionLimitSize=other.positionLimitSize;
		}
		if(rules.applyScale){
			rotateScale=other.rotateScale;
			tiltScale=other.tiltScale;
			dragScale=other.dragScale;
			zoomScale=other.zoomScale;
			moveScale=other.moveScale;
		}
		if(rules.applyUnityValues){
			fieldOfView=other.fieldOfView;
			nearClipPlane=other.nearClipPlane;
			farClipPlane=other.farClipPlane;
		}
		if(rules.applyExtras){
			type=other.type;
			ignoreCameraInputManager=other.ignoreCameraInputManager;
		}
	}

	/// <summary>
	/// A new evaluated instance between a and b; groups the rules exclude keep a's values. Switches
	/// (position limit type, ignoreCameraInputManager) change halfway.
	/// </summary>
	public static CoreCameraValues Lerp(CoreCameraValues a,CoreCameraValues b,float t,CoreCameraTransitionRules rules){
		t=Mathf.Clamp01(t);
		CoreCameraValues r=a.CreateClone();
		r.screenRect=new Rect(Vector2.Lerp(a.screenRect.position,b.screenRect.position,t),Vector2.Lerp(a.screenRect.size,b.screenRect.size,t));
		if(rules.applyRotation)r.rotate=new Vector2(Mathf.LerpAngle(a.rotate.x,b.rotate.x,t),Mathf.LerpAngle(a.rotate.y,b.rotate.y,t));
		if(rules.applyTilt)r.tilt=Mathf.LerpAngle(a.tilt,b.tilt,t);
		if(rules.applyDrag)r.drag=Vector2.Lerp(a.drag,b.drag,t);
		if(rules.applyZoom)r.zoom=Mathf.Lerp(a.zoom,b.zoom,t);
		if(rules.applyCenter){
			// In between, the centers' current world positions are blended, so a moving centerTransform
			// is followed; the transform itself is taken over at the end.
			r.center=Vector3.Lerp(a.currentCenter,b.currentCenter,t);
			r.centerTransform=t==0?a.centerTransform:(t==1?b.centerTransform:null);
		}
		if(rules.applyPosition)r.position=Vector3.Lerp(a.position,b.position,t);
		if(rules.applyRotationLimitX)r.rotationLimitX=Vector2.Lerp(a.rotationLimitX,b.rotationLimitX,t);
		if(rules.applyRotationLimitY)r.rotationLimitY=Vector2.Lerp(a.rotationLimitY,b.rotationLimitY,t);
		if(rules.applyTiltLimit)r.tiltLimit=Vector2.Lerp(a.tiltLimit,b.tiltLimit,t);
		if(rules.applyDragLimitX)r.dragLimitX=Vector2.Lerp(a.dragLimitX,b.dragLimitX,t);
		if(rules.applyDragLimitY)r.dragLimitY=Vector2.Lerp(a.dragLimitY,b.dragLimitY,t);
		if(rules.applyZoomLimit)r.zoomLimit=Vector2.Lerp(a.zoomLimit,b.zoomLimit,t);
		if(rules.applyPositionLimit){
			r.positionLimitType=t<0.5f?a.positionLimitType:b.positionLimitType;
			r.positionLimitCenter=Vector3.Lerp(a.positionLimitCenter,b.positionLimitCenter,t);
			r.positionLimitRadius=Mathf.Lerp(a.positionLimitRadius,b.positionLimitRadius,t);
			r.positionLimitSize=Vector3.Lerp(a.positionLimitSize,b.positionLimitSize,t);
		}
		if(rules.applyScale){
			r.rotateScale=Mathf.Lerp(a.rotateScale,b.rotateScale,t);
			r.tiltScale=Mathf.Lerp(a.tiltScale,b.tiltScale,t);
			r.dragScale=Mathf.Lerp(a.dragScale,b.dragScale,t);
			r.zoomScale=Mathf.Lerp(a.zoomScale,b.zoomScale,t);
			r.moveScale=Mathf.Lerp(a.moveScale,b.moveScale,t);
		}
		if(rules.applyUnityValues){
			r.fieldOfView=Mathf.Lerp(a.fieldOfView,b.fieldOfView,t);
			r.nearClipPlane=Mathf.Lerp(a.nearClipPlane,b.nearClipPlane,t);
			r.farClipPlane=Mathf.Lerp(a.farClipPlane,b.farClipPlane,t);
		}
		if(rules.applyExtras){
			r.ignoreCameraInputManager=t<0.5f?a.ignoreCameraInputManager:b.ignoreCameraInputManager;
			// Between an orbit and a fly end the result flies, so the evaluated positions of both
			// ends are blended instead of jumping at one point.
			if(t==0)r.type=a.type;
			else if(t==1||a.isOrbit==b.isOrbit)r.type=b.type;
			else r.type=b.isRestricted?CoreCameraType.FLY_RESTRICTED:CoreCameraType.FLY_FREE;
		}
		r.Evaluate();
		return r;
	}
}
