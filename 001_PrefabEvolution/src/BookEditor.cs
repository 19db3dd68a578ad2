using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The book editor's static hub: loads and saves the external project named by
/// BookControl.projectName (a folder in the persistent data path with the book's XML, its texts
/// and its media), keeps the undo history of the whole book with its texts, and refreshes the view
/// and the editor toolbars. The intern book is read from Resources at the intern paths.
/// </summary>
public class BookEditor
{
	public static string internBookDataPath = "book/BookData";
	public static string internPicturesPath = "book/Media/pictures";
	public static string internVideosPath = "book/Media/videos";
	public static string intern3DThumbnailsPath = "book/Media/3dThumbnails";
	public static string internPageThumbnailsPath = "book/Media/pageThumbnails";

	public static string projectPath
	{
		get { return Path.Combine(Application.persistentDataPath, BookControl.projectName); }
	}

	public static string mediaPath
	{
		get { return Path.Combine(projectPath, "Media"); }
	}

	static string bookDataFile { get { return Path.Combine(projectPath, "BookData.xml"); } }
	static string textsFile { get { return Path.Combine(projectPath, "BookTexts.xml"); } }

	// Each undo state is the book's XML and the XML of its texts.
	static List<string> undoBookStates = new List<string>();
	static List<string> undoTextStates = new List<string>();
	static int undoIndex = -1;
	static int savedUndoIndex = -1;
	static int delayedSaveRequest;

	public static bool undoPossible
	{
		get { return undoIndex > 0; }
	}

	public static bool redoPossible
	{
		get { return undoIndex < undoBookStates.Count - 1; }
	}

	public static bool unsavedChangesMade
	{
		get { return undoIndex != savedUndoIndex; }
	}

	/// <summary>
	/// Loads the external project into BookData.instance; a project that does not exist yet
	/// starts as a new book of one chapter, named after it. Its texts are loaded as the book's
	/// language package.
	/// </summary>
	public static void Init()
	{
		BookData.instance = File.Exists(bookDataFile) ? XMLSupplier.DeserializeObject<BookData>(File.ReadAllText(bookDataFile), true) : null;
		if (BookData.instance == null)
		{
			BookData.instance = new BookData { id = BookControl.projectName };
			// A book has at least one chapter, which the editor never deletes.
			BookData.CreateNewChapterData();
		}

		if (File.Exists(textsFile))
		{
			CoreLanguageSystem.autoIntergrateDeserializedContent = true;
			CoreLanguagePackage package = XMLSupplier.DeserializeObject<CoreLanguagePackage>(File.ReadAllText(textsFile), true);
			CoreLanguageSystem.autoIntergrateDeserializedContent = false;
			if (package != null)
			{
				package.Connect();
				BookData.instance.languageDataGuid = package.guid;
			}
		}

		undoBookStates.Clear();
		undoTextStates.Clear();
		undoIndex = -1;
		savedUndoIndex = 0;
	}

	public static void Save()
	{
		Directory.CreateDirectory(projectPath);
		File.WriteAllText(bookDataFile, XMLSupplier.SerializeObject(BookData.instance, true));
		File.WriteAllText(textsFile, XMLSupplier.SerializeObject(BookLanguageSystem.languagePackage, true));
		savedUndoIndex = undoIndex;
		UpdateToolbars(false);
	}

	/// <summary>
	/// Adds the current book and texts to the history; states that were undone are dropped.
	/// </summary>
	public static void SaveUndoState()
	{
		delayedSaveRequest++;
		undoBookStates.RemoveRange(undoIndex + 1, undoBookStates.Count - undoIndex - 1);
		undoTextStates.RemoveRange(undoIndex + 1, undoTextStates.Count - undoIndex - 1);
		// The first state, recorded after loading, is the saved one (Init sets it to 0); a saved state
		// is lost only when it was undone and is dropped now.
		if (savedUndoIndex > undoIndex && undoIndex > -1)
		{
			savedUndoIndex = -1;
		}

		undoBookStates.Add(XMLSupplier.SerializeObject(BookData.instance, true));
		undoTextStates.Add(XMLSupplier.SerializeObject(BookLanguageSystem.languagePackage.textContainer, true));
		undoIndex = undoBookStates.Count - 1;

		if (BookEditorToolbarMain.instance != null)
		{
			BookEditorToolbarMain.instance.UpdateContent();
		}
	}

	/// <summary>
	/// For changes that come in a stream (slider drags): the state is saved once they have
	/// stopped for a second.
	/// </summary>
	public static void SetDelayedSaveUndoState()
	{
		BookEditorToolbarMain.instance.StartCoroutine(DelayedSaveUndoState(++delayedSaveRequest));
	}

	static IEnumerator DelayedSaveUndoState(int request)
	{
		yield return new WaitForSeconds(1f);
		if (request == delayedSaveRequest)
		{
			SaveUndoState();
		}
	}

	public static void DoUndo()
	{
		if (undoPossible)
		{
			undoIndex--;
			RestoreUndoState();
		}
	}

	public static void DoRedo()
	{
		if (redoPossible)
		{
			undoIndex++;
			RestoreUndoState();
		}
	}

	/// <summary>
	/// The book is rebuilt from the restored state in the chapter view, which keeps its place by
	/// the chapter's index; the page view is opened again at the same page.
	/// </summary>
	static void RestoreUndoState()
	{
		delayedSaveRequest++;
		BookView view = BookControl.currentView;
		int chapterIndex = view == BookView.PageView ? BookPageView.chapterData.index : BookChapterView.activeChapterIndex;
		int pageIndex = BookPageView.activePageIndex;
		if (view == BookView.PageView)
		{
			BookControl.SetView(BookView.ChapterView, chapterIndex, -1);
		}

		BookData restored = XMLSupplier.DeserializeObject<BookData>(undoBookStates[undoIndex], true);
		restored.languageDataGuid = BookData.instance.languageDataGuid;
		BookData.instance = restored;
		BookLanguageSystem.OverrideByUndoState(undoTextStates[undoIndex]);
		BookLanguageSystem.languagePackage.textContainer.ConnectAllTexts();
		restored.Init();
		// The editors leave the replaced book: the chapter editor shows the same chapter of the
		// restored one, the cell editor no cell.
		BookEditorToolbarChapterEditor.instance.chapterData = restored.chapters[Mathf.Clamp(BookChapterView.activeChapterIndex, 0, restored.chapters.Count - 1)];
		BookEditorToolbarCellEditor.instance.SetCellData(null);
		ReconstructBook(0);

		if (view == BookView.PageView)
		{
			chapterIndex = Mathf.Min(chapterIndex, restored.chapters.Count - 1);
			BookControl.SetView(BookView.PageView, chapterIndex, Mathf.Min(pageIndex, restored.chapters[chapterIndex].pages.Count - 1));
		}
	}

	public static void ReconstructBook(int viewChangeDelta = 0)
	{
		BookControl.ReconstructBook(viewChangeDelta);
		UpdateToolbars(true);
	}

	/// <summary>
	/// Shows the changed data in the current view without rebuilding the book.
	/// </summary>
	public static void UpdateView()
	{
		if (BookControl.currentView == BookView.ChapterView)
		{
			BookChapterView.instance.UpdateAllChapters();
		}
		else
		{
			BookPageView.instance.UpdateAllPages();
		}
	}

	public static void UpdateToolbars(bool rebuild)
	{
		if (!BookControl.editMode)
		{
			return;
		}

		BookEditorToolbarMain.instance.UpdateContent();
		BookEditorToolbarCellEditor.instance.UpdateContent(rebuild);
		BookEditorToolbarContentEditor.instance.UpdateContent(rebuild);
		BookEditorToolbarPageEditor.instance.UpdateContent(rebuild);
		BookEditorToolbarChapterEditor.instance.UpdateContent(rebuild);
		BookEditorToolbarContentBrowser.instance.UpdateContent(rebuild);
	}

	/// <summary>
	/// Empties the project's thumbnail folders before all page thumbnails are made again.
	/// </summary>
	public static void ClearThumbailDirectories()
	{
		foreach (string folder in new string[] { "pageThumbnails", "3dThumbnails" })
		{
			string path = Path.Combine(mediaPath, folder);
			if (Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
			Directory.CreateDirectory(path);
		}
	}
}
