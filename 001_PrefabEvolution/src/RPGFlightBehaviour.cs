/*
 * Moves the object around the world origin on a slow random path. Each axis eases on its own from
 * its current position to a random target within plus or minus radius over 2 to 6 time units, then
 * picks another target.
 */
using UnityEngine;

public class RPGFlightBehaviour : MonoBehaviour {
	public float		radius = 1;
	public float		speed = 1;

	public Vector3 		naturalMotionPosition;
	public Vector3		naturalMotionRotation;
	private Vector3		goal = Vector3.zero;
	private Vector3		start = Vector3.zero;
	public Vector3		duration = Vector3.zero;
	private Vector3		actualTime = Vector3.zero;
	private float 		minDuration = 2f;
	private float 		maxDuration = 6f;

	public void Update () {
		// speed scales how fast the time units pass; at 1 they are seconds.
		actualTime+=Time.deltaTime*speed*Vector3.one;
		
		// Duration starts at zero, so the first frame picks targets. Start takes the current
		// position, so the motion never jumps.
		if(actualTime.x >= duration.x){
			actualTime.x = 0;
			duration.x = Random.Range(minDuration,maxDuration);
			start.x = naturalMotionPosition.x;
			goal.x = Random.Range(-radius,radius);
		}
		if(actualTime.y >= duration.y){
			actualTime.y = 0;
			duration.y = Random.Range(minDuration,maxDuration);
			start.y = naturalMotionPosition.y;
			goal.y = Random.Range(-radius,radius);
		}
		if(actualTime.z >= duration.z){
			actualTime.z = 0;
			duration.z = Random.Range(minDuration,maxDuration);
			start.z = naturalMotionPosition.z;
			goal.z = Random.Range(-radius,radius);
		}
		
		naturalMotionPosition.x = Mathf.Lerp(start.x, goal.x, Transition.Calc(2, 2, actualTime.x / duration.x) );
		naturalMotionPosition.y = Mathf.Lerp(start.y, goal.y,Transition.Calc(2, 2, actualTime.y / duration.y));
		naturalMotionPosition.z = Mathf.Lerp(start.z, goal.z,Transition.Calc(2, 2, actualTime.z / duration.z));
		
		// The world position is overwritten every frame, so any other change to the position is
		// lost.
		transform.position = naturalMotionPosition;
	}
}
