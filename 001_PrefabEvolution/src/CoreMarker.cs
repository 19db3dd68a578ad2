/*
 * Places a marker in the scene and decides each frame whether it should be drawn. Every enabled
 * marker sits in the shared static markers list, and one static displayType governs all of them.
 * LateUpdate reads the main camera and may snap the marker to a mesh vertex. It then measures the
 * camera distance, casts a ray toward the camera and tests the screen bounds, and combines these
 * results with hidden into drawMarker.
 */
using UnityEngine;
using System.Collections.Generic;

public enum CoreMarkerDisplayType {
	NONE = 0,
	INTERACTIVE = 1,
	ALL = 2
}

[ExecuteInEditMode]
public class CoreMarker : MonoBehaviour {
	
	private Camera cam;

	private Transform myTrans;
	private Transform camTrans;
	
	private Vector3 position;
	private Vector3 camPosition;
	
	/// <summary>
	/// Uses the camera and position cached by the latest LateUpdate, so it shows where the marker
	/// was placed in that pass.
	/// </summary>
	public Vector2 position2D {
		get {
			return cam.WorldToScreenPoint(position);
		}
	}

	public static CoreMarkerDisplayType displayType = CoreMarkerDisplayType.ALL;
	
	public bool drawMarker;
	public bool hidden;
	public bool closed;
	public bool scalable = true;
	
	private bool hideByCollider;
	private bool behindCamera;
	
	public float distanceToCamera;
	
	public string text = "New Marker";
	public bool useTerm;
	public string termID = "Term ID";
	
	public bool isEventDispatcher;
	public string eventToDispatch;
	
	public bool snapToVertex;
	public GameObject meshGameObject;
	public int vertexNumber;
	public Vector3 distanceToVertex;
	
	public static List<CoreMarker> markers = new List<CoreMarker>();
	
	private Vector3[] vertices;
	
	/// <summary>
	/// Takes over settings from a Marker component on the same object, then removes that component.
	/// Its xmlID becomes termID, and its vertex data is copied when it is a VertexControlledMarker.
	/// </summary>
	public void Awake () {
		Marker _marker = gameObject.GetComponent<Marker>() as Marker;
		if (_marker != null) {
			useTerm = true;
			termID = _marker.xmlID;
			if (_marker is VertexControlledMarker) {
				snapToVertex = true;
				meshGameObject = (_marker as VertexControlledMarker).meshGameObject;
				vertexNumber = (_marker as VertexControlledMarker).vertexNumber;
				distanceToVertex = (_marker as VertexControlledMarker).distance;
			}
			DestroyImmediate(_marker, false);
		}
	}
	
	public void OnEnable () {
		markers.Add(this);
		myTrans = transform;
	}
	
	public void OnDisable () {
		markers.Remove(this);
	}
	
	public void LateUpdate () {
		if (myTrans == null) {
			return;
		}
		cam = Camera.main; // UGLY
		camTrans = cam.transform;
		if (displayType == CoreMarkerDisplayType.NONE) {
			drawMarker = false;
			return;
		}
		
		// snap to vertex
		if (snapToVertex && meshGameObject != null && meshGameObject.GetComponent<MeshFilter>().sharedMesh.isReadable) {
			vertices = meshGameObject.GetComponent<MeshFilter>().sharedMesh.vertices;
			// Keeps the index inside the mesh: with 8 vertices, a vertexNumber of 12 becomes 7.
			// The offset is added in world space after the vertex is transformed.
			vertexNumber = Mathf.Clamp(vertexNumber, 0, vertices.Length - 1);
			myTrans.position = meshGameObject.transform.TransformPoint(vertices[vertexNumber]) + distanceToVertex;
		}
		
		// get position
		position = myTrans.position;
		
		// get camera position
		camPosition = camTrans.position;
		
		// distance
		distanceToCamera = Vector3.Distance(camPosition, position);
		
		// collider
		hideByCollider = Physics.Raycast(position, Vector3.Normalize(camPosition - position), Vector3.Distance(camPosition, position)); // ugly
		
		if (!hideByCollider) {
			// transform marker pos into camera space
			Vector3 pos1 = Camera.main.transform.InverseTransformPoint(transform.position); // position in camera space
			
			// get marker position on the screen
			Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
			
			// is behind camera?
			behindCamera = pos.x > 0 && pos.x < Screen.width && pos.y > 0 && pos.y < Screen.height && pos1.z > 0 ? false : true;
		}
		
		drawMarker = !(hideByCollider || hidden || behindCamera);
	}
}
