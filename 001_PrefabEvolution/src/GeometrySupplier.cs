using UnityEngine;

public static class GeometrySupplier {
	/// <summary>
	/// A copy of the vector with x replaced; usable as v.ChangeX(x) or GeometrySupplier.ChangeX(v, x).
	/// </summary>
	public static Vector2 ChangeX(this Vector2 vector, float x) {
		vector.x = x;
		return vector;
	}

	public static Vector3 ChangeX(this Vector3 vector, float x) {
		vector.x = x;
		return vector;
	}

	/// <summary>
	/// Brings every angle into 0..360. Angles already in 0..360 stay as they are, so a limit of
	/// (0, 360) keeps its 360.
	/// </summary>
	public static Vector2 EulerMod360(Vector2 angles) {
		return new Vector2(Mod360(angles.x), Mod360(angles.y));
	}

	public static Vector3 EulerMod360(Vector3 angles) {
		return new Vector3(Mod360(angles.x), Mod360(angles.y), Mod360(angles.z));
	}

	/// <summary>
	/// Clamps the angle to the arc running up from min to max, which may pass 360, e.g. (270, 90)
	/// allows 270..360 and 0..90. An angle outside goes to the nearer end. Returns 0..360.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		angle = Mod360(angle);
		min = Mod360(min);
		max = Mod360(max);
		bool inside = min <= max ? angle >= min && angle <= max : angle >= min || angle <= max;
		if(inside) {
			return angle;
		}
		return Mathf.Abs(Mathf.DeltaAngle(angle, min)) <= Mathf.Abs(Mathf.DeltaAngle(angle, max)) ? min : max;
	}

	/// <summary>
	/// Direction from a to b in degrees, clockwise from up (+y): b right of a gives 90, below
	/// gives 180. Range -180..180.
	/// </summary>
	public static float GetAngleBetweenPoints(Vector2 a, Vector2 b) {
		return Mathf.Atan2(b.x - a.x, b.y - a.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The circle through three points: centre in x and y, radius in z.
	/// </summary>
	public static Vector3 CircleByPoints(Vector2 a, Vector2 b, Vector2 c) {
		// Worked relative to a, which keeps the precision for pixel coordinates.
		float bx = b.x - a.x;
		float by = b.y - a.y;
		float cx = c.x - a.x;
		float cy = c.y - a.y;
		float bb = bx * bx + by * by;
		float cc = cx * cx + cy * cy;
		float d = 2f * (bx * cy - by * cx);
		float ux = (cy * bb - by * cc) / d;
		float uy = (bx * cc - cx * bb) / d;
		return new Vector3(a.x + ux, a.y + uy, Mathf.Sqrt(ux * ux + uy * uy));
	}

	/// <summary>
	/// Width and height, in world units, of the (perspective) camera's view at the given distance in front of it.
	/// </summary>
	public static Vector2 GetWorldSizeToFillScreen(Camera camera, float distance) {
		float height = 2f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector2(height * camera.aspect, height);
	}

	private static float Mod360(float angle) {
		if(angle < 0f || angle > 360f) {
			angle -= Mathf.Floor(angle / 360f) * 360f;
		}
		return angle;
	}
}
