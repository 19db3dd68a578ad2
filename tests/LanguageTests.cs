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
}
