// Stand-in for uGUI's ContentSizeFitter: plain holder of the fit modes; no layout is computed.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : EventSystems.UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit { get; set; } = FitMode.Unconstrained;
		public FitMode verticalFit { get; set; } = FitMode.Unconstrained;
	}
}
