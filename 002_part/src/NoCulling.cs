using UnityEngine;

//put this on the gameObject that should not get culled.
[System.Serializable]
public class NoCulling : MonoBehaviour
{
	private Camera cam;
	private Transform camTransform;
	private float distToCenter;
	private Vector3 center;
	private float extremeBound=500;//scale this to a value which is anyway way outside the visible range
	
	private MeshFilter meshFilter;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	private Renderer meshRenderer;
		
	public virtual void Start ()
	{
		meshFilter = GetComponent (typeof(MeshFilter)) as MeshFilter;
		skinnedMeshRenderer = GetComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		meshRenderer = GetComponent<Renderer>();
	}
	
	public virtual void Update ()
	{
		// Runs every frame while the renderer is enabled, so the bounds follow the camera as it
		// moves and turns.
		if(meshRenderer.enabled)//no need to do anything is the object isn't visible anyway
		{
			//recalculate position+bounds
			cam = Camera.main;
			camTransform = cam.transform;
		
			// Half the clip range puts the centre midway between near and far planes, e.g. near
			// 0.3, far 1000 gives about 500 ahead of the camera.
			distToCenter = (cam.farClipPlane - cam.nearClipPlane)/2;
			center = camTransform.position+camTransform.forward*distToCenter;
			if(meshFilter)
				meshFilter.mesh.bounds = new Bounds(transform.InverseTransformPoint(center),Vector3.one*extremeBound);
			if(skinnedMeshRenderer)
			{
				skinnedMeshRenderer.sharedMesh.bounds = new Bounds(transform.InverseTransformPoint(center),Vector3.one*extremeBound);
				Debug.Log(skinnedMeshRenderer.isVisible);
			}
		}
	}
}
