// The start: does Unity's part and no more. It loads the start scene named in CoreSceneData and
// makes what each loaded scene holds (SceneObjects), runs the player loop frame by frame and takes from standard input one line at a time:
// a KeyCode name puts that key down for one frame, a number runs that many frames. The log goes to
// standard output; the program stops at the end of input.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// "Book editor [folder]" opens the book's scene in the editor on the external project in that
		// folder (by default BookControl.projectName in the persistent data path).
		if (args.Length > 1 && args[1] == "editor")
		{
			SceneObjects.editorProject = args.Length > 2 ? System.IO.Path.GetFullPath(args[2]) : BookControl.projectName;
		}
		StandInPlayer.sceneLoaded += name => SceneObjects.Make(name);
		StandInPlayer.LoadScene(args.Length > 0 ? args[0] : CoreSceneData.startScene.sceneName);

		string line;
		while ((line = Console.ReadLine()) != null && !Application.quitRequested)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			int frames;
			KeyCode key;
			if (int.TryParse(line, out frames))
			{
				RunFrames(frames);
			}
			else if (Enum.TryParse(line, true, out key))
			{
				Input.PressKey(key);
				RunFrames(1);
			}
			else
			{
				Console.Error.WriteLine("Unknown input \"" + line + "\": give a KeyCode name or a number of frames.");
			}
		}
		PrintSummary();
		return 0;
	}

	/// <summary>What the run left: the modules that registered, the scene and its state, the open boxes, the book and its page shown, its 3D scene, the news.</summary>
	static void PrintSummary()
	{
		Console.WriteLine("-- modules: " + string.Join(", ", CoreModuleManager.moduleVersions.ConvertAll(m => m.id + " " + m.version)));
		Console.WriteLine("-- scene: " + Application.loadedLevelName + ", state " + CoreSceneController.currentState);
		Console.WriteLine("-- open boxes: " + string.Join(", ", CoreUIInfoboxManager.infoboxes.FindAll(b => b != null && !b.isClosing).ConvertAll(b => b.name)));
		if (BookData.instance != null)
		{
			BookPageData page = BookControl.currentView == BookView.ChapterView || BookPageView.activePage == null ? null : BookPageView.activePage.pageData;
			Console.WriteLine("-- book: " + BookData.instance.id + ", " + BookData.instance.chapters.Count + " chapters, " + BookData.GetAllPages().Count + " pages; "
				+ (page == null ? "chapter view at chapter " + (BookChapterView.activeChapterIndex + 1) : BookControl.currentView + " on page " + (page.pageNum + 1) + " (chapter " + (page.parentChapterData.index + 1) + ")"));
		}
		// The book's 3D scene shown, and its state: its controller's switches and modes, and the heart's cycle once it runs.
		CoreSceneController scene3D = Book3DSceneManager.actualBaseControl;
		if (scene3D != null)
		{
			Console.WriteLine("-- 3D scene: " + Book3DSceneManager.actualSceneName + " (" + scene3D.GetType().Name + ")" + string.Concat(scene3D.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
				.Where(f => f.FieldType.IsEnum || f.FieldType == typeof(bool)).Select(f => ", " + f.Name + " " + f.GetValue(scene3D)))
				+ (HeartAnimatorBase.globalAnimPercent == 0 ? string.Empty : "; heart cycle at " + HeartAnimatorBase.globalAnimPercent.ToString("0.00")));
		}
		if (BookControl.editMode && BookEditorToolbarMain.instance != null)
		{
			Console.WriteLine("-- editor: project " + BookEditor.projectPath + ", " + (BookEditor.unsavedChangesMade ? "unsaved changes" : "saved") + "; open windows: "
				+ string.Join(", ", Array.FindAll(UnityEngine.Object.FindObjectsOfType<BookEditorToolbar>(), w => w.panel.activeSelf).Select(w => w.name)));
		}
		Console.WriteLine("-- news: " + CoreNewsManager.news.Length + " entries" + (CoreNewsManager.news.Length > 0 ? ", newest of " + CoreNewsManager.news[0].date : string.Empty));
	}

	/// <summary>Runs frames at the pace of the fixed time step, so downloads have real time to finish.</summary>
	static void RunFrames(int count)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 0; i < count && !Application.quitRequested; i++)
		{
			StandInPlayer.Frame();
			int wait = (int)((i + 1) * StandInPlayer.frameStep * 1000 - clock.ElapsedMilliseconds);
			if (wait > 0)
			{
				Thread.Sleep(wait);
			}
		}
	}
}
