/*
 * Checks the core base services against files written into the test folder and against stored
 * prefs: news loading and filtering, the update check, time scale and mute prefs, XML round trips,
 * event listeners and generated data files. The news and update tests start the core scene object,
 * let its loader component run and wait until that component is gone from the object before
 * asserting. Static flags, listeners and paths that would carry over into other tests are reset in
 * finally blocks.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CoreBaseTests : StandIn
{
	/// <summary>
	/// The {0} placeholder sets the first entry's date per test, so a later load can carry a newer
	/// one; the other two entries are older than both dates used and differ in relevance.
	/// </summary>
	static readonly string newsXml =
		"<NewsContainer>" +
		"<News date='{0}' relevance='all'><Paragraph uid='a' type='TEXT' text='for all' /></News>" +
		"<News date='2026-11-01' relevance='OtherApplication'><Paragraph uid='b' type='TEXT' text='not ours' /></News>" +
		"<News date='2026-10-01' relevance='OtherApplication,BiologyBook'><Paragraph uid='c' type='TEXT' text='ours' /></News>" +
		"</NewsContainer>";

	GameObject StartCore()
	{
		return SceneObjects.Make("additiveSceneTest");
	}

	[Fact]
	public void NewsKeepsRelevantEntriesAndSignalsOnlyNewerNews()
	{
		// Of the three entries, the one for all and the one whose list includes BiologyBook are
		// kept; the entry for OtherApplication alone is dropped.
		CoreBaseData.newsLocation = WriteFile("news.xml", string.Format(newsXml, "2026-12-01"));
		int signals = 0;
		Action onNews = () => signals++;
		CoreEventSystem.AddEventListener("coreBase_newNews", onNews);
		try
		{
			// The private newsLoaded flag is cleared so starting the core loads the file again.
			SetStatic(typeof(CoreNewsManager), "newsLoaded", false);
			GameObject core = StartCore();
			// The test waits until the loader component has left the core object before reading
			// the results.
			RunUntil(() => core.GetComponent<CoreNewsManager>() == null);

			Assert.Equal(new[] { "for all", "ours" }, Array.ConvertAll(CoreNewsManager.news, n => n.paragraphs[0].text));
			// The first entry's date is stored as the newest, and the new-news event fires once.
			Assert.Equal("2026-12-01", PlayerPrefs.GetString("coreBase_newestNewsDate"));
			Assert.Equal(1, signals);

			// The same news again is not new; a later date is.
			SetStatic(typeof(CoreNewsManager), "newsLoaded", false);
			// Reloading the same file brings no newer date, so the count stays at 1.
			CoreNewsManager.LoadNews();
			RunUntil(() => core.GetComponent<CoreNewsManager>() == null);
			Assert.Equal(1, signals);

			// A newer date in the first entry raises the count to 2 and replaces the stored date.
			CoreBaseData.newsLocation = WriteFile("news.xml", string.Format(newsXml, "2026-12-24"));
			SetStatic(typeof(CoreNewsManager), "newsLoaded", false);
			CoreNewsManager.LoadNews();
			RunUntil(() => core.GetComponent<CoreNewsManager>() == null);
			Assert.Equal(2, signals);
			Assert.Equal("2026-12-24", PlayerPrefs.GetString("coreBase_newestNewsDate"));
		}
		finally
		{
			// Passing true removes every registration of the listener, as the event test below
			// shows, so it cannot count in later tests.
			CoreEventSystem.RemoveEventListener("coreBase_newNews", onNews, true);
		}
	}

	[Fact]
	public void NewsThatFailsToLoadLeavesTheNewsAsTheyWere()
	{
		// After a load that fails, this very array instance must still be the news and no
		// newest-date pref may be written.
		CoreNewsEntry[] shown = { new CoreNewsEntry { date = "2015-01-01", relevance = "all" } };
		CoreNewsManager.news = shown;
		SetStatic(typeof(CoreNewsManager), "newsLoaded", false);
		GameObject core = StartCore();
		RunUntil(() => core.GetComponent<CoreNewsManager>() == null);
		Assert.Same(shown, CoreNewsManager.news);
		Assert.False(PlayerPrefs.HasKey("coreBase_newestNewsDate"));
	}

	[Theory]
	[InlineData("1.0", "1.1", true)]
	[InlineData("1.0", "0.9", false)]
	[InlineData("1.10", "2.0", true)]
	public void UpdateCheckFindsOnlyNewerVersionsAndAnswersTheUser(string runningVersion, string serverVersion, bool newer)
	{
		// Only the BiologyBook entry is compared; the OtherApplication entry's higher 9.0 never
		// becomes the new version.
		CoreBaseData.versionsLocation = WriteFile("versions.xml",
			"<VersionEntries><entries>" +
			"<VersionEntry id='BiologyBook' version='" + serverVersion + "' download='d' whatsNew='w' />" +
			"<VersionEntry id='OtherApplication' version='9.0' />" +
			"</entries></VersionEntries>");
		int signals = 0;
		Action onVersion = () => signals++;
		CoreEventSystem.AddEventListener("coreBase_newVersion", onVersion);
		try
		{
			GameObject core = StartCore();
			CoreBase.applicationVersion = runningVersion;
			// Called with true, each case expects exactly one coreBase_newVersion signal, whether
			// or not the server version is newer.
			CoreUpdateManager.CheckForUpdates(true);
			RunUntil(() => core.GetComponent<CoreUpdateManager>() == null);

			// newVersion holds the server entry only when it is newer: running 1.0 against server
			// 0.9 leaves it null, while 1.10 against 2.0 finds 2.0.
			Assert.Equal(newer ? serverVersion : null, CoreUpdateManager.newVersion == null ? null : CoreUpdateManager.newVersion.version);
			Assert.Equal(1, signals);
		}
		finally
		{
			CoreEventSystem.RemoveEventListener("coreBase_newVersion", onVersion, true);
		}
	}

	[Fact]
	public void PrefsPauseFastForwardAndStoredMute()
	{
		try
		{
			// Fast forward gives a time scale of 2 over the stored 0.5, pausing gives 0, and
			// clearing both brings back 0.5.
			CoreBasePrefs.timeScale = 0.5f;
			CoreBasePrefs.fastForward = true;
			Assert.Equal(2f, Time.timeScale);
			CoreBasePrefs.applicationPaused = true;
			Assert.Equal(0f, Time.timeScale);
			CoreBasePrefs.applicationPaused = false;
			CoreBasePrefs.fastForward = false;
			Assert.Equal(0.5f, Time.timeScale);

			// Muting is stored as the int 1 under CoreBasePrefs_soundMuted; Init reads the pref
			// back, so writing 0 unmutes.
			CoreBasePrefs.soundMuted = true;
			Assert.Equal(1, PlayerPrefs.GetInt("CoreBasePrefs_soundMuted"));
			PlayerPrefs.SetInt("CoreBasePrefs_soundMuted", 0);
			CoreBasePrefs.Init();
			Assert.False(CoreBasePrefs.soundMuted);
		}
		finally
		{
			// Resets the stored time scale so later tests run at normal speed.
			CoreBasePrefs.timeScale = 1f;
		}
	}

	[Fact]
	public void XmlRoundTripThroughPersistentDataAndBadXml()
	{
		CoreVersionEntryContainer container = new CoreVersionEntryContainer
		{
			entriesArray = new CoreVersionEntryArray { entries = new[] { new CoreVersionEntry { id = "BiologyBook", version = "2.0", whatsNew = "Ä & <b>" } } }
		};
		// The umlaut, ampersand and angle bracket must survive writing and reading back.
		XMLSupplier.SerializeObjectToFileInPersistentDataPath(container, "versions.xml");
		CoreVersionEntryContainer read = XMLSupplier.DeserializeObjectFromFileInPersistentDataPath<CoreVersionEntryContainer>("versions.xml");
		Assert.Equal("2.0", read.entriesArray.entries[0].version);
		Assert.Equal("Ä & <b>", read.entriesArray.entries[0].whatsNew);

		// Truncated XML and a missing file both give null when false is passed.
		Assert.Null(XMLSupplier.DeserializeObject<CoreVersionEntryContainer>("<VersionEntries><entries>", false));
		Assert.Null(XMLSupplier.DeserializeObjectFromFileInPersistentDataPath<CoreVersionEntryContainer>("missing.xml", false));
	}

	[Fact]
	public void EventsReachListenersAsDispatchedUntilRemoved()
	{
		CoreEvent received = null;
		int plainCalls = 0;
		Action<CoreEvent> withEvent = e => received = e;
		Action plain = () => plainCalls++;
		CoreEventSystem.AddEventListener(UIScreenEvent.RESOLUTION_CHANGE, withEvent);
		CoreEventSystem.AddEventListener(UIScreenEvent.RESOLUTION_CHANGE, plain);
		// The same listener added twice is registered twice, so one dispatch counts 2.
		CoreEventSystem.AddEventListener(UIScreenEvent.RESOLUTION_CHANGE, plain);

		CoreEventSystem.DispatchEvent(new UIScreenEvent(UIScreenEvent.RESOLUTION_CHANGE, 800, 600));
		Assert.Equal(600, ((UIScreenEvent)received).uiScreenHeight);
		Assert.Equal(2, plainCalls);

		// Without true only one registration goes: the next dispatch adds 1 and delivers an event
		// that is not a UIScreenEvent.
		CoreEventSystem.RemoveEventListener(UIScreenEvent.RESOLUTION_CHANGE, plain);
		CoreEventSystem.DispatchEvent(UIScreenEvent.RESOLUTION_CHANGE);
		Assert.Equal(3, plainCalls);
		Assert.IsNotType<UIScreenEvent>(received);

		// With true every registration goes, and a further dispatch reaches no listener.
		CoreEventSystem.RemoveEventListener(UIScreenEvent.RESOLUTION_CHANGE, withEvent, true);
		CoreEventSystem.RemoveEventListener(UIScreenEvent.RESOLUTION_CHANGE, plain, true);
		received = null;
		CoreEventSystem.DispatchEvent(UIScreenEvent.RESOLUTION_CHANGE);
		Assert.Null(received);
		Assert.Equal(3, plainCalls);
	}

	[Fact]
	public void DataFilesAreCreatedAndEditedAtTheirMarkers()
	{
		// dataPath points into the test folder so the generated file is written there; the finally
		// block sets it back to null.
		Application.dataPath = Path.Combine(folder, "Assets");
		try
		{
			string path = Path.Combine(folder, "Assets", "_coreData", "CoreModuleData.cs");
			CoreModuleManager.AddModuleInitializer("CoreUI");
			CoreModuleManager.AddModuleInitializer("CoreCamera");
			// The second CoreUI add is ignored, entries keep their order, and all sit before the
			// insert marker.
			CoreModuleManager.AddModuleInitializer("CoreUI");
			string text = File.ReadAllText(path);
			Assert.Equal(text.IndexOf("\"CoreUI\""), text.LastIndexOf("\"CoreUI\""));
			Assert.True(text.IndexOf("\"CoreUI\"") < text.IndexOf("\"CoreCamera\""));
			Assert.True(text.IndexOf("\"CoreCamera\"") < text.IndexOf(CoreDataManager.insertMarker));
			Assert.StartsWith("// Generated", text);

			// Removing deletes the CoreUI entry from the file.
			CoreModuleManager.RemoveModuleInitializer("CoreUI");
			Assert.DoesNotContain("CoreUI\"", File.ReadAllText(path));

			// The last argument matches an existing line by its start: the second call finds the x
			// = 1 line and leaves it, and that line sits directly before the end marker.
			CoreDataManager.AddDataFileLineBeforeMarker("CoreModuleData", "\tpublic static int x = 1;", CoreDataManager.endMarker, "public static int x =");
			CoreDataManager.AddDataFileLineBeforeMarker("CoreModuleData", "\tpublic static int x = 2;", CoreDataManager.endMarker, "public static int x =");
			string[] lines = File.ReadAllLines(path);
			int x = Array.FindIndex(lines, l => l.Contains("public static int x"));
			Assert.Equal("\tpublic static int x = 1;", lines[x]);
			Assert.Contains(CoreDataManager.endMarker, lines[x + 1]);
			// CreateDataFile returns false for a data file that already exists.
			Assert.False(CoreDataManager.CreateDataFile("CoreModuleData", new string[0]));
		}
		finally
		{
			Application.dataPath = null;
		}
	}
}
