// Stand-in for uGUI's Graphic and MaskableGraphic: plain holders of the values set; nothing is drawn.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return gameObject.GetComponent<RectTransform>() ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform)); } }

		// As in Unity: the first active and enabled Canvas on this object or a parent.
		public Canvas canvas
		{
			get
			{
				foreach (Canvas c in gameObject.GetComponentsInParent<Canvas>(false)) if (c.isActiveAndEnabled) return c;
				return null;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
