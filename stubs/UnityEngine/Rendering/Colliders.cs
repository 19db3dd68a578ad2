// Stand-in for Unity's BoxCollider: a plain holder of its shape; nothing collides.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
