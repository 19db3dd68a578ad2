// Stand-in for uGUI's Text: plain holder of the string and settings; no glyphs are laid out.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string shown = string.Empty;

		// As in Unity: null is kept as an empty string.
		public virtual string text { get { return shown; } set { shown = value ?? string.Empty; } }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; }
		public int resizeTextMaxSize { get; set; }
	}
}
