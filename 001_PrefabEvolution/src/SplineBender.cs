using UnityEngine;

/// <summary>
/// Bends the mesh of this object's MeshFilter along a spline: the mesh's length (local z) is laid
/// along the whole spline and its cross-section (x, y) is turned with the spline and scaled by
/// thickness. The scene's template is marked isPrefab and keeps its mesh as it is; its copies
/// bend a mesh of their own.
/// </summary>
public class SplineBender : MonoBehaviour {

	public Spline spline;
	public bool isPrefab = true;
	public float thickness = 1f;
	private Vector3[] sourceVertices;
	private Mesh mesh;

	private void LateUpdate () {
		if(this.isPrefab) {
			return;
		}
		MeshFilter filter = this.GetComponent<MeshFilter>();
		if(this.mesh == null) {
			this.sourceVertices = filter.sharedMesh.vertices;
			this.mesh = filter.mesh;
		}
		float minZ = float.MaxValue;
		float maxZ = float.MinValue;
		foreach(Vector3 v in this.sourceVertices) {
			minZ = Mathf.Min(minZ, v.z);
			maxZ = Mathf.Max(maxZ, v.z);
		}
		Vector3[] vertices = new Vector3[this.sourceVertices.Length];
		for(int i = 0; i < vertices.Length; i++) {
			Vector3 v = this.sourceVertices[i];
			float percent = maxZ > minZ ? (v.z - minZ) / (maxZ - minZ) : 0f;
			Vector3 world = this.spline.GetPositionOnSpline(percent) + this.spline.GetOrientationOnSpline(percent) * new Vector3(v.x, v.y, 0f) * this.thickness;
			vertices[i] = this.transform.InverseTransformPoint(world);
		}
		this.mesh.vertices = vertices;
		this.mesh.RecalculateBounds();
	}
}
