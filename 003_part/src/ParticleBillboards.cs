/*
 * Collects camera-facing quads into one shared mesh on a separate GameObject and uploads it once
 * per frame. Callers bracket quads with StartBillboards and AddBillboard, or with
 * StartBillboardsFast and AddBillboardFast. A start call captures the Camera.main orientation only
 * when no quads have been added yet this frame. LateUpdate then copies the vertices, UVs and a
 * trimmed index list into the mesh and resets the count. The fast path reuses 16 precomputed
 * rotated quads, so each billboard costs four vector additions. Sine and cosine tables are static
 * and shared by all instances.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent (typeof(MeshFilter))]
public class ParticleBillboards : MonoBehaviour {
	public string meshName = "Billboard Mesh";
	public int maxNumBillboards = 5000;
	public Material billboardMaterial;

	GameObject myGameObject;
	Mesh myMesh;
	
	private Vector3[] vertices;
	private Vector2[] uvCoords;
	private int[] triangles;
	
	private int numBillboards;
	
	private Matrix4x4 matWorld;

	/// <summary>
	/// 2048 steps per full turn, built by whichever instance runs Start first.
	/// </summary>
	[NonSerialized] public static float[] sinusTab2048;
	[NonSerialized] public static float[] cosinTab2048;
	
	/// <summary>
	/// 16 angles times 4 corners.
	/// </summary>
	private Vector3[] precalculatedQuads;

	/// <summary>
	/// Its parity decides which frames build and upload quads when everySecondFrame is set.
	/// </summary>
	public int jk = 0;


	int src, dst;
	int intAngle;
	float sin_Ry;
	float cos_Ry;
	float width;
	float height;
	float rotCenterX;
	float rotCenterY;
	float rx0;
	float ry0;
	float rx2;
	float ry2;
	Vector3 midPos;

	public bool everySecondFrame = false;

	/// <summary>
	/// When set, the billboard mesh's material is drawn at renderQueue instead of its own queue.
	/// </summary>
	public bool overrideRenderQueue = false;
	public int renderQueue = 0;

	public void Awake()
	{
		myGameObject = new GameObject();
		myGameObject.name = meshName;
		myGameObject.AddComponent(typeof(MeshFilter));
		myGameObject.AddComponent(typeof(MeshRenderer));  
		myGameObject.GetComponent<Renderer>().material = billboardMaterial;
		myMesh = (myGameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		myMesh.Clear();
		myGameObject.transform.position = Vector3.zero;
		myGameObject.transform.rotation = Quaternion.identity;
		precalculatedQuads = new Vector3[64];
	}
	
	public void Start()
	{
		int i;

		// Gives instances with different materials opposite starting parity, so with
		// everySecondFrame they work on alternating frames.
		if (billboardMaterial.name.Equals("Erythrozyt"))
			jk = 0;
		else
			jk = 1;

		if (sinusTab2048 == null && cosinTab2048 == null) {

			sinusTab2048 = new float[2048];
			cosinTab2048 = new float[2048];

			float f = (2.0f*Mathf.PI)/2048;
			for (i = 2047; i >= 0; i--) {
				sinusTab2048[i] = Mathf.Sin(i*f);
				cosinTab2048[i] = Mathf.Cos(i*f);
			}
			
		}
		
				
		// Guard so the buffers and the static index pattern are built only once.
		if(vertices == null && uvCoords == null && triangles == null) {
			vertices = new Vector3[maxNumBillboards*4];
			uvCoords = new Vector2[maxNumBillboards*4];
			triangles = new int[maxNumBillboards*6];
			
			numBillboards = 0;
			
			int b = 0;
			int bt = 0;
			// Quad n uses vertices 4n..4n+3 as triangles (0,1,3) and (3,1,2); quad 2 gives
			// 8,9,11,11,9,10.
			for (i = 0; i < maxNumBillboards; i++) {
				triangles[bt]   = (b);
				triangles[bt+1] = (b+1);
				triangles[bt+2] = (b+3);
				triangles[bt+3] = (b+3);
				triangles[bt+4] = (b+1);
				triangles[bt+5] = (b+2);
				
				b += 4;
				bt += 6;
			}
		}
	}
	
	public void StartBillboards()
	{
		if(numBillboards == 0) { 
			// Uses Camera.main, not a camera passed in by the caller.
			matWorld = Camera.main.transform.worldToLocalMatrix;
			matWorld = matWorld.transpose;
		}
	}
	
	public void AddBillboard(Billboard billboard, Vector2[] uVTemplates)
	{
		intAngle = (int)billboard.angle;
		// Masking wraps the angle into the table range: 2050 becomes 2 and -1 becomes 2047.
		intAngle = intAngle & (2048-1);

		sin_Ry = sinusTab2048[intAngle];
		cos_Ry = cosinTab2048[intAngle];
		
		// Corners relative to the rotation center; width and height 0.05 with center 0.025 give
		// corners at ±0.025.
		rx0 = -billboard.rotCenterX;
		ry0 = billboard.rotCenterY;
		
		rx2 = billboard.width + rx0;
		ry2 = ry0 - billboard.height;

		midPos = billboard.pos;

		dst = numBillboards << 2;
		
		// Rotates each corner in the camera plane, maps it to world space, then moves it to the
		// billboard position; corner order matches the prebuilt index pattern.
		vertices[dst]   = matWorld.MultiplyVector(new Vector3(rx0*cos_Ry+ry0*sin_Ry, ry0*cos_Ry-rx0*sin_Ry, 0)) + midPos;
		vertices[dst+1] = matWorld.MultiplyVector(new Vector3(rx2*cos_Ry+ry0*sin_Ry, ry0*cos_Ry-rx2*sin_Ry, 0)) + midPos;
		vertices[dst+2] = matWorld.MultiplyVector(new Vector3(rx2*cos_Ry+ry2*sin_Ry, ry2*cos_Ry-rx2*sin_Ry, 0)) + midPos;
		vertices[dst+3] = matWorld.MultiplyVector(new Vector3(rx0*cos_Ry+ry2*sin_Ry, ry2*cos_Ry-rx0*sin_Ry, 0)) + midPos;
		
		// Each tile uses four consecutive template UVs, so billboardIndex n reads entries
		// 4n..4n+3.
		src = billboard.billboardIndex << 2;

		uvCoords[dst]   = uVTemplates[src];
		uvCoords[dst+1] = uVTemplates[src+1];
		uvCoords[dst+2] = uVTemplates[src+2];
		uvCoords[dst+3] = uVTemplates[src+3];
		
		numBillboards++;
	}
	
	public void EndBillboards()
	{
	}

	public void StartBillboardsFast(float billboard_width, float billboard_height, float billboard_rotCenterX, float billboard_rotCenterY)
	{
		if (everySecondFrame == true && jk % 2 != 0)
			return;

		// Only the first start call in a frame builds quads, so later callers in the same frame
		// reuse the first caller's sizes.
		if(numBillboards == 0) { 
			matWorld = Camera.main.transform.worldToLocalMatrix;
			matWorld = matWorld.transpose;
			
			dst = 0;
			// Steps of 128 give 16 angles of 22.5 degrees each.
			for (intAngle = 0; intAngle < 2048; intAngle += 128) {

				sin_Ry = sinusTab2048[intAngle];
				cos_Ry = cosinTab2048[intAngle];
				
				rx0 = -billboard_rotCenterX;
				ry0 = billboard_rotCenterY;
				
				rx2 = billboard_width + rx0;
				ry2 = ry0 - billboard_height;

				precalculatedQuads[dst]   = matWorld.MultiplyVector(new Vector3(rx0*cos_Ry+ry0*sin_Ry, ry0*cos_Ry-rx0*sin_Ry, 0));
				precalculatedQuads[dst+1] = matWorld.MultiplyVector(new Vector3(rx2*cos_Ry+ry0*sin_Ry, ry0*cos_Ry-rx2*sin_Ry, 0));
				precalculatedQuads[dst+2] = matWorld.MultiplyVector(new Vector3(rx2*cos_Ry+ry2*sin_Ry, ry2*cos_Ry-rx2*sin_Ry, 0));
				precalculatedQuads[dst+3] = matWorld.MultiplyVector(new Vector3(rx0*cos_Ry+ry2*sin_Ry, ry2*cos_Ry-rx0*sin_Ry, 0));
				
				dst += 4;
			}
			
		}

	}

	public void AddBillboardFast(Billboard billboard, Vector2[] uVTemplates)
	{
		if (everySecondFrame == true && jk % 2 != 0)
			return;

		// angleIdx selects one of the 16 precomputed angles, valid range 0..15.
		src = billboard.angleIdx << 2;
		midPos = billboard.pos;

		dst = numBillboards << 2;
		
		vertices[dst]   = precalculatedQuads[src]   + midPos;
		vertices[dst+1] = precalculatedQuads[src+1] + midPos;
		vertices[dst+2] = precalculatedQuads[src+2] + midPos;
		vertices[dst+3] = precalculatedQuads[src+3] + midPos;

		src = billboard.billboardIndex << 2;

		uvCoords[dst]   = uVTemplates[src];
		uvCoords[dst+1] = uVTemplates[src+1];
		uvCoords[dst+2] = uVTemplates[src+2];
		uvCoords[dst+3] = uVTemplates[src+3];
		
		numBillboards++;
	}
	
	public void EndBillboardsFast()
	{
	}

	public void LateUpdate () {
		// With everySecondFrame, uploads happen only when jk becomes odd here, which are the same
		// frames on which the Add calls made from Update saw jk even.
		jk++;

		if (everySecondFrame == true && jk % 2 == 0)
			return;

		if (overrideRenderQueue)
			myGameObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
	
		// Only indices for quads added this frame are drawn; stale vertices beyond them stay
		// unreferenced.
		var submesh = new int[numBillboards*6];
		Array.Copy(triangles, submesh, numBillboards*6);
		
		myMesh.vertices = vertices;
		myMesh.uv = uvCoords;
		myMesh.triangles = submesh;
		
		// Huge bounds keep the renderer from culling the mesh, whose quads can be anywhere.
		Vector3 aMax = new Vector3(1000000000, 1000000000, 1000000000);
		Bounds bounds = myMesh.bounds;
		bounds.max = aMax;
		myMesh.bounds = bounds;
		
		Vector3 aMin = new Vector3(-1000000000, -1000000000, -1000000000);
		bounds = myMesh.bounds;
		bounds.min = aMin;
		myMesh.bounds = bounds;

		// Resetting to 0 makes the next start call recapture the camera.
		numBillboards = 0;
	}
}
