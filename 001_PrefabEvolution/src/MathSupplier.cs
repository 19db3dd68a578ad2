using UnityEngine;

public static class MathSupplier {
	/// <summary>
	/// Lerp that does not clamp t, so a curve that overshoots 0..1 carries the value past a or b.
	/// </summary>
	public static Vector2 LerpWithOverflow(Vector2 a, Vector2 b, float t) {
		return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
	}

	public static Vector3 LerpWithOverflow(Vector3 a, Vector3 b, float t) {
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}
}
