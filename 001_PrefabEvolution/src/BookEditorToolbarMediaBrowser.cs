/*
 * Lists the media files of one type, pictures or videos, as entries in a grid. The list is rebuilt
 * on start, on refresh and whenever a tab changes the type, and the slider scales the grid's
 * cells.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class BookEditorToolbarMediaBrowser : MonoBehaviour
{
    public static BookEditorToolbarMediaBrowser instance;

    public CoreUIIconButton refreshButton;
    public CoreUIIconButton pictureTabButton;
    public CoreUIIconButton videoTabButton;

    BookMediaFileType currentMediaType;

    public CoreUISlider sizeSlider;
    public CoreUILayoutSetter gridLayoutSetter;

    public GameObject entryPrefab;

    List<BookEditorMediaFileDragDropField> entries = new List<BookEditorMediaFileDragDropField>();

    float minCellSize = 5.0f;
    float maxCellSize = 20.0f;

    void Start()
    {
        instance = this;

        refreshButton.callbackFunction = UpdateContent;
        pictureTabButton.callbackFunction = () => SetMeditaType(BookMediaFileType.PICTURE);
        videoTabButton.callbackFunction = () => SetMeditaType(BookMediaFileType.VIDEO);

        // Default and current value both start at 0.5, which maps to a cell multiplier of 12.5
        // once SizeSliderChange runs.
        sizeSlider.defaultValue = sizeSlider.value = 0.5f;
        UpdateContent();
    }

    public void SetMeditaType(BookMediaFileType mediaType)
    {
        currentMediaType = mediaType;
        UpdateContent();
    }

    /// <summary>
    /// Maps 0..1 linearly onto 5..20 for both cell dimensions; for example, 0.5 gives 12.5.
    /// </summary>
    public void SizeSliderChange(float value)
    {
        gridLayoutSetter.gridLayoutGroupCellHeightMulti = Mathf.Lerp(minCellSize, maxCellSize, value);
        gridLayoutSetter.gridLayoutGroupCellWidthMulti = Mathf.Lerp(minCellSize, maxCellSize, value);
    }

    void UpdateContent()
    {
        // The tab of the type being shown is disabled, so only the other tab can be pressed.
        pictureTabButton.interactable = (currentMediaType != BookMediaFileType.PICTURE);
        videoTabButton.interactable = (currentMediaType != BookMediaFileType.VIDEO);

        // One entry, cloned from the hidden template, for each file of the current type in the
        // project's media folder.
        foreach (BookEditorMediaFileDragDropField entry in entries)
        {
            // Destroy takes effect at the end of the frame. Clearing the list right after keeps
            // old entries out of later rebuilds.
            Destroy(entry.gameObject);
        }
        entries.Clear();
        // Any type other than VIDEO reads the pictures folder. A missing folder leaves the grid
        // empty, and no extension filter is applied.
        string folder = Path.Combine(BookEditor.mediaPath, currentMediaType == BookMediaFileType.VIDEO ? "videos" : "pictures");
        if (Directory.Exists(folder))
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                BookEditorMediaFileDragDropField entry = TransformSupplier.InstantiateAndSetParent<BookEditorMediaFileDragDropField>(entryPrefab.transform, true);
                entry.mediaFile = BookMediaFile.GetMediaFile(currentMediaType, Path.GetFileName(file));
                entry.UpdateContent();
                entries.Add(entry);
            }
        }
    }
}
