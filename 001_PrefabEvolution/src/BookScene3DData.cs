/*
 * Describes a 3D scene entry named by scene and state, with title and description bound to
 * language texts the same way as BookPictureData. Its thumbnail comes from the external media file
 * or an internal thumbnail resource and is registered for the picture unloading pass.
 */
using System.Xml.Serialization;
using UnityEngine;

public class BookScene3DData : BookContentData
{
    public static int maxId;

    [XmlAttribute("sceneName")]
    public string sceneName = string.Empty;
    [XmlAttribute("state")]
    public string state = string.Empty;
    [XmlAttribute("reference")]
    public string reference = string.Empty;
    [XmlAttribute("titleId")]
    public string titleId;
    [XmlAttribute("descriptionId")]
    public string descriptionId;

    private CoreLanguageText titleTextInstance;
    private CoreLanguageText descriptionTextInstance;

    [XmlIgnore]
    private BookMediaFile _mediaFile;
    [XmlIgnore]
    public BookMediaFile mediaFile
    {
        get
        {
            if (_mediaFile == null && BookControl.loadExternalProject)
            {
                // Key is scene and state joined by an underscore: sceneName heart and state open
                // give heart_open; the internal thumbnail uses the same key.
                _mediaFile = BookMediaFile.GetMediaFile(BookMediaFileType.SCENE3D, sceneName + "_" + state);
            }

            return _mediaFile;
        }
    }

    [XmlIgnore]
    private Texture2D _thumb;
    [XmlIgnore]
    public Texture2D thumb
    {
        get
        {
            if (this._thumb == null)
            {
                if (BookControl.loadExternalProject)
                {
                    this._thumb = mediaFile.picture;
                }
                else
                {
                    this._thumb = ResourceSupplier.LoadTexture2D(BookEditor.intern3DThumbnailsPath + "/" + sceneName + "_" + state);
                    // A missing internal thumbnail falls back to the book_static/3d resource.
                    this._thumb = this._thumb == null ? ResourceSupplier.LoadTexture2D("book_static/3d") : this._thumb;
                }
            }

            // Registered on each access so the thumbnail survives the next
            // BookPictureData.UnloadUnusedPictures pass.
            BookPictureData.AddNewLoadedPicture(this._thumb);
            return this._thumb;
        }
    }

    [XmlIgnore]
    public string title
    {
        get { return this.titleTextInstance.currentTextContent; }
        set { this.titleTextInstance.currentTextContent = value; }
    }
    [XmlIgnore]
    public string description
    {
        get { return this.descriptionTextInstance.currentTextContent; }
        set { this.descriptionTextInstance.currentTextContent = value; }
    }

    /// <summary>
    /// Same binding as BookPictureData.Init: default texts only when showDefaultTexts is set, and
    /// the returned guids are stored back.
    /// </summary>
    public void Init(bool showDefaultTexts)
    {
        this.titleTextInstance = BookLanguageSystem.GetTextByGuid(titleId, showDefaultTexts ? BookLanguageSystem.text_title : string.Empty);
        this.descriptionTextInstance = BookLanguageSystem.GetTextByGuid(descriptionId, showDefaultTexts ? BookLanguageSystem.text_description : string.Empty);

        this.titleId = titleTextInstance.guid;
        this.descriptionId = descriptionTextInstance.guid;
    }

    /// <summary>
    /// When CleanUp reports true for a text, its id is cleared so the scene no longer refers to it.
    /// </summary>
    public void RemoveEmptyTexts()
    {
        if (this.titleTextInstance.CleanUp())
        {
            this.titleId = null;
        }
        if (this.descriptionTextInstance.CleanUp())
        {
            this.descriptionId = null;
        }
    }

    public bool CleanTexts()
    {
        // The non-short-circuit | cleans all three fields regardless of earlier results.
        return NGUISupplier.CleanSingleText(ref titleTextInstance.currentLanguageEntry.text) | NGUISupplier.CleanSingleText(ref descriptionTextInstance.currentLanguageEntry.text) | NGUISupplier.CleanSingleText(ref reference);
    }
}
