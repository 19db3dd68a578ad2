// Stand-in for Unity's LayerMask: a bit mask of layers.
namespace UnityEngine
{
	public struct LayerMask
	{
		int bits;

		public static implicit operator int(LayerMask mask) { return mask.bits; }
		public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.bits = intVal; return mask; }
	}
}
