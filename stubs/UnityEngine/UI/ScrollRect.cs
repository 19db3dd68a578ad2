// Stand-in for uGUI's ScrollRect: holds the content, viewport and vertical normalized position set; nothing scrolls.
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
