/*
 * Sets the radius of seven bubble warps every frame, and also in the editor, by placing each
 * between its own min and max according to one shared progress value. Mathf.Lerp clamps progress
 * to 0..1, so values outside that range stop at the ends.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WarpBubblePreview : MonoBehaviour {
	/// <summary>
	/// Shared 0..1 position for all seven bubbles.
	/// </summary>
	public float progress; 
	
	public MegaBubbleWarp bubble01;
	public float bubble01_min;
	public float bubble01_max = 0.4f;
	
	public MegaBubbleWarp bubble02;
	public float bubble02_min;
	/// <summary>
	/// Maxima may be negative. With the min left at 0 and progress 0.5, bubble02's radius is
	/// −0.065.
	/// </summary>
	public float bubble02_max = -0.13f;
	
	public MegaBubbleWarp bubble03;
	public float bubble03_min;
	public float bubble03_max = 0.27f;
	
	public MegaBubbleWarp bubble04;
	public float bubble04_min;
	public float bubble04_max = 0.27f;
	
	public MegaBubbleWarp bubble05;
	public float bubble05_min;
	public float bubble05_max = 0.27f;
	
	public MegaBubbleWarp bubble06;
	public float bubble06_min;
	public float bubble06_max = 0.27f;
	
	public MegaBubbleWarp bubble07;
	public float bubble07_min;
	public float bubble07_max = 0.27f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Needs all seven bubble references assigned.
		bubble01.radius = Mathf.Lerp(bubble01_min,bubble01_max,progress);
		bubble02.radius = Mathf.Lerp(bubble02_min,bubble02_max,progress);
		bubble03.radius = Mathf.Lerp(bubble03_min,bubble03_max,progress);
		bubble04.radius = Mathf.Lerp(bubble04_min,bubble04_max,progress);
		bubble05.radius = Mathf.Lerp(bubble05_min,bubble05_max,progress);
		bubble06.radius = Mathf.Lerp(bubble06_min,bubble06_max,progress);
		bubble07.radius = Mathf.Lerp(bubble07_min,bubble07_max,progress);
	}
}
