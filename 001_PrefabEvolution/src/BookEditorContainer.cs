using UnityEngine;

/// <summary>
/// Base of the editor's windows: the window's own rect, and the rect it takes on screen, which a
/// minimized window narrows to its title bar (the toolbar sets it; nothing reads it).
/// </summary>
public class BookEditorContainer : MonoBehaviour
{
	public RectTransform rectTransform;

	public RectTransform containerRectTransform;

	protected virtual void Start ()
	{
		rectTransform = GetComponent<RectTransform> ();
	}

	protected virtual void Update ()
	{
	}
}
