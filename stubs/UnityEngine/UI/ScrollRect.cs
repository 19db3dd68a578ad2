// Stand-in for uGUI's ScrollRect: holds the content, viewport and normalized positions set; nothing scrolls.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : EventSystems.UIBehaviour
	{
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public float verticalNormalizedPosition { get; set; }
	}
}
