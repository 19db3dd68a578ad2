/*
 * Offers a popup from which a new piece of book content of a chosen type is created. Awake
 * registers the single scene instance, wires each type button to Create and hides the popup. Open
 * stores the caller's callback, shows the popup in front of its siblings and moves it to the
 * anchor. A type button makes the data through BookData, closes the popup and hands the new data's
 * type and guid to the stored callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Popup with one button per content type. Open shows it at a button; the chosen type is created
/// in the book data and its type and guid are handed to the caller.
/// </summary>
public class BookEditorContentCreator : MonoBehaviour
{
	static BookEditorContentCreator instance;

	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public CoreUIIconButton textButton;

	public CoreUIIconButton pictureButton;

	public CoreUIIconButton videoButton;

	public CoreUIIconButton scene3DButton;

	public CoreUIIconButton buttonButton;

	public CoreUIIconButton sliderButton;

	public CoreUIIconButton switchButton;

	public CoreUIIconButton closeButton;

	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	Action<BookContentType, string> onCreated;

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	void Awake ()
	{
		instance = this;
		textButton.callbackFunction = () => Create (BookContentType.TEXT);
		pictureButton.callbackFunction = () => Create (BookContentType.PICTURE);
		videoButton.callbackFunction = () => Create (BookContentType.VIDEO);
		scene3DButton.callbackFunction = () => Create (BookContentType.SCENE3D);
		buttonButton.callbackFunction = () => Create (BookContentType.BUTTON);
		sliderButton.callbackFunction = () => Create (BookContentType.SLIDER);
		switchButton.callbackFunction = () => Create (BookContentType.SWITCH);
		closeButton.callbackFunction = Close;
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Requires Awake to have run on the scene instance first.
	/// </summary>
	public static void Open (RectTransform anchor, Action<BookContentType, string> onCreated)
	{
		// Opening again before a choice is made replaces the earlier caller's callback.
		instance.onCreated = onCreated;
		instance.gameObject.SetActive (true);
		// As the last sibling it is drawn on top of its sibling windows.
		instance.transform.SetAsLastSibling ();
		if (anchor != null)
		{
			instance.transform.position = anchor.position;
		}
	}

	void Close ()
	{
		// Closing without a choice drops the callback, so that caller is never called.
		onCreated = null;
		gameObject.SetActive (false);
	}

	void Create (BookContentType contentType)
	{
		BookContentData data = null;
		// Each button passes a fixed type, so one of these seven cases is taken.
		switch (contentType)
		{
			case BookContentType.TEXT:
				data = BookData.CreateNewTextData ();
				break;
			case BookContentType.PICTURE:
				data = BookData.CreateNewPictureData ();
				break;
			case BookContentType.VIDEO:
				data = BookData.CreateNewVideoData ();
				break;
			case BookContentType.SCENE3D:
				data = BookData.CreateNewScene3DData ();
				break;
			case BookContentType.BUTTON:
				data = BookData.CreateNewButtonData ();
				break;
			case BookContentType.SLIDER:
				data = BookData.CreateNewSliderData ();
				break;
			case BookContentType.SWITCH:
				data = BookData.CreateNewSwitchData ();
				break;
		}
		// The callback is taken before Close clears the field, and called only once the popup is
		// hidden, so the callback itself may call Open again.
		Action<BookContentType, string> callback = onCreated;
		Close ();
		callback (contentType, data.guid);
	}
}
