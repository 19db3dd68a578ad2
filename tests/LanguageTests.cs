using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests : StandIn
{
	public LanguageTests()
	{
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		CoreLanguagePackage.allPackages.Clear();
		CoreLanguageArticle.SetArticles(new CoreLanguageArticle[0]);
		CoreLanguageParagraph.SetParagraphs(new CoreLanguageParagraph[0]);
		CoreLanguageText.SetTexts(new CoreLanguageText[0]);
		CoreLanguageSystem.isAuthor = false;
		Application.systemLanguage = SystemLanguage.English;
		SetStatic(typeof(CoreLanguage), "initialized", false);
		CoreLanguage.languages = null;
		CoreLanguage.actualLanguage = null;
		CoreLanguageTermUser.Reset();
		CoreLanguageEditor.allPanels.Clear();
		CoreLanguageEditor.allLinks.Clear();
	}

	static void Start()
	{
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		CoreLanguageSystem.StaticInit();
	}

	[Fact]
	public void StartChoosesTheSavedThenTheSystemThenTheStartLanguageAndLoadsThePackages()
	{
		Application.systemLanguage = SystemLanguage.German;
		Start();
		Assert.Equal("German", CoreLanguageSystem.currentLanguage.name);
		Assert.Equal("German", PlayerPrefs.GetString("CoreLanguage_selectedLanguage"));
		Assert.Equal(new[] { "English", "German" }, CoreLanguageSystem.supportedLanguages.Select(l => l.name));
		Assert.Equal(CoreLanguageID.EN, CoreLanguageSystem.fallbackLanguage.id);
		Assert.Equal(new[] { "coreLanguagePackage", "appLanguagePackage" }, CoreLanguagePackage.allPackages.Select(p => p.id));
		Assert.Equal("Optionen", CoreLanguageArticle.GetTitleText("core_options").currentTextContent);

		// The saved choice wins over the system language.
		PlayerPrefs.SetString("CoreLanguage_selectedLanguage", "English");
		Start();
		Assert.Equal("English", CoreLanguageSystem.currentLanguage.name);

		// An unsupported system language keeps the start language.
		PlayerPrefs.DeleteKey("CoreLanguage_selectedLanguage");
		Application.systemLanguage = SystemLanguage.French;
		Start();
		Assert.Equal("English", CoreLanguageSystem.currentLanguage.name);
	}

	[Fact]
	public void TextsAreFoundPerLanguageByArticleParagraphAndIndex()
	{
		Start();
		Assert.Equal("Close", CoreLanguageArticle.GetParagraphText("core_system", "close").currentTextContent);
		Assert.Null(CoreLanguageArticle.GetTitleText("core_system"));

		CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName("German");
		Assert.Equal("Schließen", CoreLanguageArticle.GetParagraphText("core_system", "close").currentTextContent);
		Assert.Equal("Vorhofsystole", CoreLanguageArticle.GetParagraphText("heart_phase_names", 6).currentTextContent);
		Assert.Equal("Seite", CoreLanguageArticle.GetArticleById("appBookStaticTexts").GetParagraphTextByParagraphId("page").currentTextContent);
		Assert.Null(CoreLanguageArticle.GetParagraphText("heart_phase_names", 7));
		Assert.Null(CoreLanguageArticle.GetParagraphText("nothing", "close"));
	}

	[Fact]
	public void NewEntriesStartFromTheFallbackAndVersionsTellOutdatedTranslations()
	{
		Start();
		CoreLanguageSystem.isAuthor = true;
		CoreLanguageText text = new CoreLanguageText("Heart");
		int created = text.version;

		// A translator's new entry starts with the fallback text at the text's version.
		CoreLanguageSystem.isAuthor = false;
		CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName("German");
		Assert.Equal("Heart", text.currentTextContent);
		CoreLanguageTextEntry german = text.GetEntry(CoreLanguageID.DE, false);
		Assert.Equal(text.version, german.version);
		text.currentTextContent = "Herz";
		Assert.Equal(text.version, german.version);

		// The author changes the English text: the German entry is now behind.
		CoreLanguageSystem.isAuthor = true;
		CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName("English");
		text.currentTextContent = "The heart";
		Assert.Equal(created + 1, text.version);
		Assert.True(german.version < text.version);
		Assert.Equal("Herz", german.text);

		// A confirmed translation catches up, an unconfirmed one does not.
		text.SetTranslatorEntry(CoreLanguageID.DE, "Das Herz", false);
		Assert.True(german.version < text.version);
		text.SetTranslatorEntry(CoreLanguageID.DE, "Das Herz", true);
		Assert.Equal(text.version, german.version);

		// An author's new entry in another language raises the version.
		CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName("Greek");
		Assert.Equal("The heart", text.currentTextContent);
		Assert.Equal(created + 2, text.version);
		Assert.Equal(3, text.entries.Count);

		// The fallback language itself gets an empty new entry.
		CoreLanguageText empty = new CoreLanguageText();
		CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName("English");
		Assert.Null(empty.currentTextContent);
	}

	[Fact]
	public void HtmlAndBBCodeConvertAndHtmlGoesThroughTheClipboard()
	{
		string nl = Environment.NewLine;
		Assert.Equal("Hello [b]bold[/b] and [url=http://x][u][0000EE]link[-][/u][/url]" + nl + nl + "• one" + nl + "• two",
			CoreLanguageTextConverter.ConvertToBBCode("<p>Hello <b>bold</b> and <a href=\"http://x\">link</a></p><ul><li>one</li><li>two</li></ul>"));
		Assert.Equal("<p><b>x</b></p><p>y</p>", CoreLanguageTextConverter.ConvertOldBBCode("[b]x[/b]" + nl + nl + "y" + nl));

		CoreLanguageTextConverter.SendHTMLToClipboard("<strong style=\"color: #00ff00;\">x</strong><a href=\"u\">l</a>");
		Assert.Equal("<b style=\"color: #00ff00;\">x</b><a href=\"u\">l</a>", GUIUtility.systemCopyBuffer);
		GUIUtility.systemCopyBuffer = "<p>a\r\nb</p>\n<p>c</p>";
		Assert.Equal("<p>ab</p><p>c</p>", CoreLanguageTextConverter.FetchHTMLFromClipboard());
	}

	[Fact]
	public void ConverterEdgeCases()
	{
		string nl = Environment.NewLine;
		// Lists number per list, styles give colour and indent, entities are unescaped.
		Assert.Equal("1. a" + nl + "2. b" + nl + nl + "• c", CoreLanguageTextConverter.ConvertToBBCode("<ol><li>a</li><li>b</li></ol><ul><li>c</li></ul>"));
		Assert.Equal("  in" + nl + nl + "[ff0000]red[-] x <y> &", CoreLanguageTextConverter.ConvertToBBCode("<p style=\"padding-left: 25px;\">in</p><span style=\"color: #ff0000;\">red</span> x &lt;y&gt; &amp;"));
		// The text colour is not the background colour and its declaration needs no semicolon; a
		// tag that is never closed keeps the text after it.
		Assert.Equal("[ff0000]red[-]", CoreLanguageTextConverter.ConvertToBBCode("<span style=\"background-color: #ffffff; color: #ff0000\">red</span>"));
		Assert.Equal("ab", CoreLanguageTextConverter.ConvertToBBCode("a<hr>b"));
		Assert.Equal("[b]s[/b][i]e[/i][s]d[/s][sup]2[/sup]", CoreLanguageTextConverter.ConvertToBBCode("<strong>s</strong><em>e</em><del>d</del><sup>2</sup>"));

		Assert.Null(CoreLanguageTextConverter.ConvertOldBBCode(string.Empty));
		Assert.Equal("<span style=\"color: #ff0000;\">r</span> <a href=\"http://x\">l</a>", CoreLanguageTextConverter.ConvertOldBBCode("[ff0000]r[-] [url=http://x]l[/url]"));
		Assert.Equal("a<br />b", CoreLanguageTextConverter.ConvertOldBBCode("a" + nl + "b"));
		Assert.Equal("a [b", CoreLanguageTextConverter.ConvertOldBBCode("a [b"));
		Assert.Equal("<p>p1</p><br /><p>p2</p>", CoreLanguageTextConverter.ConvertOldBBCode("p1" + nl + nl + nl + nl + "p2"));
	}

	[Fact]
	public void LegacyTermsFollowTheChosenLanguageAndReachTheirUsers()
	{
		Application.systemLanguage = SystemLanguage.German;
		CoreLanguage.StaticInit();
		Assert.Equal(new[] { "English", "German" }, CoreLanguage.supportedLanguages);
		Assert.Equal(new[] { "English", "German" }, CoreLanguage.languages.Select(l => l.name));
		Assert.Equal("German", CoreLanguage.actualLanguage.name);
		Assert.NotNull(CoreLanguage.actualLanguage.flagIcon);

		CoreSceneTermLink link = new CoreSceneTermLink("scene", "hydrogen_bond");
		Assert.Equal("Wasserstoffbrücke", link.term.title);
		Assert.StartsWith("Wasserstoffbrücken", link.term.GetParagraphText("text"));

		Assert.Same(CoreLanguage.languages[0], CoreLanguage.SetActualLanguage("English"));
		Assert.Equal("Hydrogen bond", link.term.title);
		Assert.Equal("English", CoreLanguageSystem.currentLanguage.name);
		Assert.Equal("English", PlayerPrefs.GetString("CoreLanguage_selectedLanguage"));

		// The next start takes the saved choice before the system language.
		SetStatic(typeof(CoreLanguage), "initialized", false);
		CoreLanguage.StaticInit();
		Assert.Equal("English", CoreLanguage.actualLanguage.name);

		// An unknown language changes nothing.
		Assert.Null(CoreLanguage.SetActualLanguage("French"));
		Assert.Equal("English", CoreLanguage.actualLanguage.name);
	}

	[Fact]
	public void LegacyTermsFallBackToTheFallbackLanguageElseTheEmptyTerm()
	{
		CoreLanguage.StaticInit();
		CoreLanguage german = CoreLanguage.SetActualLanguage("German");
		german.terms = german.terms.Where(t => t.name != "vitamin_c").ToArray();

		Assert.Equal("Vitamin C", CoreLanguage.GetLanguageTerm("vitamin_c").title);
		Assert.Same(CoreLanguage.languages[0], CoreLanguage.GetLanguageTerm("vitamin_c").language);
		Assert.Same(CoreLanguageTerm.emptyTerm, CoreLanguage.GetLanguageTerm("missing"));
		Assert.Same(CoreLanguageTerm.emptyTerm, CoreLanguage.GetLanguageTerm(null));
		Assert.Equal(string.Empty, CoreLanguage.GetLanguageTerm("missing").GetParagraphText(0));
	}

	static string[] Values(CoreLanguageEditorPanel panel)
	{
		return panel.content.gameObject.GetComponentsInChildren<CoreLanguageEditorPanelEntry>(true).Select(e => e.valueField.text).ToArray();
	}

	static string[] Labels(CoreLanguageEditorPanel panel)
	{
		return Enumerable.Range(0, panel.content.childCount).Select(i => panel.content.GetChild(i).GetComponent<UnityEngine.UI.Text>()).Where(t => t != null).Select(t => t.text).ToArray();
	}

	[Fact]
	public void EditorPanelsShowPackagesArticlesParagraphsTextsAndSearchResults()
	{
		LanguageEditorObjects.Make();
		CoreLanguageEditorPanel packages = CoreLanguageEditor.allPanels.Single();
		Assert.Equal("Loaded Packages", packages.titel.text);
		Assert.Equal(new[] { "coreLanguagePackage", "appLanguagePackage" }, Values(packages));

		// The info button of an entry opens the next panel, linked to it, once the panel has opened.
		StandInPlayer.Frames(30);
		Pointer.Click(packages.content.GetComponentsInChildren<CoreLanguageEditorPanelEntry>()[1].infoButton.gameObject);
		CoreLanguageEditorPanel package = CoreLanguageEditor.allPanels[1];
		Assert.Equal("Package", package.titel.text);
		Assert.Contains("Articles (2)", package.content.gameObject.GetComponentsInChildren<CoreLanguageEditorPanelEntry>(true).Select(e => e.descriptionText.text));
		Assert.Contains("heart_phase_names", Values(package));
		Assert.NotNull(package.link);

		CoreLanguageArticle heart = CoreLanguageArticle.GetArticleById("heart_phase_names");
		CoreLanguageEditorPanel article = CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ArticleInfo, heart.guid);
		Assert.Equal("heart_phase_names", Labels(article)[0]);
		Assert.Equal(new[] { "I", "IIa", "IIb", "III", "IVa", "IVb", "IVc" }, Values(article).Skip(2));

		// Renaming a paragraph through its panel rebuilds every panel.
		CoreLanguageParagraph phase = heart.paragraphs[0];
		CoreLanguageEditorPanel paragraph = CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ParagraphInfo, phase.guid);
		StandInPlayer.Frames(30);
		CoreLanguageEditorPanelInput rename = paragraph.content.GetComponentInChildren<CoreLanguageEditorPanelInput>();
		Pointer.Type(rename.inputField.gameObject, "1");
		Pointer.Click(rename.executeButton.gameObject);
		Assert.Equal("I1", phase.id);
		Assert.Contains("I1", Values(article));

		CoreLanguageEditorPanel text = CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.TextInfo, phase.linkedText.guid);
		Assert.Equal("Isovolumetric contra", Labels(text)[0]);
		Assert.Equal(new[] { "Isovolumetric contra", "Anspannungsphase" }, Values(text).Skip(2));
		Assert.Contains("pararaph not found", Labels(CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ParagraphInfo, "nothing"))[0]);

		// The menu's search, in the texts of the current language.
		Pointer.Click(Pointer.Find("SearchButton"));
		CoreLanguageEditorPanel search = CoreLanguageEditor.allPanels.Last();
		StandInPlayer.Frames(30);
		CoreLanguageEditorPanelSwitch[] switches = search.content.GetComponentsInChildren<CoreLanguageEditorPanelSwitch>();
		Pointer.Click(switches[3].gameObject);
		Pointer.Click(switches[4].gameObject);
		CoreLanguageEditorPanelInput searchInput = search.content.GetComponentInChildren<CoreLanguageEditorPanelInput>();
		Pointer.Type(searchInput.inputField.gameObject, "filling");
		Pointer.Click(searchInput.executeButton.gameObject);
		CoreLanguageEditorPanel result = CoreLanguageEditor.allPanels.Last();
		Assert.Equal("Search Result", result.titel.text);
		Assert.Contains("Text entries: (2)", result.content.gameObject.GetComponentsInChildren<CoreLanguageEditorPanelEntry>(true).Select(e => e.descriptionText.text));
		Assert.Equal("filling", PlayerPrefs.GetString("CoreLanguageEditorSearchValue"));

		// Closing fades the panel out and destroys it.
		Pointer.Click(Pointer.Find("CloseAllButton"));
		Assert.Empty(CoreLanguageEditor.allPanels);
		RunUntil(() => result == null);
	}

	static void CopyFolder(string from, string to)
	{
		foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
		{
			Directory.CreateDirectory(dir.Replace(from, to));
		}
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			File.Copy(file, file.Replace(from, to));
		}
	}

	[Fact]
	public void AnOldLanguageFileIsImportedSavedAsPackageAndLoadedOnTheNextStart()
	{
		// A project folder of its own, where the editor saves as Unity's does: relative to it.
		string project = Path.Combine(folder, "project");
		string coreData = Path.Combine(project, "Assets", "_coreData");
		const string old = "HeartMarker_v1.0_2015-12-08";
		CopyFolder(Path.Combine(Application.dataPath, "_coreData", "resources"), Path.Combine(coreData, "resources"));
		File.Copy(Path.Combine(Application.dataPath, "_coreData", "CoreLanguageData.cs"), Path.Combine(coreData, "CoreLanguageData.cs"));
		File.Copy(Path.Combine(coreData, "resources", "CoreLanguage", "markerTerms.xml"), Path.Combine(coreData, "resources", old + ".xml"));
		Directory.CreateDirectory(Path.Combine(coreData, "resources", "language"));
		string workingDirectory = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(project);
		Application.dataPath = Path.Combine(project, "Assets");
		try
		{
			// The menu's import, of the file the import panel proposes.
			LanguageEditorObjects.Make();
			int articles = CoreLanguageArticle.CreateContainer().articles.Count;
			Pointer.Click(Pointer.Find("ImportButton"));
			StandInPlayer.Frames(30);
			Pointer.Click(CoreLanguageEditor.allPanels.Last().content.GetComponentInChildren<CoreLanguageEditorPanelInput>().executeButton.gameObject);

			CoreLanguageEditorPanel result = CoreLanguageEditor.allPanels.Last();
			Assert.Contains(Labels(result), l => l.Contains("Language converted successfully"));
			Assert.True(File.Exists(Path.Combine(coreData, "resources", "language", old + "_LanguagePackage.xml")));
			// The conversion leaves the loaded texts as they were.
			Assert.Equal(articles, CoreLanguageArticle.CreateContainer().articles.Count);
			Assert.Null(CoreLanguageArticle.GetArticleById("vitamin_c"));
			Assert.Contains("File not found", Labels(CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.ImportOldFileResult, "missing")).Last());

			// The registrar lists the package in CoreLanguageData and registers the module.
			string[] data = File.ReadAllLines(Path.Combine(coreData, "CoreLanguageData.cs"));
			int list = Array.FindIndex(data, l => l.Contains("public static string[] autoImportedResources ="));
			Assert.Equal(new[] { "\t\t\"language/" + old + "_LanguagePackage\",", "\t};" }, data.Skip(list + 1).Take(2));
			Assert.Contains("\"CoreLanguage\",", File.ReadAllText(Path.Combine(coreData, "CoreModuleData.cs")));

			// The next start, with the list as the data file now gives it.
			SetStatic(typeof(CoreLanguageData), "autoImportedResources", new[] { data[list + 1].Trim().Trim(',', '"') });
			CoreLanguagePackage.allPackages.Clear();
			Start();
			Assert.Equal(old, CoreLanguagePackage.allPackages.Last().id);
			Assert.Equal("Hydrogen bond", CoreLanguageArticle.GetTitleText("hydrogen_bond").currentTextContent);
			CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName("German");
			Assert.StartsWith("Vitamin C wird", CoreLanguageArticle.GetParagraphText("vitamin_c", "text").currentTextContent);
		}
		finally
		{
			SetStatic(typeof(CoreLanguageData), "autoImportedResources", new string[0]);
			Directory.SetCurrentDirectory(workingDirectory);
			Application.dataPath = null;
		}
	}

	[Fact]
	public void RegistrarWritesItsTemplateOnceAndListsTheSavedPackages()
	{
		Application.dataPath = Path.Combine(folder, "Assets");
		try
		{
			string path = Path.Combine(folder, "Assets", "_coreData", "CoreLanguageData.cs");
			string nl = Environment.NewLine;
			CoreLanguageRegistrar.UpdateLanguagePackages();
			string text = File.ReadAllText(path);
			Assert.Contains("\tpublic static string startLanguage = CoreLanguage.ENGLISH;", text);
			Assert.Contains("so do not edit this" + nl + "\t};" + nl + "\t" + CoreDataManager.endMarker, text);
			Assert.Contains("\"CoreLanguage\",", File.ReadAllText(Path.Combine(folder, "Assets", "_coreData", "CoreModuleData.cs")));

			// Saved packages are listed in name order; the settings keep their edited values.
			string language = Path.Combine(folder, "Assets", "_coreData", "resources", "language");
			Directory.CreateDirectory(language);
			File.WriteAllText(Path.Combine(language, "b_LanguagePackage.xml"), string.Empty);
			File.WriteAllText(Path.Combine(language, "a_LanguagePackage.xml"), string.Empty);
			File.WriteAllText(Path.Combine(language, "notes.xml"), string.Empty);
			File.WriteAllText(path, text.Replace("startLanguage = CoreLanguage.ENGLISH", "startLanguage = CoreLanguage.GERMAN"));
			CoreLanguageRegistrar.UpdateLanguagePackages();
			CoreLanguageRegistrar.UpdateLanguagePackages();
			text = File.ReadAllText(path);
			Assert.Contains("startLanguage = CoreLanguage.GERMAN;", text);
			Assert.Contains("so do not edit this" + nl + "\t\t\"language/a_LanguagePackage\"," + nl + "\t\t\"language/b_LanguagePackage\"," + nl + "\t};" + nl + "\t" + CoreDataManager.endMarker, text);

			CoreLanguageRegistrar.Uninstall();
			Assert.DoesNotContain("CoreLanguage", File.ReadAllText(Path.Combine(folder, "Assets", "_coreData", "CoreModuleData.cs")));
		}
		finally
		{
			Application.dataPath = null;
		}
	}
}
