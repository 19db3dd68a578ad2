// Stand-in for Unity's Camera: holds its settings and does the projection math (world, viewport and
// screen points); nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox, SolidColor }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return pixelRect.height == 0 ? 1f : pixelRect.width / pixelRect.height; } }

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.all)
				{
					if (go.CompareTag("MainCamera") && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				}
				return null;
			}
		}
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 scaledLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depthAlong = scaledLocal.z;
			if (orthographic)
			{
				float h = orthographicSize, w = h * aspect;
				return new Vector3(scaledLocal.x / (2 * w) + 0.5f, scaledLocal.y / (2 * h) + 0.5f, depthAlong);
			}
			float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depthAlong;
			float halfWidth = halfHeight * aspect;
			if (depthAlong == 0) return new Vector3(0.5f, 0.5f, 0);
			return new Vector3(scaledLocal.x / (2 * halfWidth) + 0.5f, scaledLocal.y / (2 * halfHeight) + 0.5f, depthAlong);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float z = position.z;
			Vector3 local;
			if (orthographic)
			{
				float h = orthographicSize, w = h * aspect;
				local = new Vector3((position.x - 0.5f) * 2 * w, (position.y - 0.5f) * 2 * h, z);
			}
			else
			{
				float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
				float halfWidth = halfHeight * aspect;
				local = new Vector3((position.x - 0.5f) * 2 * halfWidth, (position.y - 0.5f) * 2 * halfHeight, z);
			}
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, far - near);
		}

		/// <summary>Nothing is drawn: rendering leaves the target as it is.</summary>
		public void Render() { }
	}

	public struct Ray
	{
		Vector3 _direction;
		public Vector3 origin { get; set; }
		public Vector3 direction { get { return _direction; } }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public void Release() { }
		/// <summary>
		/// Each call makes a new texture, unlike Unity, which may hand back one released earlier
		/// from its pool; ReleaseTemporary keeps nothing, so nothing here is ever reused.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
}
