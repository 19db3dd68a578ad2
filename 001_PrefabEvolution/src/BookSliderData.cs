/*
 * Holds slider content: serialized guids for the title and the min and max labels, link and event
 * strings, and the name of a background picture. Init resolves the three text guids into language
 * instances that the title, min and max properties read and write. The background media file is
 * looked up lazily, and only for external projects; for intern projects the texture is loaded from
 * resources by name. ResetMedia clears the name and both caches so that the next access loads
 * again.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BookSliderData : BookContentData
{
    public static int maxId = 0;

    // exter
    [XmlAttribute("linkID")]
    public string linkID = string.Empty;
    [XmlAttribute("eventString")]
    public string eventString = string.Empty;
    [XmlAttribute("titleId")]
    public string titleId;
    [XmlAttribute("minTextId")]
    public string minTextId;
    [XmlAttribute("maxTextId")]
    public string maxTextId;
    [XmlAttribute("linkedToWidget")]
    public bool linkedToWidget;
    [XmlAttribute("backgroundName")]
    public string backgroundName = string.Empty;

    // intern
    private CoreLanguageText titleTextInstance;
    private CoreLanguageText minTextInstance;
    private CoreLanguageText maxTextInstance;

    private BookMediaFile _mediaFile;
    private Texture2D _customBackground;

    [XmlIgnore]
    public BookMediaFile mediaFile
    {
        // For intern projects no media file is looked up, so this stays null unless one is
        // assigned.
        get
        {
            if (_mediaFile == null && BookControl.loadExternalProject)
            {
                _mediaFile = BookMediaFile.GetMediaFile(BookMediaFileType.PICTURE, backgroundName);
            }
            return _mediaFile;
        }
        set
        {
            // Assigning a file stores its name and loads the texture at once. Assigning null only
            // clears the cached file; the name and texture stay.
            _mediaFile = value;
            if (value != null)
            {
                backgroundName = value.fileName;
                _customBackground = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/" + backgroundName);
            }
        }
    }

    [XmlIgnore]
    public Texture2D customBackground
    {
        // Loads once and caches the texture, but registers it with BookPictureData on every read.
        get
        {
            if (_customBackground == null)
            {
                _customBackground = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/" + backgroundName);
            }
            BookPictureData.AddNewLoadedPicture(_customBackground);
            return _customBackground;
        }
    }

    [XmlIgnore]
    public string title
    {
        get { return titleTextInstance.currentTextContent; }
        set { titleTextInstance.currentTextContent = value; }
    }

    [XmlIgnore]
    public string min
    {
        get { return minTextInstance.currentTextContent; }
        set { minTextInstance.currentTextContent = value; }
    }

    [XmlIgnore]
    public string max
    {
        get { return maxTextInstance.currentTextContent; }
        set { maxTextInstance.currentTextContent = value; }
    }

    /// <summary>
    /// When showDefaultTexts is false, missing texts get an empty default instead of the standard
    /// label. The guids are written back so new instances are saved.
    /// </summary>
    public void Init(bool showDefaultTexts)
    {
        titleTextInstance = BookLanguageSystem.GetTextByGuid(titleId, showDefaultTexts ? BookLanguageSystem.text_title : string.Empty);
        minTextInstance = BookLanguageSystem.GetTextByGuid(minTextId, showDefaultTexts ? BookLanguageSystem.text_min : string.Empty);
        maxTextInstance = BookLanguageSystem.GetTextByGuid(maxTextId, showDefaultTexts ? BookLanguageSystem.text_max : string.Empty);

        titleId = titleTextInstance.guid;
        minTextId = minTextInstance.guid;
        maxTextId = maxTextInstance.guid;
    }

    /// <summary>
    /// Each label whose text reports it was cleaned up loses its guid.
    /// </summary>
    public void RemoveEmptyTexts()
    {
        if (titleTextInstance.CleanUp())
        {
            titleId = null;
        }
        if (minTextInstance.CleanUp())
        {
            minTextId = null;
        }
        if (maxTextInstance.CleanUp())
        {
            maxTextId = null;
        }
    }

    public bool CleanTexts()
    {
        bool cleaned = NGUISupplier.CleanSingleText(ref titleTextInstance.currentLanguageEntry.text);

        // Each clean call sits before `|| cleaned`, so all three texts are cleaned even once one
        // has changed.
        cleaned = NGUISupplier.CleanSingleText(ref minTextInstance.currentLanguageEntry.text) || cleaned;

        cleaned = NGUISupplier.CleanSingleText(ref maxTextInstance.currentLanguageEntry.text) || cleaned;

        return cleaned;
    }

    public void ResetMedia()
    {
        backgroundName = string.Empty;
        _mediaFile = null;
        _customBackground = null;
    }
}
