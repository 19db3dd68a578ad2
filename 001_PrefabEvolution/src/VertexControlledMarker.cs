using UnityEngine;

/// <summary>
/// The older marker that snaps to a mesh vertex; CoreMarker takes over its vertex settings.
/// </summary>
public class VertexControlledMarker : Marker
{
	public GameObject meshGameObject;
	public int vertexNumber;
	public Vector3 distance;
}
