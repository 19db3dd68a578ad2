// Stand-in for Unity's Canvas and RenderMode (UnityEngine): plain holder of the values set; nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public float planeDistance { get; set; } = 100f;
		public Camera worldCamera { get; set; }
	}
}
