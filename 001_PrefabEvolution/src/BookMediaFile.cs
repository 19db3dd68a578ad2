using System;
using System.Collections.Generic;
using UnityEngine;

public class BookMediaFile {
    public BookMediaFileType mediaType;
    public string fileName;
    public bool fileNotFound;

    public long fileSize = -1;
    public long thumbFileSize = -1;

    public Texture2D picture = new Texture2D(1, 1);

    private bool _loading;
    public bool loading { get { return _loading; } }

    public List<Action> mediaLoadedCallbackFunctions = new List<Action>();

    /// <summary>
    /// Only named files are registered, so empty names never enter the shared list or
    /// UpdateAllFiles.
    /// </summary>
    public BookMediaFile(BookMediaFileType mediaType, string fileName) {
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
        // The argument is discarded here, so lookup always compares against an empty name.
        fileName = string.Empty;
        foreach (BookMediaFile mediaFile in allMediaFiles) {
            if (mediaFile.mediaType == mediaType && mediaFile.fileName == fileName) {
                return mediaFile;
            }
        }
        // A file created with an empty name is not registered, so each call without a match builds
        // a new instance.
        return new BookMediaFile(mediaType, fileName);
    }

    public void UpdateContent() {
        return;
    }

    /// <summary>
    /// On a failed request the picture is overwritten with the not-found icon; listeners are
    /// notified in both cases.
    /// </summary>
    private void ImageLoadingCallback(Texture2D image, WWW www) {
        _loading = false;
        fileNotFound = false;

        if (www.error != null) {
            Debug.Log(www.error);
            fileNotFound = true;
            // Resize precedes SetPixels because the pixel array must match the texture size.
            picture.Resize(CoreUILayout.iconNotFoundTexture.width, CoreUILayout.iconNotFoundTexture.height);
            picture.SetPixels(CoreUILayout.iconNotFoundTexture.GetPixels());
            picture.Apply();
        }

        foreach (var mediaLoadedCallbackFunction in mediaLoadedCallbackFunctions) {
            if (mediaLoadedCallbackFunction != null) {
                mediaLoadedCallbackFunction();
            }
        }
    }
}
