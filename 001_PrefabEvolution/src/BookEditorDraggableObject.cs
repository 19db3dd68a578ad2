/// <summary>
/// What an editor drag carries: an empty container, a content of the book (its type, guid and
/// data) or a media file.
/// </summary>
public class BookEditorDraggableObject
{
	public bool isContainer;
	public bool isBookContent;
	public BookContentType bookContentType;
	public string bookContentId;
	public BookMediaFile mediaFile;

	public BookTextData textData;
	public BookPictureData pictureData;
	public BookVideoData videoData;
	public BookScene3DData scene3DData;
	public BookButtonData buttonData;
	public BookSliderData sliderData;
	public BookSwitchData switchData;

	/// <summary>
	/// Binds the content of the given type and guid; an unknown guid leaves a container.
	/// </summary>
	public void SetContent(BookContentType contentType, string contentGuid)
	{
		bookContentType = contentType;
		bookContentId = contentGuid;
		textData = contentType == BookContentType.TEXT ? BookData.GetTextDataByGuid(contentGuid) : null;
		pictureData = contentType == BookContentType.PICTURE ? BookData.GetPictureDataByGuid(contentGuid) : null;
		videoData = contentType == BookContentType.VIDEO ? BookData.GetVideoDataByGuid(contentGuid) : null;
		scene3DData = contentType == BookContentType.SCENE3D ? BookData.GetScene3DDataByGuid(contentGuid) : null;
		buttonData = contentType == BookContentType.BUTTON ? BookData.GetButtonDataByGuid(contentGuid) : null;
		sliderData = contentType == BookContentType.SLIDER ? BookData.GetSliderDataByGuid(contentGuid) : null;
		switchData = contentType == BookContentType.SWITCH ? BookData.GetSwitchDataByGuid(contentGuid) : null;
		isBookContent = BookData.GetContentByGuid(contentGuid) != null;
		isContainer = !isBookContent;
	}
}
