/*
 * Tracks where a test tube's glass appears on screen and keeps a fade value that moves toward a
 * show flag. Start caches a fixed range of the glass mesh's vertices and splits them into an upper
 * and a lower ring by height. Each Update projects both rings through the main camera to find
 * their leftmost and rightmost screen points, with y flipped to count from the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Test tube display.
/// </summary>
public class TestTubeDisplay : MonoBehaviour { 
	public Transform glasTransform;
	Mesh		m;
	/// <summary>
	/// Local-space vertices of the two rings, filled once in Start and transformed again every
	/// frame.
	/// </summary>
	private Vector3[]			relevantUpperVertices;
	private Vector3[]			relevantLowerVertices;
	/// <summary>
	/// Stays between 0 and 1 and moves one unit per second toward 1 while show is set, or toward 0
	/// otherwise.
	/// </summary>
	private float				fade;
	public bool					show;
	public float				multi = 1f;
	public float				start = -0.05f;

	/// <summary>
	/// Screen-space extremes of each ring, with y measured from the top of the screen.
	/// </summary>
	private Vector2				lowLeft		= Vector2.zero;
	private Vector2				lowRight	= Vector2.zero;
	private Vector2				highLeft	= Vector2.zero;
	private Vector2				highRight	= Vector2.zero;

	public int					showType	= 1;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start () {
		m = glasTransform.GetComponent<MeshFilter>().sharedMesh;
		GetRelevantVertices();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update () {
		Compute2DBounds();
		// Unscaled time keeps the fade speed tied to real time.
		if (show) fade = Mathf.Min(1f, fade+Time.unscaledDeltaTime); else fade = Mathf.Max(0f, fade-Time.unscaledDeltaTime);
	}

	/// <summary>
	/// Gets the lerp.
	/// </summary>
	/// <returns>The lerp.</returns>
	/// <param name="low">Low.</param>
	/// <param name="high">High.</param>
	/// <param name="percent">Percent.</param>
	private Vector2 GetLerp( Vector2 low, Vector2 high, float percent ) {
		// percent is scaled and shifted before blending. With multi 1 and start -0.05, a percent
		// of 0.5 gives 0.45, that is 55% low and 45% high. Values outside 0 to 1 extrapolate past
		// the ends.
		float per = percent*multi+start;
		return low*(1f-per)+high*per;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset () {
		fade = 0;
	}

	/// <summary>
	/// Gets the relevant vertices.
	/// </summary>
	private void GetRelevantVertices () {
		List<Vector3> up	= new List<Vector3>();
		List<Vector3> low	= new List<Vector3>();

		Vector3[] vertices = m.vertices;
		for (int i = 0; i < 74; i++) {
			Vector3 p = vertices[i+1700];
			// Vertices below local z -10 go to the lower ring, and all the rest go to the upper
			// ring.
			if (p.z<-10f) low.Add(p);
			else up.Add(p);
		}
		relevantUpperVertices = up.ToArray();
		relevantLowerVertices = low.ToArray();
	}

	/// <summary>
	/// Computes the 2D bounds.
	/// </summary>
	private void Compute2DBounds () {
		// r and b track the smallest and largest screen x of the upper ring, and l and t do the
		// same for the lower ring.
		float l = float.MaxValue;
		float r = float.MaxValue;
		float t = float.MinValue;
		float b = float.MinValue;
		
		Vector3 closestUpper = Vector3.zero;
		Vector3 closestLower = Vector3.zero;

		float			closestUpperDist = float.MaxValue;
		float			closestLowerDist = float.MaxValue;

		float upperMid = float.MaxValue;
		float lowerMid = float.MaxValue;

		Vector3 camPos = Camera.main.transform.position;
		for (int i = 0; i < relevantUpperVertices.Length; i++) {
			Vector3 point = glasTransform.TransformPoint(relevantUpperVertices[i]);
			Vector2 p = Camera.main.WorldToScreenPoint(point);
			if (p.x<r) { r = p.x; highLeft = p; }
			if (p.x>b) { b = p.x; highRight = p; }
			float dist = Vector3.Distance(camPos,point);
			if (dist<closestUpperDist) {
				closestUpper = point;
				closestUpperDist = dist;
			}
		}
		upperMid = Camera.main.WorldToScreenPoint(closestUpper).y;

		for (int i = 0; i < relevantLowerVertices.Length; i++) {
			Vector3 point = glasTransform.TransformPoint(relevantLowerVertices[i]);
			Vector2 p = Camera.main.WorldToScreenPoint(point);
			if (p.x<l) { l = p.x; lowLeft = p; }
			if (p.x>t) { t = p.x; lowRight = p; }
			float dist = Vector3.Distance(camPos,point);
			if (dist<closestLowerDist) {
				closestLower = point;
				closestLowerDist = dist;
			}
		}
		lowerMid = Camera.main.WorldToScreenPoint(closestLower).y;
		
		lowLeft.y = Screen.height-lowLeft.y;
		lowRight.y = Screen.height-lowRight.y;
		highLeft.y = Screen.height-highLeft.y;
		highRight.y = Screen.height-highRight.y;
		lowerMid = Screen.height-lowerMid;
		upperMid = Screen.height-upperMid;
	}
}
