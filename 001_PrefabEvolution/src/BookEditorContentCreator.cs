using System;
using UnityEngine;

/// <summary>
/// Creates a new content for an editor: Open remembers where it was asked for and whom to tell;
/// Create makes the chosen type of content and hands back its type and guid.
/// </summary>
public class BookEditorContentCreator
{
	public static RectTransform anchor;
	static Action<BookContentType, string> onCreated;

	public static void Open(RectTransform anchor, Action<BookContentType, string> onCreated)
	{
		BookEditorContentCreator.anchor = anchor;
		BookEditorContentCreator.onCreated = onCreated;
	}

	public static void Create(BookContentType contentType)
	{
		BookContentData data = null;
		switch (contentType)
		{
			case BookContentType.TEXT: data = BookData.CreateNewTextData(); break;
			case BookContentType.PICTURE: data = BookData.CreateNewPictureData(); break;
			case BookContentType.VIDEO: data = BookData.CreateNewVideoData(); break;
			case BookContentType.SCENE3D: data = BookData.CreateNewScene3DData(); break;
			case BookContentType.BUTTON: data = BookData.CreateNewButtonData(); break;
			case BookContentType.SLIDER: data = BookData.CreateNewSliderData(); break;
			case BookContentType.SWITCH: data = BookData.CreateNewSwitchData(); break;
		}

		if (data != null && onCreated != null)
		{
			onCreated(contentType, data.guid);
		}
		onCreated = null;
	}
}
