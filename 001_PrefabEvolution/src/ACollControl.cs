/*
 * Builds a chain of partCount instantiated parts under this object and poses them every frame
 * along two splines, driven by productionPercent and a three-step state cycle. Start picks prefabs
 * with a fixed-seed random and keeps the AminoAcidBridgeControl only on every third part, giving
 * it an origin on drillSpline. It then shuffles the kept bridges and applies stateRequest. Update
 * hides bridges beyond the MicronutrientSlider fraction and turns the state and productionPercent
 * into a spline offset, a blend between spline and drillSpline, a drill start and a fade-out. It
 * passes percentToEnd to every kept bridge and places each part. NextState cycles BUILD, GET_HO,
 * FLY and back to BUILD.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ACollControl :MonoBehaviour {

	public enum ACollState {
		BUILD,
		GET_HO,
		FLY
	}

	public GameObject[] partPrefabs;

	public int partCount = 100;

	/// <summary>
	/// Stays empty until Start runs, so a Kill before Start destroys no parts.
	/// </summary>
	private GameObject[] parts = new GameObject[0];

	private List<AminoAcidBridgeControl> acbcs = new List<AminoAcidBridgeControl>();

	public Transform ribosome;
	public Spline spline;
	public bool showMarker;			
	public CoreMarker marker;
	public Transform markerBuildPosition;
	public Spline drillSpline;

	public float partSize = 10f;

	public float waitAt;
	public float productionPercent;

	public ACollState state;

	/// <summary>
	/// Shift along world X used only in FLY; SetState zeroes it so a new state does not keep the
	/// previous shift.
	/// </summary>
	private float flyOutOffset;

	public ACollState stateRequest;

	/// <summary>
	/// Only BUILD has a side effect: each bridge's Reset hides its bridge object for a random delay
	/// before it is rebuilt.
	/// </summary>
	public void SetState( ACollState state ) {
		this.state = state;
		flyOutOffset = 0;

		switch (state) {
			case ACollState.GET_HO:
				break;	
			case ACollState.BUILD:
				foreach (AminoAcidBridgeControl a in acbcs) {
					a.Reset();
				}
				break;
		}
	}

	/// <summary>
	/// Index 0 is the one bridge Update never hides, because the hide loop starts at 1.
	/// </summary>
	public Transform GetVisibleVitC() {
		if (acbcs != null && acbcs.Count > 0) {
			return acbcs [0].vitC.transform;
		} 
		return null;
	}

	public Transform GetVisibleOH() {
		if (acbcs != null && acbcs.Count > 0) {
			return acbcs [0].bridge.transform;
		}
		return null;
	}

	/// <summary>
	/// Leaves acbcs null, so GetVisibleVitC and GetVisibleOH return null afterwards.
	/// </summary>
	public void Kill() {
		foreach (GameObject p in parts) {
			DestroyImmediate (p,false);	
		}		

		drillSpline = null;
		ribosome = null;

		foreach (AminoAcidBridgeControl a in acbcs) {
			a.Kill ();
		}
		acbcs = null;


		DestroyImmediate (gameObject,false);
	}

	public void Start() {
		parts = new GameObject[partCount];

		// Seed 1 makes the prefab sequence repeat on every run, while the later shuffle uses
		// UnityEngine.Random and differs each time.
		System.Random rand = new System.Random (1);

		for (int i = 0; i < partCount; i++) {					
			GameObject part = (GameObject)Instantiate(partPrefabs[(Math.Abs(rand.Next())) % partPrefabs.Length]);	
			part.transform.parent = transform;

			AminoAcidBridgeControl aac = part.GetComponent<AminoAcidBridgeControl> ();
			if (aac != null) {
				// Only indices 0, 3, 6 and so on keep their bridge; with 100 parts that is 34
				// bridges, provided the chosen prefab carries the component.
				if (i % 3 != 0) {
					aac.Kill ();
				} else {				
					// This is the drillSpline parameter Update gives part i when drillSplineStart
					// is 0. For example, with partSize 10, length 2000 and 100 parts, i=0 gives
					// 0.005*99+1-0.5=0.995 and i=99 gives 0.5.
					aac.SetOrigin (drillSpline.GetPositionOnSpline (partSize / drillSpline.splineLength * (partCount - i -1) + (1f - partCount*partSize/drillSpline.splineLength )));
					acbcs.Add (aac);
				}
			}

			parts [i] = part;
		}

		//randomise list
		List<AminoAcidBridgeControl> newList = new List<AminoAcidBridgeControl>();
		// Draws a random remaining entry each pass until the source list is empty.
		while(acbcs.Count > 0) {
			AminoAcidBridgeControl curr = (AminoAcidBridgeControl)acbcs[UnityEngine.Random.Range(0,acbcs.Count)];
			newList.Add (curr);
			acbcs.Remove(curr);
		}
		acbcs = newList;
		// Runs after the shuffle so that a BUILD request resets the final list.
		SetState ( stateRequest );
	}

	public void NextState() {
		switch (state) {
			case ACollState.BUILD:
				SetState( ACollState.GET_HO);
				break;
			case ACollState.GET_HO:
				SetState( ACollState.FLY);
				break;
			case ACollState.FLY:
				SetState( ACollState.BUILD);
				break;
		}	

	}

	public Transform GetFlyOutTransform() {
		return parts [partCount - 1].transform;
	}

	public void Update () 
	{ 

		// Bridge i is hidden when i/count reaches the slider value; with 34 bridges and slider
		// 0.5, indices 17 and up are hidden.
		for (int i = 1; i < acbcs.Count; i++) {
			acbcs[i].Hide((i * 1f / acbcs.Count >= MicronutrientSlider.instance.value));		
		}

		switch (state) {
			case ACollState.BUILD:
				 
					if (productionPercent < 0.8f) {
						transform.position = ribosome.position + ribosome.rotation * Vector3.up * 0.55f;	
					}
				break;
			case ACollState.GET_HO:
				break;
		}

		float splineLength = spline.splineLength;
		// Sizes are fractions of the spline parameter. negStart is the drillSpline parameter of
		// the last part when drillSplineStart is 0, so the chain ends at 1.
		float localPartSize = partSize / splineLength;		//size of part on spline
		float totalPartScale = partCount * localPartSize;
		float multiplier = spline.splineLength/drillSpline.splineLength;
		float negStart = 1f-totalPartScale*multiplier;

		float offset=0f;
		float drillSplineStart = 0f;
		float transformT = 0f;
		float percentToEnd = 2f;

		float fadeOut = 0f;

		switch (state) {
			case ACollState.BUILD:
				marker.transform.position = markerBuildPosition.position;
				marker.hidden = productionPercent < 0.3f;	
				// Stays at -1 until 0.6, so bridges wait before their own animation starts.
				percentToEnd = -1;
				if (productionPercent < 0.8f) {
					if (productionPercent < 0.2f) {
						offset = -totalPartScale;
					} else {										
						// Slides the chain from -totalPartScale at 0.2 to 0 at 0.8; at 0.5 the
						// offset is -0.5*totalPartScale.
						offset = -totalPartScale + (productionPercent - 0.2f)/0.6f*totalPartScale;
					}					
				} else {
					transformT = Transition.Calc( 2, 2, (productionPercent - 0.8f)/0.2f);	
				}
				if (productionPercent > 0.6f) {
					// Runs from 0 at 0.6 to 0.48 at 1.0, and GET_HO continues it from 0.48, so the
					// bridge animation carries on across the state change.
					percentToEnd = (productionPercent - 0.6f)*1.2f;
					if (productionPercent > 0.75f) {
						// Moves the marker toward part 10 between 0.75 and 0.8, which needs
						// partCount above 10.
						marker.transform.position = Vector3.Lerp (marker.transform.position , parts [10].transform.position, (productionPercent-0.75f)/0.05f);
					}
				}
				break;
			case ACollState.GET_HO:
				marker.hidden = false;
				marker.transform.position = parts[10].transform.position;
				percentToEnd = (productionPercent+0.4f)*1.2f;
				transformT = 1f;
				// The chain advances on drillSpline to waitAt by 0.75, then on to 1 by 1.0, while
				// fadeOut rises in that same last quarter.
				if (productionPercent >= 0.5f) {
					if (productionPercent <= 0.75f) {
						drillSplineStart = waitAt*Transition.Calc(2,2,(productionPercent-0.5f)/0.25f);
					} else {
						fadeOut = Transition.Calc(2,2,(productionPercent-0.75f)/0.25f);
						drillSplineStart = waitAt+(1f-waitAt) * Transition.Calc(2,2,(productionPercent-0.75f)/0.25f);
					}
				}
				break;
			case ACollState.FLY:
				marker.hidden = true;
				fadeOut = 1f;
				transformT = 1f;
				drillSplineStart = 1f;
				flyOutOffset = Transition.Calc(5,1,productionPercent)*70f;
				break;
		}

		foreach (AminoAcidBridgeControl a in acbcs) {			
			a.productionPercent = percentToEnd;
		}

		Vector3 posFree = Vector3.zero;
		Quaternion rotFree = Quaternion.identity;
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;


		// A zero length would make localPartSize infinite, so the parts are left unmoved.
		if (splineLength != 0) {
			for (int i = 0; i < partCount; i++) {
				GameObject currChild = parts [i];

				float localPos = localPartSize * i + offset;
				float drillPos = localPartSize * (partCount - i -1) * multiplier;
				drillPos += Mathf.Lerp (negStart, 0f, drillSplineStart);				
			
				// Each spline is sampled only when its blend weight is non-zero; at weight 0 the
				// stale value is ignored by the Lerp.
				if (transformT < 1f) {
					posFree = spline.GetPositionOnSpline (localPos);
					rotFree = spline.GetOrientationOnSpline (localPos);
				} 
				if (transformT > 0){				
					pos = drillSpline.GetPositionOnSpline (drillPos);
					rot = drillSpline.GetOrientationOnSpline (drillPos);	
				}

				currChild.transform.position = Vector3.Lerp (posFree, pos, transformT) + flyOutOffset*Vector3.right;
				currChild.transform.LookAt (new Vector3(currChild.transform.position.x, 0.729486f,0.4125586f));
				currChild.transform.RotateAround (currChild.transform.position, currChild.transform.right, 90f);

				// Saves the look-at pose so fadeOut can blend the spline orientation and sine
				// wobble back toward it.
				Quaternion nonRotated = new Quaternion(currChild.transform.rotation.x, currChild.transform.rotation.y, currChild.transform.rotation.z, currChild.transform.rotation.w);
				currChild.transform.rotation = Quaternion.Lerp (rotFree, rot, transformT);
				currChild.transform.RotateAround (currChild.transform.position, currChild.transform.forward, Mathf.Sin (i * 0.05f + Time.time) * 90);
				currChild.transform.rotation = Quaternion.Lerp (currChild.transform.rotation ,nonRotated, fadeOut);

			}
		}
		 
		// Overrides whatever marker visibility the state set above.
		if (!showMarker) {
			marker.hidden = true;
		}
	}
}
