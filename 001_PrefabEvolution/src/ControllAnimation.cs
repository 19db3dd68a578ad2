using UnityEngine;

public class ControllAnimation : MonoBehaviour {
	public Animator[] animators;

	/// <summary>
	/// Range only affects the inspector for serialized fields; this static is set from code.
	/// </summary>
	[Range(0f,1f)]
	public static float progress=0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		foreach(Animator a in animators) {
			// Clamped below 1 so the state is never forced to its exact end, where the last frame
			// could wrap back to the start.
			a.ForceStateNormalizedTime(Mathf.Clamp(progress, 0f, 0.999f));
		}
	}
}
