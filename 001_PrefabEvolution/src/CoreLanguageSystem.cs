/*
 * Central static state of the language module: it holds the supported, current and fallback
 * languages and loads language packages. StaticInit must run before the other members are useful.
 * It reads its settings from static fields of a class found by the name CoreLanguageData. It picks
 * the current language from a saved preference, the system language or the configured start
 * language, then deserializes each resource package. Changing the current or fallback language
 * makes every text in the global container recompute its cached entry, and SetRollbackPoint and
 * Rollback snapshot and restore the article, paragraph and text lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CoreLanguageSystem
{
	public const string moduleName = "CoreLanguage";
	public const string moduleVersion = "4.0";

	//supported languages
	public const string UNIVERSAL = "Universal";
	public const string ENGLISH = "English";
	public const string GERMAN = "German";
	public const string GREEK = "Greek";
	public const string ITALIAN = "Italian";
	public const string SPANISH = "Spanish";
	public const string FRENCH = "French";
	public const string DUTCH = "Dutch";
	public const string UKRAINIAN = "Ukrainian";
	public const string POLISH = "Polish";
	public const string HUNGARIAN = "Hungarian";
	public const string ROMANIAN = "Romanian";
	public const string ARABIC = "Arabic";
	public const string RUSSIAN = "Russian";
	public const string TURKISH = "Turkish";

	public const string ALL = "All";

	/// <summary>
	/// While true, every CoreLanguageText built by its parameterless constructor, as the XML
	/// deserializer does, registers itself in the global text container; StaticInit turns it on
	/// only around package loading.
	/// </summary>
	public static bool autoIntergrateDeserializedContent = false;
	/// <summary>
	/// Chooses the authoring path over the translating path when text content is set: author edits
	/// raise a text's version, translator edits do not.
	/// </summary>
	public static bool isAuthor;

	static CoreLanguageInfo[] _supportedLanguages;

	static CoreLanguageInfo _currentLanguage = new CoreLanguageInfo();
	public static CoreLanguageInfo currentLanguage
	{
		get
		{
			return _currentLanguage;
		}

		set
		{
			// A null assignment is ignored; otherwise the choice is saved under the
			// CoreLanguage_selectedLanguage preference, which StaticInit reads on the next start,
			// and every text recomputes its cached entry.
			if (value != null)
			{
				Debug.LogFormat(DebugSupplier.GetMessage("CoreLanguage switched to: <b>" + value.name + "</b>", DebugType.INFO, DebugImportance.LOW));

				_currentLanguage = value;

				PlayerPrefs.SetString("CoreLanguage_selectedLanguage", value.name);

				CoreLanguageText.ComputeAllTextEntriesForCurrentLanguage();
			}
		}
	}

	public static CoreLanguageInfo _fallbackLanguage = new CoreLanguageInfo();
	public static CoreLanguageInfo fallbackLanguage
	{
		get
		{
			return _fallbackLanguage;
		}

		set
		{
			// Unlike currentLanguage, null is not filtered here. Texts recompute because an entry
			// newly created for a language copies its text from the fallback language.
			_fallbackLanguage = value;

			CoreLanguageText.ComputeAllTextEntriesForCurrentLanguage();
		}
	}

	public static bool isRightToLeft
	{
		get
		{
			return _currentLanguage.isRightToLeft;
		}
	}

	public static CoreLanguageInfo[] supportedLanguages
	{
		get
		{
			// Returns a copy so callers cannot reorder or replace the internal array; the array is
			// null until StaticInit has run.
			return _supportedLanguages.Clone() as CoreLanguageInfo[];
		}
	}

	static bool initialized = false;

	static CoreLanguagePackage rollbackPoint = null;

	public static void SetRollbackPoint()
	{
		Debug.LogFormat(DebugSupplier.GetMessage("Setting language system rollback point", DebugType.INFO, DebugImportance.LOW));

		// For texts only the list is copied, and the snapshot holds the same text objects, so
		// Rollback restores which texts exist, not later edits to their entries.
		rollbackPoint = new CoreLanguagePackage
		{
			articleContainer = CoreLanguageArticle.CreateContainer(),
			paragraphContainer = CoreLanguageParagraph.CreateContainer(),
			textContainer = CoreLanguageText.CreateContainer()
		};
	}

	public static void Rollback()
	{
		// Without an earlier SetRollbackPoint this does nothing.
		if (rollbackPoint != null)
		{
			Debug.LogFormat(DebugSupplier.GetMessage("Preforming language system rollback", DebugType.INFO, DebugImportance.LOW));

			CoreLanguageArticle.SetArticles(rollbackPoint.articleContainer.articles);
			CoreLanguageParagraph.SetParagraphs(rollbackPoint.paragraphContainer.paragraphs);
			CoreLanguageText.SetTexts(rollbackPoint.textContainer.texts);
		}
	}

	public static string loadedLanguagesPath
	{
		get
		{
			char d = '/';

			return "Assets" + d + "_coreData" + d + "resources" + d + "language" + d;
		}
	}

	public static void StaticInit()
	{
		// CoreLanguageInfo.Init runs on every call; everything below runs only once.
		CoreLanguageInfo.Init();

		if (!initialized)
		{
			initialized = true;

			CoreModuleManager.AddModuleVersion(moduleName, moduleVersion);

			Type coreLanguageDataType = ClassSupplier.GetClass("CoreLanguageData");

			//init languages
			string[] languageNames = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "supportedLanguages") as string[];
			_supportedLanguages = CoreLanguageInfo.GetLanguageInfosByNames(languageNames);

			string startLanguageName = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "startLanguage") as string;
			// The start language is the default, and a saved or system language below replaces it
			// only when it is in the supported list. For example, with English and French
			// supported and German saved, a warning is logged and the start language stays.
			_currentLanguage = CoreLanguageInfo.GetLanguageInfoByName(startLanguageName);

			// A missing or empty preference falls through to the system language.
			string savedLanguageName = PlayerPrefs.GetString("CoreLanguage_selectedLanguage", null);

			CoreLanguageInfo savedLanguage = StringSupplier.HasContent(savedLanguageName) ? CoreLanguageInfo.GetLanguageInfoByName(savedLanguageName) : null;

			if (savedLanguage == null)
			{
				Debug.LogFormat(DebugSupplier.GetMessage("Getting language by system language", DebugType.TRY, DebugImportance.LOW));

				savedLanguage = CoreLanguageInfo.GetLanguageInfoBySystemLanguage();
			}

			if (savedLanguage != null)
			{
				if (Array.IndexOf(_supportedLanguages, savedLanguage) == -1)
				{
					Debug.LogWarningFormat(DebugSupplier.GetMessage("Saved or System language " + savedLanguage.name + " not supported", DebugType.WARNING, DebugImportance.LOW));
				}
				else
				{
					Debug.LogFormat(DebugSupplier.GetMessage("initializing language: <b>" + savedLanguage.name + "</b>", DebugType.INFO, DebugImportance.LOW));

					_currentLanguage = savedLanguage;
				}
			}

			if (_currentLanguage != null)
			{
				// Writes the chosen language back so the next start picks it up, even when it came
				// from the start or system language.
				PlayerPrefs.SetString("CoreLanguage_selectedLanguage", _currentLanguage.name);
			}

			string fallbackLanguageName = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "fallbackLanguage") as string;
			_fallbackLanguage = CoreLanguageInfo.GetLanguageInfoByName(fallbackLanguageName);

			//init autoimported resouces
			bool loadAutoImportedResources = (bool)(ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "loadAutoImportedResources"));

			string[] resouces = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "resourcesToImport") as string[];
			string[] autoImportedResouces = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "autoImportedResources") as string[];

			// Names from resourcesToImport come first; auto-imported names are appended only when
			// enabled, and a name already listed is skipped with a warning instead of being loaded
			// twice.
			List<string> allResources = new List<string>(resouces);

			if (loadAutoImportedResources)
			{
				foreach (string s in autoImportedResouces)
				{
					if (allResources.Contains(s))
					{
						Debug.LogWarningFormat(DebugSupplier.GetMessage("same resource found in resourcesToImport and autoImportedResources", DebugType.WARNING, DebugImportance.LOW));
					}
					else
					{
						allResources.Add(s);
					}
				}
			}

			// Turned on so texts created while deserializing register themselves in the global
			// container, and turned off after the loop so later constructions do not.
			autoIntergrateDeserializedContent = true;

			foreach (string r in allResources)
			{
				string packageXml = ResourceSupplier.LoadText(r);

				// A resource that loads no text is skipped.
				if (packageXml == null)
				{
					continue;
				}

				CoreLanguagePackage package = XMLSupplier.DeserializeObject<CoreLanguagePackage>(packageXml, true);

				if (package != null)
				{
					package.Connect();
				}
			}

			autoIntergrateDeserializedContent = false;
		}
	}
}
