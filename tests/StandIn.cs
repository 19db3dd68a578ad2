using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh scene, PlayerPrefs and persistent data in a temporary folder, and frames run
/// until a condition holds.
/// </summary>
public abstract class StandIn : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "textbook-tests-" + Guid.NewGuid().ToString("N"));

	protected StandIn()
	{
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		// News and versions come from this test's own files (none until a test writes them), whatever serves the settings' address.
		CoreBaseData.newsLocation = CoreBaseData.versionsLocation = new Uri(Path.Combine(folder, "missing.xml")).AbsoluteUri;
		StandInPlayer.Reset();
		// The camera background's fill settings are static and outlive the scene whose setter set
		// them; each test starts with the fill of a fresh run.
		SetStatic(typeof(CoreCameraBackground), "_autoAspect", false);
		// The player's screen, whatever size the test before set.
		Screen.SetResolution(1024, 768, false);
	}

	public void Dispose()
	{
		StandInPlayer.Reset();
		Directory.Delete(folder, true);
	}

	/// <summary>The language system starts again (with the scene's CoreBase or by hand) in English.</summary>
	protected static void ResetLanguage()
	{
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		SetStatic(typeof(CoreLanguage), "initialized", false);
		CoreLanguagePackage.allPackages.Clear();
		CoreLanguageArticle.SetArticles(new CoreLanguageArticle[0]);
		CoreLanguageParagraph.SetParagraphs(new CoreLanguageParagraph[0]);
		CoreLanguageText.SetTexts(new CoreLanguageText[0]);
		Application.systemLanguage = SystemLanguage.English;
		PlayerPrefs.DeleteAll();
	}

	/// <summary>The book's views and sketches start anew, with the language system started as the core's text setters start it.</summary>
	protected static void ResetBookScene()
	{
		ResetLanguage();
		CoreLanguageSystem.StaticInit();
		BookChapterView.chapters.Clear();
		BookPageView.pages.Clear();
		BookPageView.chapterData = null;
		BookPageView.activePage = null;
		BookChapterView.activeChapterIndex = -1;
		BookInteractionElement.activeElementHierarchy.Clear();
		BookInteractionElement.bookInteractionElements.Clear();
		SetStatic(typeof(BookSketchData), "instance", null);
	}

	/// <summary>A scene controller that records the states and events that reach it.</summary>
	protected class RecordingController : CoreSceneController
	{
		public List<string> states = new List<string>();
		public List<string> events = new List<string>();
		public override void SetState(string stateName, bool setImmediate) { states.Add(stateName); }
		public override void TriggerEvent(string eventName) { events.Add(eventName); }
	}

	protected static void RunUntil(Func<bool> condition, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			StandInPlayer.Frame();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(condition(), "condition not met within " + maxFrames + " frames");
	}

	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	protected string WriteFile(string name, string text)
	{
		string path = Path.Combine(folder, name);
		File.WriteAllText(path, text);
		return new Uri(path).AbsoluteUri;
	}
}
