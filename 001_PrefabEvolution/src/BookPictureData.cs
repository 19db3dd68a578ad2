/*
 * Describes a picture: path, text ids, reference, scale mode, background and centre are XML
 * attributes, while title and description are read and written through language texts bound by
 * Init. The static lists track textures in use: each access to a picture or thumbnail registers
 * its texture, and UnloadUnusedPictures unloads the textures registered before the previous pass
 * but not since. Media comes from an external file looked up by path or from internal resources.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class BookPictureData : BookContentData
{
    public static int maxId;

    [XmlAttribute("path")]
    public string path = string.Empty;
    [XmlAttribute("titleId")]
    public string titleId;
    [XmlAttribute("descriptionId")]
    public string descriptionId;
    [XmlAttribute("reference")]
    public string reference;
    [XmlAttribute("scaleMode")]
    public BookContentScaleMode scaleMode;

    [XmlAttribute("background")]
    public BookInteractionElement.BackgroundType backgroundType = BookInteractionElement.BackgroundType.BLACK;
    [XmlAttribute("centerPercent")]
    public float centerPercent = 0.5f;

    private CoreLanguageText titleTextInstance;
    private CoreLanguageText descriptionTextInstance;

    public static List<Texture2D> newLoadedPictures = new List<Texture2D>();
    public static List<Texture2D> currentLoadedPictures = new List<Texture2D>();

    /// <summary>
    /// Two-generation scheme: textures in currentLoadedPictures that were not registered again in
    /// newLoadedPictures are unloaded, then the new set becomes the current one and the new list is
    /// emptied. Example: current {A, B} and new {A, C}: B is unloaded and current becomes {A, C}.
    /// Does nothing in edit mode.
    /// </summary>
    public static void UnloadUnusedPictures()
    {
        if (BookControl.editMode) return;

        string current = string.Empty;
        string candidate = string.Empty;

        bool log = false;
        if (log)
        {
            foreach (Texture2D picture in currentLoadedPictures)
            {
                current += picture.name + "; ";
            }
            foreach (Texture2D picture in newLoadedPictures)
            {
                candidate += picture.name + "; ";
            }

            Debug.Log("----------------");
            Debug.Log("current: " + current);
            Debug.Log("new: " + candidate);
        }

        for (int i = 0; i < newLoadedPictures.Count; i++)
        {
            currentLoadedPictures.Remove(newLoadedPictures[i]);
        }
        if (log)
        {
            current = string.Empty;
            foreach (Texture2D picture in currentLoadedPictures)
            {
                current += picture.name + "; ";
            }
            Debug.Log("current: " + current);
        }

        for (int i = 0; i < currentLoadedPictures.Count; i++)
        {
            if (log)
            {
                Debug.Log("unload " + currentLoadedPictures[i]);
            }
            // UnloadAsset is called only for internal projects, where textures come from
            // Resources; the later UnloadUnusedAssets runs in both cases.
            if (!BookControl.loadExternalProject)
            {
                Resources.UnloadAsset(currentLoadedPictures[i]);
            }
        }
        Resources.UnloadUnusedAssets();


        currentLoadedPictures.Clear();
        for (int i = 0; i < newLoadedPictures.Count; i++)
        {
            currentLoadedPictures.Add(newLoadedPictures[i]);
        }
        if (log)
        {
            current = string.Empty;
            foreach (Texture2D picture in currentLoadedPictures)
            {
                current += picture.name + "; ";
            }
            Debug.Log("remain: " + current);
        }

        newLoadedPictures.Clear();
    }

    /// <summary>
    /// Adds each texture once; called from the picture and thumbnail getters.
    /// </summary>
    public static void AddNewLoadedPicture(Texture2D texture)
    {
        if (!newLoadedPictures.Contains(texture))
        {
            newLoadedPictures.Add(texture);
        }
    }

    [XmlIgnore]
    private BookMediaFile _mediaFile;
    [XmlIgnore]
    public BookMediaFile mediaFile
    {
        get
        {
            if (_mediaFile == null && BookControl.loadExternalProject)
            {
                _mediaFile = BookMediaFile.GetMediaFile(BookMediaFileType.PICTURE, path);
            }

            return _mediaFile;
        }
        // Setting a media file also takes its file name as path and loads the picture right away;
        // setting null only clears the cached file.
        set
        {
            _mediaFile = value;

            if (value != null)
            {
                this.path = value.fileName;
                this._picture = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/" + path);
            }
        }
    }

    [XmlIgnore]
    private Texture2D _picture;
    [XmlIgnore]
    public Texture2D picture
    {
        get
        {
            if (this._picture == null)
            {
                this._picture = BookControl.loadExternalProject ? mediaFile.picture : ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/" + path);
            }

            // Registered on each access so the texture survives the next unload pass.
            AddNewLoadedPicture(this._picture);
            return this._picture;
        }
    }
    [XmlIgnore]
    public string title
    {
        // Requires Init first, since the backing text is unset before it.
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
    /// Binds title and description to language texts, creating missing ones with the translated
    /// Title and Description terms as content when showDefaultTexts is set, else empty. The guids
    /// of the returned texts are written back so the data refers to any text created here.
    /// </summary>
    public void Init(bool showDefaultTexts)
    {
        this.titleTextInstance = BookLanguageSystem.GetTextByGuid(titleId, showDefaultTexts ? BookLanguageSystem.text_title : string.Empty);
        this.descriptionTextInstance = BookLanguageSystem.GetTextByGuid(descriptionId, showDefaultTexts ? BookLanguageSystem.text_description : string.Empty);

        this.titleId = titleTextInstance.guid;
        this.descriptionId = descriptionTextInstance.guid;
    }

    /// <summary>
    /// When CleanUp reports true for a text, its id is cleared so the data no longer refers to it.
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
        // The non-short-circuit | makes all three fields get cleaned even when an earlier one
        // already reports true.
        return NGUISupplier.CleanSingleText(ref titleTextInstance.currentLanguageEntry.text) | NGUISupplier.CleanSingleText(ref descriptionTextInstance.currentLanguageEntry.text) | NGUISupplier.CleanSingleText(ref reference);
    }

    /// <summary>
    /// Clears path and both caches so the next access looks the media up again.
    /// </summary>
    public void ResetMedia()
    {
        path = string.Empty;
        _mediaFile = null;
        _picture = null;
    }
}
