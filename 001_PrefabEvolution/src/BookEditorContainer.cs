using UnityEngine;

/// <summary>
/// Base of the editor windows: rectTransform is the window itself, containerRectTransform the
/// part of it that is shown (a minimized window shows only its title bar).
/// </summary>
public class BookEditorContainer : MonoBehaviour
{
	public RectTransform rectTransform;
	public RectTransform containerRectTransform;

	protected virtual void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		containerRectTransform = rectTransform;
	}

	protected virtual void Update()
	{
	}
}
