// Stand-in for uGUI's LayoutGroup, HorizontalOrVerticalLayoutGroup and HorizontalLayoutGroup: plain holders of the values set; no layout is computed.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : EventSystems.UIBehaviour
	{
		RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

		// Each copy gets its own padding, as Instantiate gives in Unity.
		internal override Component CloneComponent()
		{
			LayoutGroup copy = (LayoutGroup)base.CloneComponent();
			if (m_Padding != null) copy.m_Padding = new RectOffset(m_Padding.left, m_Padding.right, m_Padding.top, m_Padding.bottom);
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
