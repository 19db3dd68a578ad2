// Stand-in for Unity's RectTransformUtility (UnityEngine): the screen-to-rect math, with no pixel snapping.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// Nothing is drawn, so no canvas is pixel perfect and the rect comes back as it is.
		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }

		// As in Unity: the screen point's ray (straight into the screen without a camera) meets the rect's plane.
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
			Vector3 normal = rect.rotation * Vector3.back;
			float vdot = Vector3.Dot(ray.direction, normal);
			if (Mathf.Abs(vdot) < 1e-6f) return false; // the ray runs along the plane
			float enter = Vector3.Dot(rect.position - ray.origin, normal) / vdot;
			if (enter <= 0f) return false;
			worldPoint = ray.GetPoint(enter);
			return true;
		}
	}
}
