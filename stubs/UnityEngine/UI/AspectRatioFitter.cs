// Stand-in for uGUI's AspectRatioFitter: plain holder of the ratio; no layout is computed.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class AspectRatioFitter : EventSystems.UIBehaviour
	{
		public float aspectRatio { get; set; } = 1f;
	}
}
