/*
 * Drifts a material's main texture offset slowly and at random. Each axis eases on its own from
 * its current value to a random target in [-1, 1], then picks a new target.
 */
using UnityEngine;
public class ParticleMatOffset : MonoBehaviour {
	public Material material;
	public Vector2 naturalMotionPosition;
	private Vector2 goal = Vector2.zero;
	private Vector2 start = Vector2.zero;
	public Vector2 duration = Vector2.zero;
	private Vector2 actualTime = Vector2.zero;
	private float minDuration = 2f;
	private float maxDuration = 6f;
	private float radius = 1f;
	private float speed = .1f;

	public void Update() {
		// Time advances at a tenth of real time, so a duration of 2 to 6 units lasts 20 to 60
		// seconds. Duration starts at zero, so the very first frame picks new targets.
		actualTime += Time.deltaTime * speed * Vector2.one;
		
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
		
		naturalMotionPosition.x = Mathf.Lerp(start.x, goal.x, Transition.Calc(2, 2, actualTime.x / duration.x) );
		naturalMotionPosition.y = Mathf.Lerp(start.y, goal.y,Transition.Calc(2, 2, actualTime.y / duration.y));
		
		material.mainTextureOffset = naturalMotionPosition;
	}
}
