// Stand-in for Unity's TextEditor and GUIContent (UnityEngine, IMGUI), as InputField code uses them: Paste takes the clipboard.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text { get; set; } = string.Empty;
	}

	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		public bool multiline = false;

		// As in Unity: an empty clipboard pastes nothing; a single line gets spaces for newlines.
		public bool Paste()
		{
			string value = GUIUtility.systemCopyBuffer;
			if (string.IsNullOrEmpty(value)) return false;
			if (!multiline) value = value.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
			content.text += value;
			return true;
		}
	}
}
