using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookEditorTests : StandIn
{
	readonly StringWriter log = new StringWriter();

	public BookEditorTests()
	{
		Console.SetOut(log);
	}

	void MakeEditor()
	{
		GameObject scene = new GameObject("Book");
		scene.SetActive(false);
		EditorObjects.Make(scene.transform, new GameObject("NGUICamera").AddComponent<Camera>());
		scene.SetActive(true);
		StandInPlayer.Frame();
	}

	void NoExceptionLogged()
	{
		Assert.DoesNotContain("Exception", log.ToString());
	}

	static void MouseAt(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
	}

	[Fact]
	public void EditorWindowsOpenCloseMinimizeDragResizeAndComeToFront()
	{
		MakeEditor();
		BookEditorToolbar window = BookEditorToolbarMain.instance.contentBrowser;
		BookEditorToolbar other = BookEditorToolbarMain.instance.mediaBrowser;
		// Every window starts closed after its first frame.
		Assert.False(window.panel.activeSelf);
		Assert.False(window.titleBar.gameObject.activeSelf);

		window.Open();
		other.Open();
		Assert.True(window.panel.activeSelf && window.titleBar.gameObject.activeSelf);
		Assert.Equal(ContentSizeFitter.FitMode.PreferredSize, window.GetComponent<ContentSizeFitter>().horizontalFit);
		window.OnPointerDown(null);
		Assert.Equal(window.transform.parent.childCount - 1, window.transform.GetSiblingIndex());

		// Dragged by the title bar: far left is held at the screen's edge, then it follows the mouse.
		MouseAt(500, 300);
		window.TitleBarPointerDown();
		MouseAt(-10000, 300);
		window.TitleBarDrag();
		StandInPlayer.Frame();
		Assert.Equal(0, window.rectTransform.anchoredPosition.x);
		window.TitleBarPointerUp();
		MouseAt(0, 300);
		window.TitleBarPointerDown();
		MouseAt(50, 300);
		window.TitleBarDrag();
		window.TitleBarPointerUp();
		MouseAt(400, 300);
		window.TitleBarDrag();
		StandInPlayer.Frame();
		Assert.Equal(50, window.rectTransform.anchoredPosition.x);

		// Resized from its corner: right and down make it wider and taller.
		LayoutElement layout = window.GetComponent<LayoutElement>();
		float width = layout.preferredWidth, height = layout.preferredHeight;
		MouseAt(400, 300);
		window.ResizerDown();
		MouseAt(440, 280);
		window.ResizerDrag();
		StandInPlayer.Frame();
		Assert.Equal(width + 40, layout.preferredWidth);
		Assert.Equal(height + 20, layout.preferredHeight);

		// Minimized, only the title bar stays and counts as the window's rect.
		window.minimizeButton.Execute();
		StandInPlayer.Frame();
		Assert.False(window.panel.activeSelf);
		Assert.Same(window.titleBar, window.containerRectTransform);
		window.minimizeButton.Execute();
		StandInPlayer.Frame();
		Assert.True(window.panel.activeSelf);
		Assert.Same(window.rectTransform, window.containerRectTransform);

		window.closeButton.Execute();
		Assert.False(window.panel.activeSelf || window.titleBar.gameObject.activeSelf);
		NoExceptionLogged();
	}
}
