/*
 * Holds video content: a file name, title and description text guids, a reference string, and
 * scaling, control and background options. Init resolves the two text guids into language
 * instances used by the title and description properties. The video media file is looked up lazily
 * for external projects, and its picture serves as the thumbnail. For intern projects the
 * thumbnail is loaded from resources under the videos path by video name. ResetMedia clears the
 * name and both caches.
 */
using System.Xml.Serialization;
using UnityEngine;

public class BookVideoData : BookContentData
{
    public static int maxId = 0;
    // extern
    [XmlAttribute("name")]
    public string videoName = string.Empty;
    [XmlAttribute("titleId")]
    public string titleId;
    [XmlAttribute("descriptionId")]
    public string descriptionId;
    [XmlAttribute("background")]
    public BookInteractionElement.BackgroundType backgroundType = BookInteractionElement.BackgroundType.BLACK;
    [XmlAttribute("reference")]
    public string reference = string.Empty;
    [XmlAttribute("scaleMode")]
    public BookContentScaleMode scaleMode;
    [XmlAttribute("videoScaleMode")]
    public BookVideoContentScalingMode videoScaleMode = BookVideoContentScalingMode.AspectFit;
    [XmlAttribute("controlMode")]
    public BookVideoContentControlMode controlMode;
    /// <summary>
    /// This value defaults to 0.5.
    /// </summary>
    [XmlAttribute("centerPercent")]
    public float centerPercent = 0.5f;


    // intern
    private CoreLanguageText titleTextInstance;
    private CoreLanguageText descriptionTextInstance;

    private BookMediaFile _mediaFile;
    private Texture2D _thumb;

    [XmlIgnore]
    public BookMediaFile mediaFile
    {
        get
        {
            // The lookup happens only for external projects. In intern mode the file stays null
            // unless one is assigned.
            if (_mediaFile == null && BookControl.loadExternalProject)
            {
                _mediaFile = BookMediaFile.GetMediaFile(BookMediaFileType.VIDEO, videoName);
            }
            return _mediaFile;
        }
        set
        {
            // Assigning a file records its name and loads the thumbnail straight away; assigning
            // null only clears the cached file.
            _mediaFile = value;
            if (value != null)
            {
                videoName = value.fileName;
                _thumb = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internVideosPath + "/" + videoName);
            }
        }
    }

    [XmlIgnore]
    public Texture2D thumb
    {
        // Loads the thumbnail once and caches it, but registers it with BookPictureData on every
        // read.
        get
        {
            if (_thumb == null)
            {
                _thumb = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internVideosPath + "/" + videoName);
            }
            BookPictureData.AddNewLoadedPicture(_thumb);
            return _thumb;
        }
    }

    [XmlIgnore]
    public string title
    {
        get { return titleTextInstance.currentTextContent; }
        set { titleTextInstance.currentTextContent = value; }
    }

    [XmlIgnore]
    public string description
    {
        get { return descriptionTextInstance.currentTextContent; }
        set { descriptionTextInstance.currentTextContent = value; }
    }

    /// <summary>
    /// Without default texts, missing title and description get empty defaults. The guids are
    /// stored back so new instances are kept.
    /// </summary>
    public void Init(bool showDefaultTexts)
    {
        titleTextInstance = BookLanguageSystem.GetTextByGuid(titleId, showDefaultTexts ? BookLanguageSystem.text_title : string.Empty);
        descriptionTextInstance = BookLanguageSystem.GetTextByGuid(descriptionId, showDefaultTexts ? BookLanguageSystem.text_description : string.Empty);

        titleId = titleTextInstance.guid;
        descriptionId = descriptionTextInstance.guid;
    }

    public void RemoveEmptyTexts()
    {
        if (titleTextInstance.CleanUp())
        {
            titleId = null;
        }
        if (descriptionTextInstance.CleanUp())
        {
            descriptionId = null;
        }
    }

    public bool CleanTexts()
    {
        bool cleaned = NGUISupplier.CleanSingleText(ref titleTextInstance.currentLanguageEntry.text);

        cleaned = NGUISupplier.CleanSingleText(ref descriptionTextInstance.currentLanguageEntry.text) || cleaned;

        // The reference string is cleaned as well as both texts, and every call runs because each
        // one comes before `|| cleaned`.
        cleaned = NGUISupplier.CleanSingleText(ref reference) || cleaned;

        return cleaned;
    }

    /// <summary>
    /// After this, mediaFile and thumb look up and load again on their next access.
    /// </summary>
    public void ResetMedia()
    {
        videoName = string.Empty;
        _mediaFile = null;
        _thumb = null;
    }
}
