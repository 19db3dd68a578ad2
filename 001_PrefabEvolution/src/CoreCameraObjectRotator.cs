/*
 * Rotates its object from CoreCamera's rotate and tilt input deltas, and can take its restricted
 * flag and scales from the camera values. Restricted mode accumulates yaw and pitch, wraps them
 * into 0..360, optionally clamps them, and rebuilds the rotation from the start orientation each
 * frame. Unrestricted mode applies the deltas incrementally in world space, including roll from
 * tilt.
 */
using UnityEngine;


public class CoreCameraObjectRotator : MonoBehaviour {
	public bool restricted=true;
	public float rotateScale=1;
	public float tiltScale=1;
	public Vector2 rotationLimitX=new Vector2(270,90);
	public Vector2 rotationLimitY=new Vector2(300,60);
	public bool useCameraValues;
	public bool useRotationLimitX;
	public bool useRotationLimitY;

	private Vector2 rotateDelta;
	private float tiltDelta;
	private Vector3 startEulerAngles;
	private Vector3 localEulerAngles;
	private Vector3 currentLocalEulerAngles;
	static private Vector3 fullAngleLimit=new Vector3(0,360);

	void Start () {
		// The base orientation that restricted mode and ResetRotation return to.
		startEulerAngles=transform.eulerAngles;
	}

	public void ResetRotation(){
		transform.eulerAngles=startEulerAngles;
		localEulerAngles=Vector3.zero;
	}

	void Update () {
		if(CoreCamera.instance==null)return;
		if(useCameraValues){
			CoreCameraValues cameraValues=CoreCamera.instance.GetValues();
			restricted=cameraValues.isRestricted;
			rotateScale=cameraValues.rotateScale;
			tiltScale=cameraValues.tiltScale;
		}
		rotateDelta=CoreCamera.instance.cameraInputManager.rotateDelta;
		tiltDelta=CoreCamera.instance.cameraInputManager.tiltDelta;
		if(restricted){
			// Deltas are fractions of a full turn; for example, rotateDelta.x of 0.25 at scale 1
			// adds 90 degrees.
			localEulerAngles+=new Vector3(rotateDelta.x,rotateDelta.y)*360*rotateScale;
			rotationLimitX=GeometrySupplier.EulerMod360(rotationLimitX);
			rotationLimitY=GeometrySupplier.EulerMod360(rotationLimitY);
			localEulerAngles=GeometrySupplier.EulerMod360(localEulerAngles);
			if(useRotationLimitX&&!rotationLimitX.Equals(fullAngleLimit))localEulerAngles.x=GeometrySupplier.ClampAngle(localEulerAngles.x,rotationLimitX.x,rotationLimitX.y);
			if(useRotationLimitY&&!rotationLimitY.Equals(fullAngleLimit))localEulerAngles.y=GeometrySupplier.ClampAngle(localEulerAngles.y,rotationLimitY.x,rotationLimitY.y);
			// Restarting from the start orientation makes the result depend only on the
			// accumulated angles: yaw about world up, then pitch about world left.
			transform.eulerAngles=startEulerAngles;
			transform.Rotate(Vector3.up,-localEulerAngles.x,Space.World);
			transform.Rotate(Vector3.left,-localEulerAngles.y,Space.World);
		}else{
			transform.Rotate(new Vector3(rotateDelta.y*360*rotateScale,-rotateDelta.x*360*rotateScale,tiltDelta*360*tiltScale),Space.World);
		}

	}

}
