// Stand-in for Unity's LODGroup and LOD: holds the levels set; nothing is drawn, so no level is ever chosen.
namespace UnityEngine
{
	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public Renderer[] renderers;
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
		}
	}

	public class LODGroup : Component
	{
		LOD[] lods = new LOD[0];

		/// <summary>Local size of the group; 1 until set or recalculated.</summary>
		public float size { get; set; } = 1f;

		public void SetLODS(LOD[] scriptingLODs) { lods = scriptingLODs == null ? new LOD[0] : (LOD[])scriptingLODs.Clone(); }

		/// <summary>As in Unity: size becomes the largest side of the world bounds of all the levels'
		/// renderers, in the group's local scale; with no renderer it stays.</summary>
		public void RecalculateBounds()
		{
			bool any = false;
			Bounds all = new Bounds();
			foreach (LOD lod in lods)
			{
				if (lod.renderers == null) continue;
				foreach (Renderer r in lod.renderers)
				{
					if (r == null) continue;
					if (any) all.Encapsulate(r.bounds); else all = r.bounds;
					any = true;
				}
			}
			if (!any) return;
			Vector3 s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 worldSize = all.size;
			float largest = Mathf.Max(worldSize.x, Mathf.Max(worldSize.y, worldSize.z));
			size = scale == 0 ? largest : largest / scale;
		}
	}
}
