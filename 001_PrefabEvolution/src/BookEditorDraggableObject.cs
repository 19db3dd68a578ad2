/// <summary>
/// What an editor field hands on when it is dragged: a piece of book content (its type, guid and
/// data), a media file, or an empty container.
/// </summary>
public class BookEditorDraggableObject
{
	/// <summary>
	/// The object that is being dragged at the moment; null while nothing is.
	/// </summary>
	public static BookEditorDraggableObject dragged;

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
}
