// Stand-in for Unity's BoxCollider, SphereCollider and MeshCollider: plain holders of their shape; nothing collides.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
