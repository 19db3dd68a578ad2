/*
 * Builds a randomly curved tube between two points and keeps a stream of animated transporter
 * objects moving along it. Start places jittered spline nodes and cuts the spline into parts no
 * longer than maxPartLength. Each part gets four LOD levels: three tube meshes of falling detail
 * and a line. Start then spawns evenly spaced transporters. Update moves them forward, removes the
 * one that reaches the end, and spawns a new one at the start once the last has moved a full
 * spacing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its Animation clip forward by hand each frame and logs the clip time; it needs an
/// Animation component that has a clip.
/// </summary>
public class MoleculeTransportAlongSpline : MonoBehaviour {
	private void Start () {

	}

	private void Update () {
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = GetComponent<Animation>()[GetComponent<Animation>().clip.name].time + Time.deltaTime;
		GetComponent<Animation>().Play();
		Debug.Log(GetComponent<Animation>()[GetComponent<Animation>().clip.name].time);
	}
}

/// <summary>
/// realPositionOnSpline is a distance in world units, and it is divided by splineLength wherever
/// the spline is sampled.
/// </summary>
public class SingleMoleculeTransporter {
	public Transform	transform;
	public float		realPositionOnSpline;
}

public class TubeAlongSpline : MonoBehaviour {
	public	Spline					spline;
	public	int						tubeSides		= 16;
	public	float					stepsSize		= 1;
	public	float					tubeRadius		= 0.5f;
	public	float					maxPartLength	= 5;
	public	int						splineParts		= 50;			//steps for sampling the background quasi-bezier
	public	float					splineRandomRadius = 1;			//deviation from striaght line
	public	Material				material;
	public	Material				lineMaterial;
	public	Transform				startPoint;
	public	Transform				endPoint;
	private	int						lengthSteps;

	private Vector3[]				vertices;
	private Vector2[]				uvs;
	private int[]					triangles;

	private GameObject[]			parts;

	/// <summary>
	/// Detail settings read by CreateMesh and CreateLine; Start changes them between calls to build
	/// each LOD level.
	/// </summary>
	private int						tmpRoundSteps;
	private float					tmpStepsSize;

	public	GameObject				transporterPrefab;
	public	float					transporterScale = 0.1f;
	public	float					transporterDistance = 4.8f;
	public	float					speed = 1;
	public	int						randomSeed;
	private float					transporterLODMulti = 3.5f;
	private float					tubeLODMulti = 2f;

	/// <summary>
	/// Ordered with the furthest-along transporter first: Start adds them from the far end back,
	/// and Update appends at the end and removes index 0.
	/// </summary>
	private List<SingleMoleculeTransporter> transporter = new List<SingleMoleculeTransporter>();

	/// <summary>
	/// The position is set before parenting, so the new child starts at the parent's world
	/// position.
	/// </summary>
	private GameObject CreateGameObject (string name, Transform parent) {
		return new GameObject(name) {
			transform = {
				position = parent.position,
				parent = parent
			}
		};
	}

	public void Start () {
		spline.splineNodesTransform = new Transform[splineParts];
		spline.autoClose = false;
		for (int i = 0; i < splineParts; i++) {
			string appendix = string.Empty;
			// Zero-pads node names to four digits, so i 7 gives 0007 and i 42 gives 0042.
			for (int j = 1; j < 4; j++) {
				if (i<Mathf.Pow(10, j)) appendix+="0";
			}
			Transform node = new GameObject(appendix+i.ToString()).transform;
			// Nodes are spaced evenly along the straight line; with 50 parts, node i sits at i/49
			// of the way.
			node.position = Vector3.Lerp(startPoint.position,endPoint.position,(float)i*1f/(splineParts-1));
			// The end nodes stay exactly on the given points. Inner nodes get a random offset on
			// each axis, seeded by index and randomSeed, so the same seed rebuilds the same curve.
			if (i>0 && i<splineParts-1) {
				UnityEngine.Random.seed=i+randomSeed;
				node.position += new Vector3(UnityEngine.Random.Range(-splineRandomRadius,splineRandomRadius),
				                             UnityEngine.Random.Range(-splineRandomRadius,splineRandomRadius),
				                             UnityEngine.Random.Range(-splineRandomRadius,splineRandomRadius));
			}
			node.gameObject.AddComponent<SplineControlNode>();
			node.parent = spline.transform;
			spline.splineNodesTransform[i] = node;
		}
		// The node update must run before splineLength is read below.
		spline.UpdateSplineNodes();
		parts = new GameObject[Mathf.CeilToInt(spline.splineLength/maxPartLength)];
		float offset = 0;
		for (int i = 0; i < parts.Length; i++) {
			tmpRoundSteps = tubeSides;
			tmpStepsSize = stepsSize;
			GameObject group = new GameObject("part "+i);
			group.transform.parent = transform;
			GameObject maxDetail	= CreateGameObject("maxDetail",group.transform);
			GameObject medDetail	= CreateGameObject("medDetail",group.transform);
			GameObject lowDetail	= CreateGameObject("lowDetail",group.transform);
			GameObject lineDetail	= CreateGameObject("lineDetail",group.transform);
			// offset and the result are fractions of the spline length. With length 23 and
			// maxPartLength 5, ceil gives 5 parts: the first four get 5/23 each and the last gets
			// the remaining 3/23.
			float partPercentLength = Mathf.Min(maxPartLength,spline.splineLength-(offset*spline.splineLength))/spline.splineLength;
			CreateMesh(maxDetail,offset,partPercentLength);
			// Medium detail keeps the step size but uses half the sides. Low detail uses 5 sides
			// and double the step size, which the line then inherits.
			tmpRoundSteps/=2;
			CreateMesh(medDetail,offset,partPercentLength);
			tmpStepsSize*=2;
			tmpRoundSteps = 5;
			CreateMesh(lowDetail,offset,partPercentLength);
			CreateLine(lineDetail,offset,partPercentLength);

			LODGroup lg = group.AddComponent<LODGroup>();
			LOD[] lods = new LOD[4];
			lods[0] = new LOD(0.25f, new Renderer[] { maxDetail.GetComponent<Renderer>() });
			lods[1] = new LOD(0.1f, new Renderer[] { medDetail.GetComponent<Renderer>() });
			lods[2] = new LOD(0.05f, new Renderer[] { lowDetail.GetComponent<Renderer>() });
			lods[3] = new LOD(0.001f, new Renderer[] { lineDetail.GetComponent<Renderer>() });
			lg.SetLODS(lods);
			lg.RecalculateBounds();
			// A larger group size makes the part count as bigger on screen for the LOD system, so
			// higher detail is kept at greater distances.
			lg.size*=tubeLODMulti;

			parts[i] = group;
			offset += partPercentLength;
		}

		// For example, length 23 and spacing 4.8 give 5 transporters at 19.2, 14.4, 9.6, 4.8 and
		// 0.
		int transporterSize = Mathf.CeilToInt(spline.splineLength/transporterDistance);
		for (int i = transporterSize-1; i>-1; i--)
			transporter.Add(CreateTransporter(i*transporterDistance));
	}

	private SingleMoleculeTransporter CreateTransporter (float createOffset) {
		SingleMoleculeTransporter tr = new SingleMoleculeTransporter();
		tr.transform = Instantiate(transporterPrefab).transform;
		tr.realPositionOnSpline = createOffset;
		tr.transform.position = spline.GetPositionOnSpline(tr.realPositionOnSpline/spline.splineLength);
		tr.transform.parent = transform;
		tr.transform.localScale = Vector3.one*transporterScale;
		LODGroup[] lgs = tr.transform.GetComponentsInChildren<LODGroup>();
		// Prefab LOD groups are enlarged in the same way, and the prefab's clip runs at triple
		// speed. The prefab needs an Animation component with a clip.
		for (int i = 0; i < lgs.Length; i++) lgs[i].size*=transporterLODMulti;
		Animation anim = tr.transform.GetComponentInChildren<Animation>();
		anim[anim.clip.name].speed = 3;
		return tr;
	}

	private void CreateLine (GameObject gameObject, float startPercent, float length) {
		LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = lineMaterial;
		lineRenderer.SetWidth(tubeRadius*2,tubeRadius*2);
		// Step count rounds down but is at least one, so a part shorter than one step still gets
		// a single step.
		lengthSteps = Mathf.Max(1, Mathf.FloorToInt(spline.splineLength*length/tmpStepsSize));
		// The line has lengthSteps + 1 points covering this part's fraction of the spline.
		lineRenderer.SetVertexCount(lengthSteps + 1);
		for (int i = 0; i < lengthSteps+1; i++) {
			lineRenderer.SetPosition(i,spline.GetPositionOnSpline(startPercent+(float)i*1f/lengthSteps*length));
		}
	}

	private void CreateMesh (GameObject gameObject, float startPercent, float length) {

		const float PI = 3.14159265359f;
		float circleLength = 2*PI*tubeRadius;

		lengthSteps = Mathf.Max(1, Mathf.FloorToInt(spline.splineLength*length/tmpStepsSize));
		// One extra vertex per ring repeats the first one at angle 2π, so u can run from 0 to 1
		// without wrapping.
		int numSides = tmpRoundSteps + 1;
		int numVertices = (lengthSteps+1) * numSides;
		// Each quad between neighbouring rings needs two triangles of three indices each.
		int numTriangles = lengthSteps * tmpRoundSteps * 2 * 3;

		vertices = new Vector3[numVertices];
		uvs = new Vector2[numVertices];
		triangles = new int[numTriangles];

		for (int lengthStep = 0; lengthStep < lengthSteps+1; lengthStep++) {

			// v is the inverted percent times length over circumference, so one texture repeat
			// along the tube spans about one circumference of distance, and v falls from the start
			// of the spline onward.
			float invertedPercent = (1-(startPercent+(float)lengthStep*1f/lengthSteps*length));
			Vector3 position = spline.GetPositionOnSpline(1-invertedPercent);
			Quaternion orientation = spline.GetOrientationOnSpline(1-invertedPercent);
			
			for (int roundStep = 0; roundStep < numSides; roundStep++) {

				// Each ring is a circle in the local XY plane, rotated into place by the spline
				// orientation.
				float angle = 2*PI*(float)roundStep/tmpRoundSteps;

			    Vector3 down = new Vector3(
			    	(Mathf.Sin(angle) ) * tubeRadius, 
			    	(Mathf.Cos(angle) ) * tubeRadius,
			    	0);

			    vertices[lengthStep*numSides+roundStep]		= position + orientation * down;
				uvs[lengthStep*numSides+roundStep]			= new Vector2((float)roundStep/tmpRoundSteps,invertedPercent*(spline.splineLength/circleLength));
			}
		}
		for (int lengthStep = 0; lengthStep < lengthSteps; lengthStep++) {
			for (int roundStep = 0; roundStep < tmpRoundSteps; roundStep++) {
					
				int triangleOffset = (lengthStep*tmpRoundSteps+roundStep)*6;

			    triangles[ triangleOffset + 0] = lengthStep       * numSides + roundStep;
			    triangles[ triangleOffset + 1] = (lengthStep + 1) * numSides + roundStep;
			    triangles[ triangleOffset + 2] = lengthStep       * numSides + roundStep + 1 ;
			    triangles[ triangleOffset + 3] = (lengthStep + 1) * numSides + roundStep;
			    triangles[ triangleOffset + 4] = (lengthStep + 1) * numSides + roundStep + 1;
			    triangles[ triangleOffset + 5] = lengthStep       * numSides + roundStep + 1;
			    	
			}
		}

		Mesh mesh = new Mesh();
		mesh.vertices	= vertices;
		mesh.uv			= uvs;
		mesh.triangles	= triangles;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();

		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
		if (renderer == null) renderer = gameObject.AddComponent<MeshRenderer>();

		filter.mesh = mesh;
		renderer.material = material;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update () {

		bool createNewTransporter = false;
		bool removeFirstTransporter = false;
		float createOffset = 0;

		for( int i = 0; i<transporter.Count; i++) {
			SingleMoleculeTransporter t = transporter[i];
			t.realPositionOnSpline+=speed*Time.deltaTime;
			// Only the last transporter, the one nearest the start, can trigger a spawn, and the
			// new one is placed at its overshoot to keep the spacing even. For example, 4.9 with
			// spacing 4.8 spawns a new one at 0.1.
			if (i==transporter.Count-1 && t.realPositionOnSpline>=transporterDistance) {
				createNewTransporter = true;
				createOffset = t.realPositionOnSpline-transporterDistance;
			}
			// A transporter that reaches the end is destroyed here and dropped from the list after
			// the loop.
			if (t.realPositionOnSpline>=spline.splineLength) {
				removeFirstTransporter = true;
				Destroy(t.transform.gameObject);
			} else {
				t.transform.rotation = spline.GetOrientationOnSpline(t.realPositionOnSpline/spline.splineLength);
				// Rotation is set first so that the up offset of tubeRadius uses the new
				// orientation and places the object on the tube surface.
				t.transform.position = spline.GetPositionOnSpline(t.realPositionOnSpline/spline.splineLength) + (t.transform.up*tubeRadius);
			}
		}
		if (removeFirstTransporter) transporter.RemoveAt(0);
		if (createNewTransporter) transporter.Add(CreateTransporter(createOffset));
	}
}
