using UnityEngine;

/// <summary>
/// Holds only an unused field and empty Update and Start methods.
/// </summary>
public class TransitionTester : MonoBehaviour {
	private CoreCameraValues values;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
