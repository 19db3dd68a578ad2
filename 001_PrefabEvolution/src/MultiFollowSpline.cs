/*
 * Spawns count copies of follower and spaces them evenly along a range of a spline, between
 * startPercent and endPercent. They slide forward together as HeartAnimatorBase.globalAnimPercent
 * changes.
 */
using UnityEngine;

public class MultiFollowSpline : MonoBehaviour {

	public Spline spline;
	public GameObject follower;
	public int count;
	public float startPercent;
	public float endPercent = 1f;

	private Transform[] followers;
	private float percentPerFollower;

	public void Start()	{
		percentPerFollower = 1f / count;
		followers = new Transform[count];
		for (int i = 0; i < count; i++){
			followers[i] = Instantiate<GameObject>(follower).transform;
			followers[i].parent = transform;
		}
		// Positions the followers at once, so they never show at their spawn location.
		Update();
	}

	public void Update()	{
		float animPercent = HeartAnimatorBase.globalAnimPercent;
		for (int i = 0; i < count; i++){
			// With count 4, follower 1 and animPercent 0.5: 0.25·1.5 = 0.375, which the next line
			// maps into the startPercent..endPercent range. Mathf.Lerp clamps t to 0..1.
			float percent = percentPerFollower * (i + animPercent);
			percent = Mathf.Lerp(startPercent, endPercent, percent);
			followers[i].position = spline.GetPositionOnSpline(percent);
			followers[i].rotation = spline.GetOrientationOnSpline(percent);
		}
	}
}
