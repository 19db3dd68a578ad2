/*
 * Lays out partCount randomly chosen DNA parts along spline while also moving the spline's own
 * child nodes, so the curve the parts follow changes shape. Start records each direct child's
 * local position, instantiates the parts and stores the starting spline length. In BUILD below
 * 0.8, Update follows the ribosome and restores the nodes. From 0.8 to 1.0 it detaches from its
 * parent and morphs the nodes from their world positions onto flyOutSpline. FLY_OUT slides the
 * nodes along flyOutSpline. Each part then sits at a parameter derived from its index, and parts
 * at or below 0 are deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNAControl  :MonoBehaviour {

	public enum RNAState {
		BUILD,
		FLY_OUT
	}

	public GameObject dnaPartLeft1;
	public GameObject dnaPartLeft2;

	public Transform ribosome;
	public Spline spline;
	public Spline flyOutSpline;

	public int partCount = 100;

	public float productionPercent;

	public RNAState state;

	public CoreMarker marker;
	public bool dontHideMarker;

	private List<Transform> childNodes = new List<Transform>();

	private GameObject[] dnaPartsLeft = new GameObject[0];

	private float partSize = 10f;
	private float partScale = 0.02f;
	/// <summary>
	/// Latch so the morph start positions are captured once, on the first frame at or above 0.8.
	/// </summary>
	private bool isBuilding;
	private List<Vector3> localStartChildNodePositions = new List<Vector3> ();
	private List<Vector3> morphStartChildNodePositions = new List<Vector3> ();

	private float startSplineLength;

	public void Kill() {
		foreach (GameObject p in dnaPartsLeft) {
			DestroyImmediate (p,false);	
		}
		flyOutSpline = null;
		ribosome = null;

		localStartChildNodePositions.Clear ();
		morphStartChildNodePositions.Clear ();
		childNodes.Clear ();
		DestroyImmediate (gameObject,false);
	}

	public Transform GetFrontTransform() {
		return dnaPartsLeft[dnaPartsLeft.Length-1].transform;
	}

	public float GetLastPositionOnSpline() {
		// One step past the parameter Update gives the last node in FLY_OUT, at 0.005 per node
		// plus the eased progress.
		return  childNodes.Count*0.005f + Transition.Calc( 2, 2, productionPercent);
	}

	public void Start() {
		dnaPartsLeft = new GameObject[partCount];

		// Only direct children are taken as nodes.
		foreach (Transform child in spline.transform) {			
			childNodes.Add (child);
			localStartChildNodePositions.Add (child.localPosition);
		}

		for (int i = 0; i < partCount; i++) {					
			float r = UnityEngine.Random.value;
			GameObject part = (GameObject)Instantiate(r < 0.5f ? dnaPartLeft1 : dnaPartLeft2);	
			dnaPartsLeft[i] = part;
			dnaPartsLeft[i].transform.parent = transform;
		}

		startSplineLength = spline.splineLength;
	}

	public void Update () 
	{       
		switch (state) {
			case RNAState.BUILD:
				
					if (productionPercent < 0.8f) {
						transform.position = ribosome.position;	
						isBuilding = true;
						for (int i = 0; i < childNodes.Count; i++) {
							childNodes [i].localPosition = localStartChildNodePositions [i];
						}
					} else {
						if (isBuilding) {
							isBuilding = false;
							morphStartChildNodePositions.Clear ();
							foreach (Transform child in childNodes) {							
								morphStartChildNodePositions.Add (child.position);
							}
						}
						transform.parent = null;
						for (int i = 0; i < childNodes.Count; i++) {
							childNodes[i].position = Vector3.Lerp (morphStartChildNodePositions[i], flyOutSpline.GetPositionOnSpline(i*0.005f), Transition.Calc (2, 2, (productionPercent - 0.8f) / 0.2f));
						}
					}
				break;
			case RNAState.FLY_OUT:
				transform.parent = null;
				for (int i = 0; i < childNodes.Count; i++) {
					childNodes[i].position = flyOutSpline.GetPositionOnSpline(i*0.005f+ Transition.Calc(2,2,productionPercent));
				}
				break;
		}

		float splineLength = spline.splineLength;
		// Scales the spacing by startSplineLength/splineLength so parts keep their world spacing
		// as the spline length changes; with the defaults and an unchanged length, parts sit 0.004
		// apart.
		float animOffset = partScale*partSize*startSplineLength/splineLength;

		if (splineLength != 0) {
			for (int i = 0; i < partCount; i++) {
				GameObject currChild = dnaPartsLeft[i];

				float percentOnSpline = animOffset *partScale* i ;


				if (state == RNAState.BUILD && productionPercent < 0.8f) {	
					// Below 0.2 every part is pushed under 0 and hidden. From 0.2 to 0.8 the chain
					// slides in; with 100 parts at 0.5 it is shifted by -0.2, so parts 0 to 50
					// stay hidden.
					if (productionPercent < 0.2f) {				
						percentOnSpline -= 1f;	
					} else {
						percentOnSpline += (-1f + (productionPercent - 0.2f) / 0.6f ) * animOffset * partScale * partCount;
					}
				} 

				currChild.SetActive (percentOnSpline > 0);

				Vector3 childPos = spline.GetPositionOnSpline(percentOnSpline);
				Quaternion childRot = spline.GetOrientationOnSpline(percentOnSpline);

				currChild.transform.rotation = childRot;
				// Wobbles each part up to ±90° around its own forward axis, phased by index and
				// time.
				currChild.transform.RotateAround( currChild.transform.position, currChild.transform.forward, Mathf.Sin (i*0.05f+Time.time)*90);

					currChild.transform.position = childPos;					

			}
		}

		// The marker names the strand while it is built; once it flies out it is hidden, unless a
		// camera follows this strand.
		if (marker != null) {
			marker.hidden = state == RNAState.FLY_OUT && !dontHideMarker;
		}
	}

}
