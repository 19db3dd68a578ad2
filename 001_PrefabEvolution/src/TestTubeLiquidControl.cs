/*
 * Blends a set of liquid bands in a tube between a begin layout and an end layout using one lerp
 * value. Each band is resized, moved and recoloured, but only on frames where that value has
 * changed.
 */
using UnityEngine;

public class TestTubeLiquidControl : MonoBehaviour {
	public Transform[]	transforms;
	public float[]		beginMinPercents;
	public float[]		beginMaxPercents;
	public float[]		endMinPercents;
	public float[]		endMaxPercents;
	public float		lerp;
	public Color[]		beginColor;
	public Color[]		endColor;

	private float		lastLerp = -1;

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update () {
		if( lerp!=lastLerp ) {

			lerp = Mathf.Clamp01(lerp);
			lastLerp = lerp;

			for (int i = 0; i < transforms.Length; i++) {
				Transform tube = transforms[i];
				// Percents run from 0 to 1 along the tube and map to local y from -4.5 to 4.5. For
				// example, min 0.2 and max 0.6 give a y scale of 1.8 and a centre y of -0.9.
				float percentSize = Mathf.Lerp( 
				                               beginMaxPercents[i]-beginMinPercents[i],
				                               endMaxPercents[i]-endMinPercents[i],
				                               lerp );
				// A band whose size is zero is hidden.
				tube.GetComponent<Renderer>().enabled = percentSize>0;
				float percentOffset = Mathf.Lerp( 
				                                 beginMinPercents[i],
				                                 endMinPercents[i],
				                                 lerp )+percentSize*0.5f;
				tube.localScale = new Vector3( 1,(float)(4.5)*percentSize,1 );
				tube.localPosition = new Vector3( 0,percentOffset*9f-4.5f,0 );
				tube.GetComponent<Renderer>().material.color = Color.Lerp( beginColor[i],endColor[i],lerp );
			}
		}
	}
}
