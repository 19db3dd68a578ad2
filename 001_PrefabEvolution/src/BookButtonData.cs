/*
 * Holds one button entry that is stored as XML attributes: ids, the icon name and flags. The
 * title, description, media file and icon texture are resolved at run time and are not serialized.
 * Init must run before title, description, RemoveEmptyTexts or CleanTexts, because those read the
 * text instances it fetches by guid. Init also writes the guids of those instances back into
 * titleId and descriptionId. When BookControl.loadExternalProject is set, the icon comes from the
 * external project's media file. Otherwise it is loaded from the internal pictures path plus
 * iconName.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BookButtonData : BookContentData
{
	public static int maxId;

	[XmlAttribute( "eventString" )]
	public string eventString = string.Empty;

	[XmlAttribute( "eventType" )]
	public BookEventType eventType;

	[XmlAttribute( "iconName" )]
	public string iconName = string.Empty;

	[XmlAttribute( "textId" )]
	public string titleId;

	[XmlAttribute( "descriptionsId" )]
	public string descriptionId;

	[XmlAttribute( "linkedToWidget" )]
	public bool linkedToWidget;

	[XmlAttribute( "linkID" )]
	public string linkID = string.Empty;

	[XmlAttribute( "isIconButton" )]
	public bool isIconButton;

	[XmlAttribute( "highlighted" )]
	public bool highlighted;

	CoreLanguageText titleTextInstance;
	CoreLanguageText descriptionTextInstance;

	[XmlIgnore]
	public BookMediaFile mediaFile{
		get {
			// The media file is only looked up lazily in external-project mode; otherwise the
			// getter returns whatever was last assigned, possibly null.
			if (_mediaFile == null && BookControl.loadExternalProject) {
				_mediaFile = BookMediaFile.GetMediaFile(BookMediaFileType.PICTURE, iconName);
			}
			return _mediaFile;
		}
		set {
			_mediaFile = value;
			if (value != null) {
				iconName = value.fileName;
				// Assigning a media file also overwrites iconName and reloads the cached texture,
				// so icon stays in step with the new file.
				_icon = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/" + iconName);
			}
		}
	}
	BookMediaFile _mediaFile;

	Texture2D _icon;

	[XmlIgnore]
	public Texture2D icon{
		get {
			if (_icon == null) {
				_icon = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D( BookEditor.internPicturesPath + "/" + iconName);
			}
			// The texture is registered on every read, not only when it is first loaded.
			BookPictureData.AddNewLoadedPicture(_icon);
			return _icon;
		}
	}

	[XmlIgnore]
	public string title{
		get {
			return titleTextInstance.currentTextContent;
		}
		set {
			titleTextInstance.currentTextContent = value;
		}
	}
	[XmlIgnore]
	public string description{
		get {
			return descriptionTextInstance.currentTextContent;
		}
		set {
			descriptionTextInstance.currentTextContent = value;
		}
	}

	public void Init(bool showDefaultTexts){
		// With showDefaultTexts false the fallback text is empty. The stored ids are then replaced
		// by the guids of the returned instances.
		titleTextInstance = BookLanguageSystem.GetTextByGuid ( titleId,  showDefaultTexts ? BookLanguageSystem.text_title : string.Empty );
		descriptionTextInstance = BookLanguageSystem.GetTextByGuid ( descriptionId , showDefaultTexts ? BookLanguageSystem.text_description : string.Empty);
		titleId = titleTextInstance.guid;
		descriptionId = descriptionTextInstance.guid;
	}
	
	public void RemoveEmptyTexts(){
		// When CleanUp reports true, the id is nulled, and XmlSerializer omits null string
		// attributes.
		if (titleTextInstance.CleanUp()) titleId = null;
		if (descriptionTextInstance.CleanUp()) descriptionId = null;
	}
	
	public bool CleanTexts(){
		// The non-short-circuit | makes both texts get cleaned even when the first reports a
		// change; the result is true if either changed.
		return NGUISupplier.CleanSingleText( ref titleTextInstance.currentLanguageEntry.text ) | NGUISupplier.CleanSingleText( ref descriptionTextInstance.currentLanguageEntry.text );
	}

	public void ResetMedia(){
		iconName = string.Empty;
		_mediaFile = null;
		_icon = null;
	}
}
