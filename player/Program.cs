// The start: does Unity's part and no more. It loads the start scene named in CoreSceneData and
// makes what each loaded scene holds (SceneObjects), runs the player loop frame by frame and takes from standard input one line at a time:
// a KeyCode name puts that key down for one frame (keys joined by "+" go down together), a number
// runs that many frames, and the pointer and text lines (see Pointer) reach an object by its path:
//   click PATH | drag PATH DX DY [STEPS] | drop PATH TARGET | type PATH TEXT | show PATH
// and "wheel D" turns the mouse wheel by D (one notch is 0.1) for one frame.
// The log goes to standard output; the program stops at the end of input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// "Book editor [NAME]" opens the book's scene in the editor on the external project NAME, a
		// folder in the persistent data path (by default BookControl.projectName).
		if (args.Length > 1 && args[1] == "editor")
		{
			SceneObjects.editorProject = args.Length > 2 ? args[2] : BookControl.projectName;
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
			float wheel;
			List<string> words = Words(line);
			List<KeyCode> keys = Keys(line);
			if (int.TryParse(line, out frames))
			{
				RunFrames(frames);
			}
			else if (keys != null)
			{
				foreach (KeyCode key in keys)
				{
					Input.PressKey(key);
				}
				RunFrames(1);
			}
			else if (words.Count == 2 && words[0] == "wheel" && float.TryParse(words[1], out wheel))
			{
				Input.SetAxis("Mouse ScrollWheel", wheel);
				RunFrames(1);
				Input.SetAxis("Mouse ScrollWheel", 0f);
			}
			else if (words.Count >= 2 && "click drag drop type show".Split(' ').Contains(words[0]))
			{
				PointerLine(words);
			}
			else
			{
				Console.Error.WriteLine("Unknown input \"" + line + "\": give a KeyCode name (or keys joined by +), a number of frames, wheel with a turn, or click, drag, drop, type or show with a path.");
			}
		}
		PrintSummary();
		return 0;
	}

	/// <summary>The keys of a line of KeyCode names joined by "+"; null if a name is none.</summary>
	static List<KeyCode> Keys(string line)
	{
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string name in line.Split('+'))
		{
			KeyCode key;
			if (!Enum.TryParse(name, true, out key))
			{
				return null;
			}
			keys.Add(key);
		}
		return keys;
	}

	/// <summary>A line's words; a word in double quotes may hold spaces; the path of click and show, and type's text, are the rest of the line.</summary>
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		for (int i = 0; i < line.Length; i++)
		{
			if ((words.Count == 2 && words[0] == "type") || (words.Count == 1 && (words[0] == "click" || words[0] == "show")))
			{
				words.Add(words.Count == 2 ? line.Substring(i) : line.Substring(i).Trim());
				break;
			}
			if (line[i] == ' ')
			{
				continue;
			}
			int end = line[i] == '"' ? line.IndexOf('"', i + 1) : line.IndexOf(' ', i);
			if (end < 0)
			{
				end = line.Length;
			}
			words.Add(line.Substring(line[i] == '"' ? i + 1 : i, end - (line[i] == '"' ? i + 1 : i)));
			i = end;
		}
		return words;
	}

	/// <summary>click, drag, drop, type and show: delivered to the object at the path, as the event systems deliver a user's pointer and keyboard.</summary>
	static void PointerLine(List<string> words)
	{
		GameObject target = Pointer.Find(words[1]);
		GameObject dropTarget = words[0] == "drop" && words.Count > 2 ? Pointer.Find(words[2]) : null;
		if (target == null || (words[0] == "drop" && dropTarget == null))
		{
			Console.WriteLine("-- no object at " + (target == null ? words[1] : words[2]));
			return;
		}
		float dx = 0, dy = 0;
		int steps = 1;
		if (words[0] == "drag" && (words.Count < 4 || !float.TryParse(words[2], out dx) || !float.TryParse(words[3], out dy) || (words.Count > 4 && !int.TryParse(words[4], out steps))))
		{
			Console.Error.WriteLine("drag takes a path, DX, DY and optionally STEPS.");
			return;
		}
		switch (words[0])
		{
			case "click": Pointer.Click(target); break;
			case "drag": Pointer.Drag(target, new Vector2(dx, dy), steps); break;
			case "drop": Pointer.Drag(target, Vector2.zero, 1, dropTarget); break;
			case "type": Pointer.Type(target, words.Count > 2 ? words[2] : string.Empty); break;
			case "show": Console.WriteLine("-- shown under " + words[1] + ":" + string.Concat(Pointer.Texts(target).Select(t => "\n--   " + t))); break;
		}
	}

	/// <summary>What the run left: the modules that registered, the scene and its state, the open boxes, the camera's rotation and zoom, the collagen stage, its view and share of vitamin C, the book and its page shown, its 3D scene, the editor, the language editor's panels, the clipboard, the news.</summary>
	static void PrintSummary()
	{
		Console.WriteLine("-- modules: " + string.Join(", ", CoreModuleManager.moduleVersions.ConvertAll(m => m.id + " " + m.version)));
		Console.WriteLine("-- scene: " + Application.loadedLevelName + ", state " + CoreSceneController.currentState + ", scene time " + Time.time.ToString("0.0") + " s");
		Console.WriteLine("-- open boxes: " + string.Join(", ", CoreUIInfoboxManager.infoboxes.FindAll(b => b != null && !b.isClosing).ConvertAll(b => b.name)));
		if (CoreCamera.instance != null)
		{
			CoreCameraValues camera = CoreCamera.instance.GetValues();
			Console.WriteLine("-- camera: rotation " + camera.rotate.x.ToString("0.#") + ", " + camera.rotate.y.ToString("0.#") + " degrees, zoom " + camera.zoom.ToString("0.##"));
		}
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
		if (CS_GlobalControl.instance != null)
		{
			CoreUIEventButton view = Array.Find(UnityEngine.Object.FindObjectsOfType<CoreUIEventButton>(), b => b.isActive && !b.hidden);
			Console.WriteLine("-- collagen: stage " + CS_GlobalControl.instance.state + (CS_GlobalControl.instance.skipIntroButton.hidden ? string.Empty : ", intro playing")
				+ (view != null ? ", view " + view.eventName : string.Empty) + ", vitamin C " + MicronutrientSlider.instance.value.ToString("0.00"));
		}
		if (CoreLanguageEditor.instance != null)
		{
			Console.WriteLine("-- language editor: open panels: " + string.Join(", ", CoreLanguageEditor.allPanels.ConvertAll(p => p.titel.text)));
		}
		string clipboard = GUIUtility.systemCopyBuffer;
		if (!string.IsNullOrEmpty(clipboard))
		{
			string firstLine = clipboard.Split('\n')[0].TrimEnd('\r');
			firstLine = firstLine.Length > 120 ? firstLine.Substring(0, 120) + "..." : firstLine;
			Console.WriteLine("-- clipboard: " + clipboard.Length + " characters, first line: " + firstLine);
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
