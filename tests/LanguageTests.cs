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
}
