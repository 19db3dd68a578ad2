using UnityEngine;

/// <summary>
/// Used to bring back transparency-ordering in mobile games (set these object to "distance" and "far" on static objects)
/// From: https://docs.unity3d.com/Manual/iphone-SpecialCalculations.html
/// </summary>
public class TransparencyQueueFix : MonoBehaviour {
    // make sure to get the active materials the way you need to
    public int queueDepth;
    // SET THIS TO TRUE IF YOU HAVE ISSUES WITH UNLIT TEXTURE GETTING OVERWRITTEN
	public bool updateEveryFrame = false;
	
	/// <summary>
	/// The renderer must be on this object; material creates a per-object material instance, so the
	/// queue change does not affect other users of the shared material.
	/// </summary>
	void Start() {
	    gameObject.GetComponent<Renderer>().material.renderQueue = queueDepth;
	}
	
	void LateUpdate()
	{
		// Reapplies the queue every frame for cases where something else resets it after Start.
		if(updateEveryFrame)
			gameObject.GetComponent<Renderer>().material.renderQueue = queueDepth;
	}
}
