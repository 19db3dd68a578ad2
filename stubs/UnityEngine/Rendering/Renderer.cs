// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer: plain holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		// The copies this renderer made for `material`/`materials`; those are handed out as they are.
		List<Material> instances = new List<Material>();

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return false; } }

		public Material sharedMaterial
		{
			get { return shared.Length == 0 ? null : shared[0]; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		/// <summary>As in Unity: the first access makes a copy of the shared material for this renderer
		/// alone and puts it in its place.</summary>
		public Material material
		{
			get { return shared.Length == 0 ? null : Instance(0); }
			set { sharedMaterial = value; }
		}
		/// <summary>Copies of the shared materials, as for `material`; the array handed out is new each time.</summary>
		public Material[] materials
		{
			get { for (int i = 0; i < shared.Length; i++) Instance(i); return (Material[])shared.Clone(); }
			set { sharedMaterials = value; }
		}
		Material Instance(int index)
		{
			Material m = shared[index];
			if (ReferenceEquals(m, null)) return null;
			foreach (Material own in instances) if (ReferenceEquals(own, m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			instances.Add(copy);
			shared[index] = copy;
			return copy;
		}

		/// <summary>World bounds of what is drawn (MeshFilter's or the skinned mesh, a line's points); with none, an empty box at the position.</summary>
		public Bounds bounds
		{
			get
			{
				Mesh mesh = BoundsMesh();
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				Vector3 e = local.extents;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
		internal virtual Mesh BoundsMesh() { return null; }

		// A copy from Instantiate uses the same materials but has made no copies of its own yet.
		internal override Component CloneComponent()
		{
			Renderer copy = (Renderer)base.CloneComponent();
			copy.shared = (Material[])shared.Clone();
			copy.instances = new List<Material>();
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
		internal override Mesh BoundsMesh() { MeshFilter f = GetComponent<MeshFilter>(); return f == null ? null : f.sharedMesh; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		internal override Mesh BoundsMesh() { return sharedMesh; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		/// <summary>New positions are zero; those kept keep their values.</summary>
		public void SetVertexCount(int count)
		{
			Vector3[] p = new Vector3[Mathf.Max(0, count)];
			System.Array.Copy(positions, p, Mathf.Min(p.Length, positions.Length));
			positions = p;
		}
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer: no point " + index + " among the line's " + positions.Length); return; }
			positions[index] = position;
		}
		// Nothing is drawn: the width and the colours are not kept.
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }

		// The points are in world space, as Unity draws them by default; the bounds hold them.
		internal override Mesh BoundsMesh()
		{
			if (positions.Length == 0) return null;
			Mesh mesh = new Mesh { vertices = System.Array.ConvertAll(positions, p => transform.InverseTransformPoint(p)) };
			mesh.RecalculateBounds();
			return mesh;
		}

		internal override Component CloneComponent()
		{
			LineRenderer copy = (LineRenderer)base.CloneComponent();
			copy.positions = (Vector3[])positions.Clone();
			return copy;
		}
	}
}
