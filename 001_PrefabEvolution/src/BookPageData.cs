/*
 * Describes one book page: its anchor and single content cell are serialized to XML, while page
 * number, indices, neighbours, parents, view objects and sketch data are runtime state. Init links
 * the cell and sketch data, and ResetAllNonDataValues drops the runtime state. The thumbnail is
 * loaded lazily from an external media file or from internal resources and registered with
 * BookPictureData so the unloading pass keeps it. CopyValues and PasteValues move a page's cell
 * through the BookPageContainer wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML wrapper that gives a copied page a Page root element.
/// </summary>
public class BookPageContainer
{
    [XmlElement("Page")]
    public BookPageData page;
}

public class BookPageData : GuidObject
{
    [XmlAttribute("Anchor")]
    public string anchor = string.Empty;
    [XmlElement("Cell")]
    public BookCellData contentCell;

    [XmlIgnore]
    public int pageNum;
    [XmlIgnore]
    public int indexInChapter;
    [XmlIgnore]
    public int indexInSection;
    [XmlIgnore]
    public BookPageData leftNeighbour;
    [XmlIgnore]
    public BookPageData rightNeighbour;
    [XmlIgnore]
    public BookSectionData parentSectionData;
    [XmlIgnore]
    public BookChapterData parentChapterData;
    [XmlIgnore]
    public BookPage instance;
    [XmlIgnore]
    public BookPageThumb thumbInstance;
    [XmlIgnore]
    public BookPageSketchData sketchData;
    [XmlIgnore]
    public List<BookCellData> textCells = new List<BookCellData>();

    [XmlIgnore]
    private BookMediaFile _mediaFile;
    [XmlIgnore]
    private Texture2D _thumb;

    /// <summary>
    /// Built from the parent chapter's index and this page's index in its chapter, so
    /// parentChapterData must be set before it is read.
    /// </summary>
    private string thumbName
    {
        get { return "thumb" + StringSupplier.AddZeros(parentChapterData.index, 3) + "-" + StringSupplier.AddZeros(indexInChapter, 4); }
    }

    [XmlIgnore]
    public BookMediaFile mediaFile
    {
        get
        {
            // Looked up only for external projects; for internal ones this stays null and thumb
            // loads from resources instead.
            if (_mediaFile == null && BookControl.loadExternalProject)
            {
                _mediaFile = BookMediaFile.GetMediaFile(BookMediaFileType.PAGE_THUMB, thumbName);
            }

            return _mediaFile;
        }
    }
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
                    this._thumb = ResourceSupplier.LoadTexture2D(BookEditor.internPageThumbnailsPath + "/" + thumbName);
                    // A missing resource falls back to the not-found icon.
                    this._thumb = this._thumb == null ? CoreUILayout.iconNotFoundTexture : this._thumb;
                }
            }

            // Registered on every access, not only on first load, so the texture counts as in use
            // at the next UnloadUnusedPictures pass.
            BookPictureData.AddNewLoadedPicture(this._thumb);
            return this._thumb;
        }
    }

    public bool CleanTexts()
    {
        return NGUISupplier.CleanSingleText(ref anchor);
    }

    /// <summary>
    /// Resets the content cell first, then clears runtime links and kills any page and thumbnail
    /// view objects; the serialized anchor and cell stay.
    /// </summary>
    public void ResetAllNonDataValues()
    {
        contentCell.ResetAllNonDataValues();
        pageNum = 0;
        leftNeighbour = null;
        rightNeighbour = null;
        parentSectionData = null;
        parentChapterData = null;
        if (instance != null)
        {
            instance.Kill();
        }
        instance = null;
        if (thumbInstance != null)
        {
            thumbInstance.Kill();
        }
        thumbInstance = null;
        textCells.Clear();
    }

    /// <summary>
    /// Fetches the sketch data by page guid and links the content cell back to this page before
    /// initializing it; textCells is emptied first so a repeated Init starts from an empty list.
    /// </summary>
    public void Init()
    {
        this.sketchData = BookSketchData.GetPageSketchData(this.guid);

        this.textCells.Clear();

        if (this.contentCell != null)
        {
            this.contentCell.parentPageData = this;
            this.contentCell.Init();
        }
    }

    /// <summary>
    /// Needs parentChapterData set; ResetAllNonDataValues leaves it null.
    /// </summary>
    public bool isChapterOpener
    {
        get { return this.parentChapterData.openerPage == this; }
    }

    public bool isSectionOpener
    {
        get { return this.parentSectionData.sectionOpenerPage == this; }
    }

    public void KillInstance()
    {
        if (this.contentCell != null)
        {
            this.contentCell.KillInstance();
        }
        if (instance != null)
        {
            instance.Kill();
        }
        instance = null;
    }

    public void GetObjectsThatReferToContent(List<object> objects, BookContentType type, string guid)
    {
        if (contentCell != null)
        {
            contentCell.GetObjectsThatReferToContent(objects, type, guid);
        }
    }

    public string CopyValues()
    {
        return XMLSupplier.SerializeObject(new BookPageContainer { page = this }, false);
    }

    /// <summary>
    /// Only the content cell is taken from the pasted XML; this page's guid and anchor stay. A null
    /// result leaves the page unchanged.
    /// </summary>
    public void PasteValues(string containerString)
    {
        BookPageContainer container = XMLSupplier.DeserializeObject<BookPageContainer>(containerString, true);
        if (container != null)
        {
            contentCell = container.page.contentCell;
        }
    }
}
