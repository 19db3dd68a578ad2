/*
 * Runs the editor toolbar for one piece of book content (text, picture, video, 3D scene, button,
 * slider or switch), chosen by type and guid in the content drag-drop field. UpdateContent(true)
 * looks up the data object, shows only the UI blocks for that type and fills the inputs.
 * UpdateContent(false) only refreshes labels and the background buttons. Input callbacks write
 * straight into the looked-up data and stamp lastChangeTime, and Update later cleans texts,
 * redraws the view and saves undo once edits pause. The currentlySettingContent flag is shared by
 * all input callbacks so that filling fields in code is not taken as a user edit.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarContentEditor : MonoBehaviour 
{

	/// <summary>
	/// Single live instance, set in Awake and cleared in OnDestroy, so other code reaches this
	/// toolbar without a reference.
	/// </summary>
	public static BookEditorToolbarContentEditor instance;

	/// <summary>
	/// Holds the type and guid of the content being edited; every switch below branches on its
	/// contentType, and UpdateContent resets it to NONE when the guid no longer resolves.
	/// </summary>
	public BookEditorContentDragDropField contentReference;

	public GameObject mediaFieldBlock;
	public GameObject mediaPositionBlock;
	public GameObject mediaBackgroundBlock;
	public GameObject mediaScaleModeBlock;
	public GameObject titleInputBlock;
	public GameObject descriptionInputBlock;
	public GameObject referenceInputBlock;
	public GameObject textBlock;
	public GameObject videoBlock;
	public GameObject scene3DBlock;
	public GameObject widgetBlock;
	public GameObject eventBlock;
	public GameObject minMaxInputBlock;
	public GameObject linkedIDInputBlock;
	public GameObject buttonBlock;
	public GameObject buttonTextInputBlock;

	/// <summary>
	/// Shows the media file of the current picture, video, button or slider; it is kept in step
	/// with the data's mediaFile by the drop, remove and rebuild paths.
	/// </summary>
	public BookEditorMediaFileDragDropField mediaFileDragDropField;

	/// <summary>
	/// Looked-up data for the current content; only the field matching contentReference.contentType
	/// is meant to be used, and callbacks dereference it without null checks.
	/// </summary>
	private BookTextData textData;
	private BookPictureData pictureData;
	private BookVideoData videoData;
	private BookScene3DData scene3DData;
	private BookButtonData buttonData;
	private BookSliderData sliderData;
	private BookSwitchData switchData;

	public InputField headlineInputField;
	public InputField textInputField;
	public InputField titleInputField;
	public InputField descriptionInputField;
	public InputField referenceInputField;
	public InputField sceneNameInputField;
	public InputField stateInputField;
	public InputField minInputField;
	public InputField maxInputField;
	public InputField eventInputField;
	public InputField linkedIDInputField;
	public InputField buttonTextInputField;
	public InputField buttonSubtextInputField;

	public CoreUISlider centerPositionSlider;
	public CoreUITextSetter centerPositionPercentTextSetter;

	public CoreUIIconButton mediaBackgroundButtonBlack;
	public CoreUIIconButton mediaBackgroundButtonWhite;
	public CoreUIIconButton mediaScaleModeButton;
	public CoreUITextSetter mediaScaleModeButtonText;

	public CoreUIIconButton contentBrowserOpener;
	public CoreUIIconButton mediaBrowserOpener;
	public CoreUIIconButton removeMediaButton;

	public CoreUIIconButton videoControlModeButton;
	public CoreUITextSetter videoControlModeButtonTextSetter;
	public CoreUIIconButton videoScaleModeButton;
	public CoreUITextSetter videoScaleModeButtonTextSetter;
	
	public CoreUIIconButton eventTypeButton;
	public CoreUITextSetter eventTypeButtonText;

	public CoreUISwitch linkedToWidgetSwitch;
	public CoreUISwitch buttonHighlightedSwitch;
	public CoreUISwitch isIconButtonSwitch;

	public CoreUIIconButton copyHTMLTextButton;
	public CoreUIIconButton pasteHTMLTextButton;

	/// <summary>
	/// Time of the last text edit; 0 means no edit is waiting for the half-second debounce in
	/// Update.
	/// </summary>
	float lastChangeTime = 0.0f;
	/// <summary>
	/// True while code fills fields, so the change callbacks return early instead of writing the
	/// filled values back as edits.
	/// </summary>
	bool currentlySettingContent = false;
	/// <summary>
	/// Text and description values waiting to be written into their input fields by Update once
	/// inputFieldsUpdateDelay reaches 0; null means nothing pending.
	/// </summary>
	string textRequestString;
	string descriptionRequestString;
	/// <summary>
	/// Frame countdown for the deferred text and description fill; a rebuild sets it to 2, so the
	/// fields are written on the second Update after it.
	/// </summary>
	int inputFieldsUpdateDelay = 0;
	/// <summary>
	/// Headline as of the last rebuild or last empty/non-empty switch, used by InputChangeHeadline
	/// to detect that switch.
	/// </summary>
	string lastHeadlineText;
	bool selectHeadlineInputField = false;

	void Awake()
	{
		// Assigned in Awake so the instance exists before any Start or callback that reads it.
		instance = this;

		// Delegates

		// Content drag drop field
		contentReference.canBeDroppedFunction = ContentCanBeDropped;
		// The content field accepts only book content and loads it through SetContent.
		contentReference.dropFunction = ContentDropFunction;

		// Media file drag drop field
		mediaFileDragDropField.canBeDroppedFunction = MediaCanBeDropped;
		// The media field accepts only a media file whose kind fits the current content type.
		mediaFileDragDropField.dropFunction = MediaDropFunction;

		// Background buttons: only the one of the current background shows, and it switches to the
		// other one.
		mediaBackgroundButtonBlack.callbackFunction = () => ChangeBackground(1);
		mediaBackgroundButtonWhite.callbackFunction = () => ChangeBackground(0);

		// Scale mode button
		mediaScaleModeButton.callbackFunction = ImageScaleModeButtonCallback;

		// Content browser button
		contentBrowserOpener.callbackFunction = () => BookEditorToolbarMain.instance.contentBrowser.Open();

		// Media browser button
		mediaBrowserOpener.callbackFunction = MediaBrowserButtonCallback;

		// Remove media button
		removeMediaButton.callbackFunction = RemoveMediaButtonCallback;

		// Video Content Control Mode button
		videoControlModeButton.callbackFunction = delegate
		{
			// Cycles to the next enum value and wraps around: with three members numbered 0 to 2,
			// value 2 gives 3 % 3 = 0. The label is refreshed without a rebuild.
			videoData.controlMode = (BookVideoContentControlMode)(((int)(videoData.controlMode + 1) % System.Enum.GetNames(typeof(BookVideoContentControlMode)).Length));
			UpdateContent(false);
			BookEditor.SaveUndoState();
		};

		// Video Content Scale Mode button
		videoScaleModeButton.callbackFunction = delegate
		{
			// Same wrap-around cycling as the control mode, applied to the video's own scaling
			// mode rather than the shared picture/video scale mode.
			videoData.videoScaleMode = (BookVideoContentScalingMode)(((int)(videoData.videoScaleMode + 1) % System.Enum.GetNames(typeof(BookVideoContentScalingMode)).Length));
			UpdateContent(false);
			BookEditor.SaveUndoState();
		};

		// Button event type button
		eventTypeButton.callbackFunction = delegate
		{
			// Cycles the button event type; only the label depends on it, so no rebuild is needed.
			buttonData.eventType = (BookEventType)(((int)(buttonData.eventType + 1) % System.Enum.GetNames(typeof(BookEventType)).Length));
			UpdateContent(false);
			BookEditor.SaveUndoState();
		};

		// Linked to widget switch
		linkedToWidgetSwitch.callbackFunction = IsLinkedCallback;

		// is icon button switch
		isIconButtonSwitch.callbackFunction = IsIconButtonCallback;

		// button highlighted switch
		buttonHighlightedSwitch.callbackFunction = ButtonHighlightCallback;

		//Copy and Paste HTML text buttons
		copyHTMLTextButton.callbackFunction = CopyHTMLTextButtonCallback;
		pasteHTMLTextButton.callbackFunction = PasteHTMLTextButtonCallback;
	}

	void OnDestroy()
	{
		instance = null;
	}

	// Delegate functions

	// Content drag drop field
	bool ContentCanBeDropped(BookEditorDraggableObject draggableObject)
	{
		// Whether the item can be dropped depends only on the flag; the drop itself ignores
		// content types not listed in ContentDropFunction.
		return draggableObject.isBookContent;
	}

	void ContentDropFunction(BookEditorDraggableObject draggableObject)
	{
		// Reads the guid from the typed data that matches the dragged item's content type and
		// makes it the edited content; other types do nothing.
		switch (draggableObject.bookContentType)
		{
		case BookContentType.TEXT:
			SetContent(BookContentType.TEXT, draggableObject.textData.guid);
			break;
		case BookContentType.PICTURE:
			SetContent(BookContentType.PICTURE, draggableObject.pictureData.guid);
			break;
		case BookContentType.VIDEO:
			SetContent(BookContentType.VIDEO, draggableObject.videoData.guid);
			break;
		case BookContentType.SCENE3D:
			SetContent(BookContentType.SCENE3D, draggableObject.scene3DData.guid);
			break;
		case BookContentType.BUTTON:
			SetContent(BookContentType.BUTTON, draggableObject.buttonData.guid);
			break;
		case BookContentType.SLIDER:
			SetContent(BookContentType.SLIDER, draggableObject.sliderData.guid);
			break;
		case BookContentType.SWITCH:
			SetContent(BookContentType.SWITCH, draggableObject.switchData.guid);
			break;
		}
	}

	// Media file drag drop field
	bool MediaCanBeDropped(BookEditorDraggableObject draggableObject)
	{
		// Allowed pairs are picture content with a picture file, video with a video file, and
		// button or slider with a picture file; anything else, including a null item, is refused.
		if (draggableObject != null && draggableObject.mediaFile != null)
		{
			if (contentReference.contentType == BookContentType.PICTURE && draggableObject.mediaFile.mediaType == BookMediaFileType.PICTURE)
				return true;
			if (contentReference.contentType == BookContentType.VIDEO && draggableObject.mediaFile.mediaType == BookMediaFileType.VIDEO)
				return true;
			if (contentReference.contentType == BookContentType.BUTTON && draggableObject.mediaFile.mediaType == BookMediaFileType.PICTURE)
				return true;
			if (contentReference.contentType == BookContentType.SLIDER && draggableObject.mediaFile.mediaType == BookMediaFileType.PICTURE)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Stores the dropped file on the data for the current type, then mirrors it into the field and
	/// refreshes toolbars, the view and undo in that order.
	/// </summary>
	void MediaDropFunction(BookEditorDraggableObject draggableObject)
	{
		if (draggableObject.mediaFile == null)
			return;

		// TEXT, SCENE3D and SWITCH have no case, so for them only the field display changes;
		// MediaCanBeDropped refuses those types beforehand.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.mediaFile = draggableObject.mediaFile;
			break;
		case BookContentType.VIDEO:
			videoData.mediaFile = draggableObject.mediaFile;
			break;
		case BookContentType.BUTTON:
			buttonData.mediaFile = draggableObject.mediaFile;
			break;
		case BookContentType.SLIDER:
			sliderData.mediaFile = draggableObject.mediaFile;
			break;
		}

		mediaFileDragDropField.mediaFile = draggableObject.mediaFile;
		mediaFileDragDropField.UpdateContent();
		BookEditor.UpdateToolbars(false);
		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	// Remove media functions
	void RemoveMediaButtonCallback()
	{
		// ResetMedia runs first and the field then copies back whatever mediaFile the data holds
		// afterwards, so the field shows the data's own reset value.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.ResetMedia();
			mediaFileDragDropField.mediaFile = pictureData.mediaFile;
			break;
		case BookContentType.VIDEO:
			videoData.ResetMedia();
			mediaFileDragDropField.mediaFile = videoData.mediaFile;
			break;
		case BookContentType.BUTTON:
			buttonData.ResetMedia();
			mediaFileDragDropField.mediaFile = buttonData.mediaFile;
			break;
		case BookContentType.SLIDER:
			sliderData.ResetMedia();
			mediaFileDragDropField.mediaFile = sliderData.mediaFile;
			break;
		}

		mediaFileDragDropField.UpdateContent();
		BookEditor.UpdateToolbars(false);
		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	/// <summary>
	/// Entry point for selecting content from outside; it always does a full rebuild.
	/// </summary>
	public void SetContent(BookContentType contentType, string contentGuid)
	{
		contentReference.contentType = contentType;
		contentReference.contentGuid = contentGuid;
		UpdateContent(true);
	}

	/// <summary>
	/// With rebuild false only the labels, position block and background buttons below are
	/// refreshed; with true the visible blocks and field values are rebuilt from the data first.
	/// </summary>
	public void UpdateContent(bool rebuild)
	{
		// rebuild content elements belonging to the type
		if (rebuild)
		{
			// Writing input field text and slider values below can fire their change callbacks;
			// this flag makes them return early until the rebuild is done.
			currentlySettingContent = true;

			// Disable all blocks to start with
			textBlock.SetActive(false);
			mediaFieldBlock.SetActive(false);
			titleInputBlock.SetActive(false);
			descriptionInputBlock.SetActive(false);
			referenceInputBlock.SetActive(false);
			mediaPositionBlock.SetActive(false);
			mediaBackgroundBlock.SetActive(false);
			mediaScaleModeBlock.SetActive(false);
			videoBlock.SetActive(false);
			scene3DBlock.SetActive(false);
			widgetBlock.SetActive(false);
			eventBlock.SetActive(false);
			minMaxInputBlock.SetActive(false);
			linkedIDInputBlock.SetActive(false);
			buttonBlock.SetActive(false);

			// Set everything to null
			pictureData = null;
			videoData = null;
			scene3DData = null;
			buttonData = null;
			sliderData = null;
			switchData = null;
			lastHeadlineText = null;
			// Text body and description are not written here but through textRequestString and
			// descriptionRequestString, which Update applies two frames later.
			inputFieldsUpdateDelay = 2;

			// Set specific parts active
			switch (contentReference.contentType)
			{
			case BookContentType.TEXT:
				textBlock.SetActive(true);
				textData = BookData.GetTextDataByGuid(contentReference.contentGuid);

				// If text data is null the variables lead to a wrong reference, reset them
				if (textData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					lastHeadlineText = textData.headline;
					// The text body is queued for the deferred fill instead of being set on
					// textInputField now.
					textRequestString = textData.originalText;
					if (StringSupplier.IsNullOrEmpty(textData.headline))
						headlineInputField.text = string.Empty;
					else
						headlineInputField.text = textData.headline;
				}
				break;
			case BookContentType.PICTURE:
				pictureData = BookData.GetPictureDataByGuid(contentReference.contentGuid);
				// If picture data is null the variables lead to a wrong reference, reset them
				if (pictureData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					mediaFileDragDropField.mediaFile = pictureData.mediaFile;

					mediaFieldBlock.SetActive(true);
					mediaBackgroundBlock.SetActive(true);
					mediaScaleModeBlock.SetActive(true);
					titleInputBlock.SetActive(true);
					descriptionInputBlock.SetActive(true);
					referenceInputBlock.SetActive(true);

					if (StringSupplier.IsNullOrEmpty(pictureData.title))
						titleInputField.text = string.Empty;
					else
						titleInputField.text = pictureData.title;

					if (StringSupplier.IsNullOrEmpty(pictureData.description))
						descriptionRequestString = string.Empty;
					else
						descriptionRequestString = pictureData.description;

					if (StringSupplier.IsNullOrEmpty(pictureData.reference))
						referenceInputField.text = string.Empty;
					else
						referenceInputField.text = pictureData.reference;

					// Setting the slider may fire CenterPositionSliderValueChanged, which returns
					// early because currentlySettingContent is true.
					centerPositionSlider.value = pictureData.centerPercent;
				}
				break;
			case BookContentType.VIDEO:
				videoData = BookData.GetVideoDataByGuid(contentReference.contentGuid);
				// If video data is null the variables lead to a wrong reference, reset them
				if (videoData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					mediaFileDragDropField.mediaFile = videoData.mediaFile;

					mediaFieldBlock.SetActive(true);
					mediaBackgroundBlock.SetActive(true);
					mediaScaleModeBlock.SetActive(true);
					titleInputBlock.SetActive(true);
					descriptionInputBlock.SetActive(true);
					referenceInputBlock.SetActive(true);
					videoBlock.SetActive(true);

					// Unlike the other types, the video title is copied without the empty check,
					// and the description is queued for the deferred fill.
					titleInputField.text = videoData.title;
					descriptionRequestString = videoData.description;
					if (StringSupplier.IsNullOrEmpty(videoData.reference))
						referenceInputField.text = string.Empty;
					else
						referenceInputField.text = videoData.reference;

					centerPositionSlider.value = videoData.centerPercent;
				}
				break;
			case BookContentType.SCENE3D:
				scene3DData = BookData.GetScene3DDataByGuid(contentReference.contentGuid);
				// If 3d Scene data is null the variables lead to a wrong reference, reset them
				if (scene3DData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					titleInputBlock.SetActive(true);
					descriptionInputBlock.SetActive(true);
					referenceInputBlock.SetActive(true);
					scene3DBlock.SetActive(true);

					if (StringSupplier.IsNullOrEmpty(scene3DData.title))
						titleInputField.text = string.Empty;
					else
						titleInputField.text = scene3DData.title;

					if (StringSupplier.IsNullOrEmpty(scene3DData.description))
						descriptionRequestString = string.Empty;
					else
						descriptionRequestString = scene3DData.description;

					if (StringSupplier.IsNullOrEmpty(scene3DData.reference))
						referenceInputField.text = string.Empty;
					else
						referenceInputField.text = scene3DData.reference;

					if (StringSupplier.IsNullOrEmpty(scene3DData.sceneName))
						sceneNameInputField.text = string.Empty;
					else
						sceneNameInputField.text = scene3DData.sceneName;

					stateInputField.text = scene3DData.state;
				}
				break;
			case BookContentType.BUTTON:
				buttonData = BookData.GetButtonDataByGuid(contentReference.contentGuid);
				// If button data is null the variables lead to a wrong reference, reset them
				if (buttonData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					// Buttons, sliders and switches share the widget block whose switch chooses
					// between editing the widget itself and entering only a linked ID.
					widgetBlock.SetActive(true);

					linkedToWidgetSwitch.switchedOn = buttonData.linkedToWidget;

					// An unlinked button shows event and button blocks; the media field shows only
					// for icon buttons and the button text block only for text buttons, so exactly
					// one of the two is visible.
					if (!buttonData.linkedToWidget)
					{
						eventBlock.SetActive(true);
						buttonBlock.SetActive(true);

						if (StringSupplier.IsNullOrEmpty(buttonData.eventString))
							eventInputField.text = string.Empty;
						else
							eventInputField.text = buttonData.eventString;

						buttonHighlightedSwitch.switchedOn = buttonData.highlighted;

						isIconButtonSwitch.switchedOn = buttonData.isIconButton;

						mediaFieldBlock.SetActive(buttonData.isIconButton);
						mediaFileDragDropField.mediaFile = buttonData.mediaFile;

						buttonTextInputBlock.SetActive(!buttonData.isIconButton);

						if (StringSupplier.IsNullOrEmpty(buttonData.title))
							buttonTextInputField.text = string.Empty;
						else
							buttonTextInputField.text = buttonData.title;

						if (StringSupplier.IsNullOrEmpty(buttonData.description))
							buttonSubtextInputField.text = string.Empty;
						else
							buttonSubtextInputField.text = buttonData.description;
					}
					else
					{
						linkedIDInputBlock.SetActive(true);
						if (StringSupplier.IsNullOrEmpty(buttonData.linkID))
							linkedIDInputField.text = string.Empty;
						else
							linkedIDInputField.text = buttonData.linkID;
					}
				}
				break;
			case BookContentType.SLIDER:
				sliderData = BookData.GetSliderDataByGuid(contentReference.contentGuid);
				if (sliderData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					widgetBlock.SetActive(true);

					linkedToWidgetSwitch.switchedOn = sliderData.linkedToWidget;

					// An unlinked slider shows its media field, title and min/max inputs; a linked
					// one shows only the linked ID input.
					if (!sliderData.linkedToWidget)
					{
						mediaFileDragDropField.mediaFile = sliderData.mediaFile;

						mediaFieldBlock.SetActive(true);

						titleInputBlock.SetActive(true);
						minMaxInputBlock.SetActive(true);

						if (StringSupplier.IsNullOrEmpty(sliderData.title))
							titleInputField.text = string.Empty;
						else
							titleInputField.text = sliderData.title;

						if (StringSupplier.IsNullOrEmpty(sliderData.min))
							minInputField.text = string.Empty;
						else
							minInputField.text = sliderData.min;

						if (StringSupplier.IsNullOrEmpty(sliderData.max))
							maxInputField.text = string.Empty;
						else
							maxInputField.text = sliderData.max;

					}
					else
					{
						linkedIDInputBlock.SetActive(true);
						if (StringSupplier.IsNullOrEmpty(sliderData.linkID))
							linkedIDInputField.text = string.Empty;
						else
							linkedIDInputField.text = sliderData.linkID;
					}
				}
				break;
			case BookContentType.SWITCH:
				switchData = BookData.GetSwitchDataByGuid(contentReference.contentGuid);
				if (switchData == null)
				{
					contentReference.contentType = BookContentType.NONE;
					contentReference.contentGuid = null;
				}
				else
				{
					widgetBlock.SetActive(true);

					linkedToWidgetSwitch.switchedOn = switchData.linkedToWidget;

					// An unlinked switch shows only a title input; a linked one shows only the
					// linked ID input.
					if (!switchData.linkedToWidget)
					{
						titleInputBlock.SetActive(true);

						if (StringSupplier.IsNullOrEmpty(switchData.title))
							titleInputField.text = string.Empty;
						else
							titleInputField.text = switchData.title;

					}
					else
					{
						linkedIDInputBlock.SetActive(true);
						if (StringSupplier.IsNullOrEmpty(switchData.linkID))
							linkedIDInputField.text = string.Empty;
						else
							linkedIDInputField.text = switchData.linkID;
					}
				}
				break;
			}
			// From here on, field changes count as user edits again.
			currentlySettingContent = false;
		}

		// Both drag-drop fields redraw from their current type, guid and media file, which the
		// rebuild may have just changed.
		contentReference.UpdateContent();
		mediaFileDragDropField.UpdateContent();

		// Update the backgrounds
		BookInteractionElement.BackgroundType backgroundType = BookInteractionElement.BackgroundType.NONE;

		// Types without a case keep background NONE, which hides both background buttons below.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			backgroundType = pictureData.backgroundType;
			mediaScaleModeButtonText.SetNormalText(pictureData.scaleMode.ToString());
			// The center position slider only matters in Envelope scale mode, so its block is
			// hidden in other modes.
			mediaPositionBlock.SetActive(pictureData.scaleMode == BookContentScaleMode.Envelope);
			// Shows the fraction as a whole percent, for example 0.25 becomes 25%.
			centerPositionPercentTextSetter.SetNormalText(Mathf.RoundToInt(pictureData.centerPercent * 100) + "%");
			break;
		case BookContentType.VIDEO:
			backgroundType = videoData.backgroundType;
			mediaScaleModeButtonText.SetNormalText(videoData.scaleMode.ToString());
			mediaPositionBlock.SetActive(videoData.scaleMode == BookContentScaleMode.Envelope);
			centerPositionPercentTextSetter.SetNormalText(Mathf.RoundToInt(videoData.centerPercent * 100) + "%");
			videoControlModeButtonTextSetter.SetNormalText(videoData.controlMode.ToString());
			videoScaleModeButtonTextSetter.SetNormalText(videoData.videoScaleMode.ToString());
			break;
		case BookContentType.BUTTON:
			eventTypeButtonText.SetNormalText(buttonData.eventType.ToString());
			break;
		}

		// At most one background button is visible, the one matching the current background;
		// clicking it switches to the other colour.
		mediaBackgroundButtonBlack.gameObject.SetActive(backgroundType == BookInteractionElement.BackgroundType.BLACK);
		mediaBackgroundButtonWhite.gameObject.SetActive(backgroundType == BookInteractionElement.BackgroundType.WHITE);
	}

	void CopyHTMLTextButtonCallback()
	{
		// Copies the stored original text of the current text content, not the live input field.
		CoreLanguageTextConverter.SendHTMLToClipboard(textData.originalText);
	}

	void PasteHTMLTextButtonCallback()
	{
		string text = CoreLanguageTextConverter.FetchHTMLFromClipboard();
		// A null or empty clipboard result clears the field; the raw result is then stored as the
		// text and starts the debounce.
		textInputField.text = StringSupplier.IsNullOrEmpty(text) ? string.Empty : text;
		InputChangeText(text);
	}

	void MediaBrowserButtonCallback()
	{
		// Opens the browser first, then filters it to pictures for picture, button and slider
		// content or to videos for video content; other types leave the filter unchanged.
		BookEditorToolbarMain.instance.mediaBrowser.Open();

		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
		case BookContentType.BUTTON:
		case BookContentType.SLIDER:
			BookEditorToolbarMediaBrowser.instance.SetMeditaType(BookMediaFileType.PICTURE);
			break;
		case BookContentType.VIDEO:
			BookEditorToolbarMediaBrowser.instance.SetMeditaType(BookMediaFileType.VIDEO);
			break;
		}
	}

	void ImageScaleModeButtonCallback()
	{
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			// Cycles the shared scale mode with wrap-around; for content types other than picture
			// and video nothing changes but the view still refreshes and undo is saved.
			pictureData.scaleMode = (BookContentScaleMode)(((int)(pictureData.scaleMode + 1) % System.Enum.GetNames(typeof(BookContentScaleMode)).Length));
			break;
		case BookContentType.VIDEO:
			videoData.scaleMode = (BookContentScaleMode)(((int)(videoData.scaleMode + 1) % System.Enum.GetNames(typeof(BookContentScaleMode)).Length));
			break;
		}

		UpdateContent(false);
		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	/// <summary>
	/// Whether the widget is linked decides which blocks are visible, so a full rebuild follows the
	/// change.
	/// </summary>
	void IsLinkedCallback(bool switched)
	{
		switch (contentReference.contentType)
		{
		case BookContentType.BUTTON:
			buttonData.linkedToWidget = switched;
			break;
		case BookContentType.SLIDER:
			sliderData.linkedToWidget = switched;
			break;
		case BookContentType.SWITCH:
			switchData.linkedToWidget = switched;
			break;
		}
		UpdateContent(true);
		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	/// <summary>
	/// Icon mode swaps the media field and the button text block, so a full rebuild follows.
	/// </summary>
	void IsIconButtonCallback(bool switched)
	{
		buttonData.isIconButton = switched;
		UpdateContent(true);
		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	void ButtonHighlightCallback(bool switched)
	{
		// Stores the highlight flag and then does a full rebuild, view refresh and undo save like
		// the other switch callbacks.
		buttonData.highlighted = switched;
		UpdateContent(true);
		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	/// <summary>
	/// Maps 0 to BLACK and 1 to WHITE; any other value gives NONE.
	/// </summary>
	void ChangeBackground(int type)
	{
		BookInteractionElement.BackgroundType backgroundType = BookInteractionElement.BackgroundType.NONE;

		switch (type)
		{
		case 0:
			backgroundType = BookInteractionElement.BackgroundType.BLACK;
			break;
		case 1:
			backgroundType = BookInteractionElement.BackgroundType.WHITE;
			break;
		}

		// Only picture and video store a background; for other types the value is dropped but the
		// view still refreshes and undo is saved.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.backgroundType = backgroundType;
			break;
		case BookContentType.VIDEO:
			videoData.backgroundType = backgroundType;
			break;
		}

		// A light refresh is enough to swap which background button is visible.
		UpdateContent(false);

		BookEditor.UpdateView();
		BookEditor.SaveUndoState();
	}

	public void CenterPositionSliderValueChanged()
	{
		// Ignores slider changes made by UpdateContent while it fills the controls.
		if (currentlySettingContent)
			return;

		centerPositionPercentTextSetter.SetNormalText(Mathf.RoundToInt(centerPositionSlider.value * 100) + "%");
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.centerPercent = centerPositionSlider.value;
			break;
		case BookContentType.VIDEO:
			videoData.centerPercent = centerPositionSlider.value;
			break;
		}

		BookEditor.UpdateView();
		// Slider drags fire many changes, so the undo save is delayed instead of saved per change.
		BookEditor.SetDelayedSaveUndoState();
	}
		
	// MARK: Text Changed Functions

	public void InputChangeText(string text)
	{
		if (currentlySettingContent)
			return;

		if (contentReference.contentType == BookContentType.TEXT)
		{
			// Stores the text and leaves view update, cleaning and undo to the debounce in Update.
			textData.originalText = text;
			lastChangeTime = Time.time;
		}
	}

	public void InputChangeHeadline(string text)
	{
		if (currentlySettingContent)
			return;

		if (contentReference.contentType == BookContentType.TEXT)
		{
			textData.headline = text;
			lastChangeTime = Time.time;
			// Reconstructs the book only when the headline flips between empty and non-empty: ""
			// to "A" triggers it, "A" to "AB" does not; lastHeadlineText is updated only on such a
			// flip.
			if (string.IsNullOrEmpty(lastHeadlineText) && !string.IsNullOrEmpty(text)
				|| !string.IsNullOrEmpty(lastHeadlineText) && string.IsNullOrEmpty(text))
			{

				lastHeadlineText = text;
				BookEditor.ReconstructBook(0);
 			}
		}
	}

	public void InputChangeTitle(string text)
	{
		if (currentlySettingContent)
			return;

		// Writes the title to the data of the current type; for types without a case only the
		// debounce timestamp is set.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.title = text;
			break;
		case BookContentType.VIDEO:
			videoData.title = text;
			break;
		case BookContentType.SCENE3D:
			scene3DData.title = text;
			break;
		case BookContentType.BUTTON:
			buttonData.title = text;
			break;
		case BookContentType.SLIDER:
			sliderData.title = text;
			break;
		case  BookContentType.SWITCH:
			switchData.title = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	public void InputChangeDescription(string text)
	{
		if (currentlySettingContent)
			return;

		// Text, slider and switch have no description here, so edits for them only restart the
		// debounce.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.description = text;
			break;
		case BookContentType.VIDEO:
			videoData.description = text;
			break;
		case BookContentType.SCENE3D:
			scene3DData.description = text;
			break;
		case BookContentType.BUTTON:
			buttonData.description = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	public void InputChangeReference(string text)
	{
		if (currentlySettingContent)
			return;

		// Only picture, video and scene data carry a reference.
		switch (contentReference.contentType)
		{
		case BookContentType.PICTURE:
			pictureData.reference = text;
			break;
		case BookContentType.VIDEO:
			videoData.reference = text;
			break;
		case BookContentType.SCENE3D:
			scene3DData.reference = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	public void InputChangeSceneName(string text)
	{
		if (currentlySettingContent)
			return;

		// No type check here: scene3DData must be set, that is the current content must be a 3D
		// scene.
		scene3DData.sceneName = text;
		lastChangeTime = Time.time;
	}

	public void InputChangeState(string text)
	{
		if (currentlySettingContent)
			return;

		// Same precondition as InputChangeSceneName: the current content must be a 3D scene.
		scene3DData.state = text;
		lastChangeTime = Time.time;
	}

	public void InputChangeMin(string text)
	{
		if (currentlySettingContent)
			return;

		// Only sliders keep min and max, and they are stored as the raw entered strings.
		switch (contentReference.contentType)
		{
		case BookContentType.SLIDER:
			sliderData.min = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	public void InputChangeMax(string text)
	{
		if (currentlySettingContent)
			return;

		switch (contentReference.contentType)
		{
		case BookContentType.SLIDER:
			sliderData.max = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	public void InputChangeID(string text)
	{
		if (currentlySettingContent)
			return;

		// Writes the linked ID of the current widget; other types only restart the debounce.
		switch (contentReference.contentType)
		{
		case BookContentType.BUTTON:
			buttonData.linkID = text;
			break;
		case BookContentType.SLIDER:
			sliderData.linkID = text;
			break;
		case BookContentType.SWITCH:
			switchData.linkID = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	public void InputChangeEvent(string text)
	{
		if (currentlySettingContent)
			return;

		// Writes the event string of the current widget; other types only restart the debounce.
		switch (contentReference.contentType)
		{
		case BookContentType.BUTTON:
			buttonData.eventString = text;
			break;
		case BookContentType.SLIDER:
			sliderData.eventString = text;
			break;
		case BookContentType.SWITCH:
			switchData.eventString = text;
			break;
		}

		lastChangeTime = Time.time;
	}

	void Update()
	{
		// Debounce: after an edit at t = 10.2 s, the first frame with Time.time above 10.7 s runs
		// this once, and each new edit moves that point later.
		if (lastChangeTime > 0.0f)
		{
			if (Time.time - lastChangeTime > 0.5f)
			{
				// Texts are cleaned before the view refresh and the undo save, so both see the
				// cleaned values.
				CleanText();
				BookEditor.UpdateView();
				// Resetting the timestamp before the rest of the block ends the pending state, so
				// this runs once per pause in typing.
				lastChangeTime = 0.0f;
				BookEditor.SaveUndoState();
				BookEditorToolbarCellEditor.instance.UpdateContent(false);
                BookEditorToolbarPageEditor.instance.UpdateContent(false);
                BookEditorToolbarContentBrowser.instance.UpdateContent(false);
            }
		}

		if (inputFieldsUpdateDelay > 0)
		{
			// Counts 2 down to 0 over two frames and applies the queued text and description only
			// on the frame it reaches 0.
			if (--inputFieldsUpdateDelay == 0)
			{
				// Setting the fields here would otherwise reach the change callbacks as user
				// edits.
				currentlySettingContent = true;
				if (textRequestString != null)
				{
					textInputField.text = textRequestString;
					textRequestString = null;
				}
				
				if (descriptionRequestString != null)
				{
					descriptionInputField.text = descriptionRequestString;
					descriptionRequestString = null;
				}

				currentlySettingContent = false;
			}
		}
	}


	/// <summary>
	/// Every data object still referenced cleans its texts; if any reports a change, a full rebuild
	/// reloads the inputs with the cleaned values.
	/// </summary>
	private void CleanText()
	{
		bool isCleaned = false;

		// Each call is a separate statement, so every non-null object is cleaned even after an
		// earlier one has returned true.
		if (textData != null)
			isCleaned |= textData.CleanTexts();
		if (pictureData != null)
			isCleaned |= pictureData.CleanTexts();
		if (videoData != null)
			isCleaned |= videoData.CleanTexts();
		if (scene3DData != null)
			isCleaned |= scene3DData.CleanTexts();
		if (buttonData != null)
			isCleaned |= buttonData.CleanTexts();
		if (sliderData != null)
			isCleaned |= sliderData.CleanTexts();
		if (switchData != null)
			isCleaned |= switchData.CleanTexts();

		if (isCleaned) UpdateContent(true);
	}
}
