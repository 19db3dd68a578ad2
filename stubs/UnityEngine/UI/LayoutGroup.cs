// Stand-in for uGUI's LayoutGroup, HorizontalOrVerticalLayoutGroup and HorizontalLayoutGroup: plain holders of the values set; no layout is computed.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : EventSystems.UIBehaviour
	{
		RectOffset inset = new RectOffset();

		public RectOffset padding { get { return inset; } set { inset = value; } }

		// Each copy gets its own padding, as Instantiate gives in Unity.
		internal override Component CloneComponent()
		{
			LayoutGroup copy = (LayoutGroup)base.CloneComponent();
			if (inset != null) copy.inset = new RectOffset(inset.left, inset.right, inset.top, inset.bottom);
			return copy;
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
