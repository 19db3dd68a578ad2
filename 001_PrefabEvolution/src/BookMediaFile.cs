/*
 * Caches one image per media type and file name, loaded asynchronously from the book's media
 * folder. GetMediaFile returns a registered instance when both type and name match; otherwise it
 * builds a new one, which starts loading at once in a coroutine on CoreBase. When the load ends,
 * the bytes go into the existing picture texture, or a not-found icon is copied in on error, and
 * every registered callback then runs. UpdateAllFiles reloads every registered file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BookMediaFile {
    public BookMediaFileType mediaType;
    public string fileName;
    public bool fileNotFound;

    /// <summary>
    /// Stays -1 until a successful load stores the byte count; thumbFileSize is not set in this
    /// class.
    /// </summary>
    public long fileSize = -1;
    public long thumbFileSize = -1;

    /// <summary>
    /// One-pixel placeholder that LoadImage or the not-found copy resizes in place.
    /// </summary>
    public Texture2D picture = new Texture2D(1, 1);

    private bool _loading;
    public bool loading { get { return _loading; } }

    public List<Action> mediaLoadedCallbackFunctions = new List<Action>();

    public BookMediaFile(BookMediaFileType mediaType, string fileName) {
        // A file with an empty name is neither registered nor loaded.
        if (!string.IsNullOrEmpty(fileName)) {
            allMediaFiles.Add(this);
        }
        this.mediaType = mediaType;
        this.fileName = fileName;
        UpdateContent();
    }

    public static List<BookMediaFile> allMediaFiles = new List<BookMediaFile>();

    public static void UpdateAllFiles() {
        foreach (BookMediaFile mediaFile in allMediaFiles) {
            mediaFile.UpdateContent();
        }
    }

    public static BookMediaFile GetMediaFile(BookMediaFileType mediaType, string fileName) {
        foreach (BookMediaFile mediaFile in allMediaFiles) {
            if (mediaFile.mediaType == mediaType && mediaFile.fileName == fileName) {
                return mediaFile;
            }
        }
        // A file created with an empty name is not registered, so each call with an empty name
        // builds a new instance.
        return new BookMediaFile(mediaType, fileName);
    }

    /// <summary>
    /// Loads the file from its folder in the project's media folder into picture, which keeps
    /// its identity, so the users of picture see the loaded image.
    /// </summary>
    public void UpdateContent() {
        if (string.IsNullOrEmpty(fileName)) {
            return;
        }
        _loading = true;
        CoreBase.instance.StartCoroutine(LoadFile());
    }

    private IEnumerator LoadFile() {
        // The folder is chosen by type; any type other than the three named ones maps to the page
        // thumbnail folder.
        string folder = mediaType == BookMediaFileType.PICTURE ? "pictures" : mediaType == BookMediaFileType.VIDEO ? "videos" : mediaType == BookMediaFileType.SCENE3D ? "3dThumbnails" : "pageThumbnails";
        // Names without an extension get .png appended.
        string path = Path.Combine(BookEditor.mediaPath, folder, Path.HasExtension(fileName) ? fileName : fileName + ".png");
        // The Uri turns the local path into a file URI that WWW can open.
        WWW www = new WWW(new Uri(path).AbsoluteUri);
        yield return www;

        if (www.error == null) {
            fileSize = www.bytes.Length;
            picture.LoadImage(www.bytes);
            picture.name = fileName;
        }
        ImageLoadingCallback(picture, www);
    }

    private void ImageLoadingCallback(Texture2D image, WWW www) {
        _loading = false;
        // The flag is reset on each load, so a file that appears later clears it when it is
        // reloaded.
        fileNotFound = false;

        if (www.error != null) {
            Debug.Log(www.error);
            fileNotFound = true;
            picture.Resize(CoreUILayout.iconNotFoundTexture.width, CoreUILayout.iconNotFoundTexture.height);
            picture.SetPixels(CoreUILayout.iconNotFoundTexture.GetPixels());
            picture.Apply();
        }

        // Callbacks run on both success and failure, and they stay registered for later reloads.
        foreach (var mediaLoadedCallbackFunction in mediaLoadedCallbackFunctions) {
            if (mediaLoadedCallbackFunction != null) {
                mediaLoadedCallbackFunction();
            }
        }
    }
}
