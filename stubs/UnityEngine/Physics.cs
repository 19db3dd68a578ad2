// Stand-in for Unity's physics, GUIUtility clipboard and mesh holders: there is no physics world,
// so a ray hits nothing; meshes hold the data set.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
	}

	public static class GUIUtility
	{
		/// <summary>The clipboard; the stand-in keeps it in the process.</summary>
		public static string systemCopyBuffer { get; set; } = string.Empty;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public bool isReadable { get { return true; } }
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh sharedMesh { get; set; }
		public Mesh mesh
		{
			get
			{
				if (_mesh == null)
				{
					_mesh = sharedMesh == null ? new Mesh() : (Mesh)Object.Instantiate(sharedMesh);
					sharedMesh = _mesh;
				}
				return _mesh;
			}
			set { _mesh = value; sharedMesh = value; }
		}
	}
}
