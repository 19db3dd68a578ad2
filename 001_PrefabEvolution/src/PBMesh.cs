/*
 * Emits particles anchored to vertices of another object's mesh. Update reloads the mesh, its
 * vertices and its transform before the base update, so CalculateBasePosition serves world
 * positions from the current frame.
 */
using UnityEngine;

public class PBMesh : PBBase {

	public GameObject meshGO = null;
	private Mesh mesh = null;
	private Transform meshTransform = null;
	private Vector3[] meshVertices = null;

	public override PBBaseParticle CreateParticle(float sizeMultiply, float lifeDuration, float startPercent, PBBaseParticleTexture textureInfo)	{
		int vertexIndex = Random.Range(0, mesh.vertexCount - 1);
		// Each particle gets a fixed random offset of up to 0.06 per axis around its vertex.
		return new PBMeshParticle(this, sizeMultiply, lifeDuration, startPercent, textureInfo, vertexIndex){ baseOffset = new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), Random.Range(-1f,1f)) * 0.06f };
	}

	public override void Update () {
		mesh = meshGO.GetComponent<MeshFilter>().sharedMesh;
		meshVertices = mesh.vertices;

		meshTransform = meshGO.transform;

		base.Update();
	}

	public Vector3 CalculateBasePosition(int vertexIndex)	{
		// Converts the stored local vertex to world space. This works only after Update has filled
		// meshTransform and meshVertices.
		return meshTransform.TransformPoint(meshVertices[vertexIndex]);
	}
}
