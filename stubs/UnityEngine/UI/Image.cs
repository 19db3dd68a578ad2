// Stand-in for uGUI's Image: plain holder of the sprite and settings; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public bool preserveAspect { get; set; }
	}
}
