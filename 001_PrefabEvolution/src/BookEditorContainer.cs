using UnityEngine;

/// <summary>
/// Base of the editor's windows: the window's own rect, and the rect it takes on screen, which a
/// minimized window narrows to its title bar.
/// </summary>
public class BookEditorContainer : MonoBehaviour
{
	public RectTransform rectTransform;

	public RectTransform containerRectTransform;

	protected virtual void Start ()
	{
		rectTransform = GetComponent<RectTransform> ();
		containerRectTransform = rectTransform;
	}

	protected virtual void Update ()
	{
		// Until a window narrows it, the container takes the window's whole rect.
		if (containerRectTransform == null)
		{
			containerRectTransform = rectTransform;
		}
	}
}
