/*
 * Holds the loaded languages and answers term lookups for the current language. StaticInit runs
 * once: it reads the supported, fallback and start language names from CoreLanguageData through
 * ClassSupplier, deserializes every language file, merges languages that share a name, and
 * initializes each one. It then chooses the current language through SetActualLanguage.
 * GetLanguageTerm searches the current language first and the fallback language second, and
 * returns the shared CoreLanguageTerm.emptyTerm when neither has the term. All of this state is
 * static and shared, so StaticInit must run before SetActualLanguage or GetLanguageTerm can find
 * any language.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public partial class CoreLanguage {

	public const string moduleName = "CoreLanguage";
	public const string moduleVersion = "3.0";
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
	public const string UNIVERSAL = "Universal";
	/// <summary>
	/// Filled only by StaticInit. SetActualLanguage walks this array, so it has to be set before
	/// that call.
	/// </summary>
	public static CoreLanguage[] languages;
	public static CoreLanguage actualLanguage;
	/// <summary>
	/// When true, each successful GetLanguageTerm also records the current scene on the matching
	/// term in every loaded language.
	/// </summary>
	public static bool autoAddAppereancesToTerms;
	/// <summary>
	/// Searched when the current language lacks a term. It is emptyLanguage when the configured
	/// fallback name was not loaded, so lookups never hit a null reference.
	/// </summary>
	private static CoreLanguage fallbackLanguage;
	private static string[] _supportedLanguages;
	private static CoreLanguage _emptyLanguage;
	/// <summary>
	/// Set by SetActualLanguage and true only when the current language is Arabic.
	/// </summary>
	public static bool isRightToLeft;
	private static bool initialized;

	[XmlAttribute("name")]
	public string name; 
	[XmlAttribute("nativeName")]
	public string nativeName; 

	[XmlElement("Term")]
	public CoreLanguageTerm[] terms = new CoreLanguageTerm[0];

	[XmlIgnore]
	public bool needsEditing;
	[XmlIgnore]
	public Sprite flagIcon;

	/// <summary>
	/// Matches exact, case-sensitive names. Any other name, including UNIVERSAL, yields
	/// CoreLanguageID.undefined.
	/// </summary>
	public static CoreLanguageID GetIdByName(string name) {
		CoreLanguageID id = CoreLanguageID.undefined;
		switch(name) {
			case CoreLanguage.ENGLISH: {
				id = CoreLanguageID.EN;
				break;
			}
			case CoreLanguage.GERMAN: {
				id = CoreLanguageID.DE;
				break;
			}
			case CoreLanguage.GREEK: {
				id = CoreLanguageID.GR;
				break;
			}
			case CoreLanguage.ITALIAN: {
				id = CoreLanguageID.IT;
				break;
			}
			case CoreLanguage.SPANISH: {
				id = CoreLanguageID.ES;
				break;
			}
			case CoreLanguage.FRENCH: {
				id = CoreLanguageID.FR;
				break;
			}
			case CoreLanguage.DUTCH: {
				id = CoreLanguageID.NL;
				break;
			}
			case CoreLanguage.UKRAINIAN: {
				id = CoreLanguageID.UA;
				break;
			}
			case CoreLanguage.POLISH: {
				id = CoreLanguageID.PL;
				break;
			}
			case CoreLanguage.HUNGARIAN: {
				id = CoreLanguageID.HU;
				break;
			}
			case CoreLanguage.ROMANIAN: {
				id = CoreLanguageID.RO;
				break;
			}
			case CoreLanguage.ARABIC: {
				id = CoreLanguageID.A;
				break;
			}
			case CoreLanguage.RUSSIAN: {
				id = CoreLanguageID.RU;
				break;
			}
			case CoreLanguage.TURKISH: {
				id = CoreLanguageID.TR;
				break;
			}
			case CoreLanguage.ALL: {
				id = CoreLanguageID.ALL;
				break;
			}
		}
		return id;
	}

	/// <summary>
	/// Returns null for undefined and for any id without a case here.
	/// </summary>
	public static string GetNameByID(CoreLanguageID id) {
		string name = null;
		switch(id) {
			case CoreLanguageID.EN: {
				name = CoreLanguage.ENGLISH;
				break;
			}
			case CoreLanguageID.DE: {
				name = CoreLanguage.GERMAN;
				break;
			}
			case CoreLanguageID.GR: {
				name = CoreLanguage.GREEK;
				break;
			}
			case CoreLanguageID.IT: {
				name = CoreLanguage.ITALIAN;
				break;
			}
			case CoreLanguageID.ES: {
				name = CoreLanguage.SPANISH;
				break;
			}
			case CoreLanguageID.FR: {
				name = CoreLanguage.FRENCH;
				break;
			}
			case CoreLanguageID.NL: {
				name = CoreLanguage.DUTCH;
				break;
			}
			case CoreLanguageID.UA: {
				name = CoreLanguage.UKRAINIAN;
				break;
			}
			case CoreLanguageID.PL: {
				name = CoreLanguage.POLISH;
				break;
			}
			case CoreLanguageID.HU: {
				name = CoreLanguage.HUNGARIAN;
				break;
			}
			case CoreLanguageID.RO: {
				name = CoreLanguage.ROMANIAN;
				break;
			}
			// The A id maps to the Arabic name.
			case CoreLanguageID.A: {
				name = CoreLanguage.ARABIC;
				break;
			}
			case CoreLanguageID.RU: {
				name = CoreLanguage.RUSSIAN;
				break;
			}
			case CoreLanguageID.TR: {
				name = CoreLanguage.TURKISH;
				break;
			}
			case CoreLanguageID.ALL: {
				name = CoreLanguage.ALL;
				break;
			}
		}
		return name;
	}

	/// <summary>
	/// GetFlag reads this array by fixed positions, so it must hold at least 14 sprites in the
	/// order that GetFlag expects.
	/// </summary>
	public static Sprite[] flags = null;

	/// <summary>
	/// Registers the module, loads the flag sprites that GetFlag hands out and the language files
	/// in the Resources folder "CoreLanguage" (languages of the same name are merged), then picks
	/// the saved language, else the system language, else the start language of CoreLanguageData.
	/// </summary>
	public static void StaticInit() {
		if(!initialized) {
			CoreModuleManager.AddModuleVersion(moduleName, moduleVersion);
			flags = Resources.LoadAll<Sprite>("CoreLanguageFlags");
			// Set before any language is loaded, because language.Init calls GetFlag, and GetFlag
			// would otherwise start StaticInit again.
			initialized = true;

			// SetActualLanguage hands the language on to CoreLanguageSystem by its info.
			CoreLanguageInfo.Init();

			System.Type coreLanguageDataType = ClassSupplier.GetClass("CoreLanguageData");
			_supportedLanguages = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "supportedLanguages") as string[];

			List<CoreLanguage> loadedLanguages = new List<CoreLanguage>();
			foreach(TextAsset languageFile in Resources.LoadAll<TextAsset>(moduleName)) {
				CoreLanguageContainer container = XMLSupplier.DeserializeObject<CoreLanguageContainer>(languageFile.text);
				if(container == null || container.languages == null) {
					continue;
				}
				foreach(CoreLanguage language in container.languages) {
					// A language is kept only when the supported list contains ALL or its exact
					// name. For example, with {"English","German"}, a "French" entry is skipped.
					if(!_supportedLanguages.Contains(ALL) && !_supportedLanguages.Contains(language.name)) {
						continue;
					}
					// A second file with the same language name does not add a new language; its
					// terms are appended to the first one through MergeWith.
					CoreLanguage loadedLanguage = loadedLanguages.Find(l => l.name == language.name);
					if(loadedLanguage == null) {
						loadedLanguages.Add(language);
					} else {
						loadedLanguage.MergeWith(language);
					}
				}
			}
			languages = loadedLanguages.ToArray();
			// Init runs only after all merges, so each term's back-reference and its Connect call
			// see the final merged term list.
			foreach(CoreLanguage language in languages) {
				language.Init();
			}

			string fallbackLanguageName = ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "fallbackLanguage") as string;
			fallbackLanguage = loadedLanguages.Find(l => l.name == fallbackLanguageName) ?? emptyLanguage;

			// The conditions short-circuit, so the order is: the saved choice, then the system
			// language (the SystemLanguage name, such as "German", matches the constants), then
			// the start language. Any successful call also saves its choice back to PlayerPrefs.
			if(SetActualLanguage(PlayerPrefs.GetString("CoreLanguage_selectedLanguage", null)) == null && SetActualLanguage(Application.systemLanguage.ToString()) == null) {
				SetActualLanguage(ClassSupplier.GetStaticFieldOfClass(coreLanguageDataType, "startLanguage") as string);
			}
		}
	}

	/// <summary>
	/// Triggers StaticInit on first use. Names with no case here, including null, return a null
	/// sprite.
	/// </summary>
	public static Sprite GetFlag(string languageName) {
		if(!CoreLanguage.initialized) {
			CoreLanguage.StaticInit();
		}

		Sprite sprite = null;

		switch(languageName) {
			case CoreLanguage.ARABIC: {
				sprite = CoreLanguage.flags[0];
				break;
			}
			case CoreLanguage.ENGLISH: {
				sprite = CoreLanguage.flags[1];
				break;
			}
			case CoreLanguage.FRENCH: {
				sprite = CoreLanguage.flags[2];
				break;
			}
			case CoreLanguage.GERMAN: {
				sprite = CoreLanguage.flags[3];
				break;
			}
			case CoreLanguage.GREEK: {
				sprite = CoreLanguage.flags[4];
				break;
			}
			case CoreLanguage.HUNGARIAN: {
				sprite = CoreLanguage.flags[5];
				break;
			}
			case CoreLanguage.ITALIAN: {
				sprite = CoreLanguage.flags[6];
				break;
			}
			case CoreLanguage.POLISH: {
				sprite = CoreLanguage.flags[7];
				break;
			}
			case CoreLanguage.ROMANIAN: {
				sprite = CoreLanguage.flags[8];
				break;
			}
			case CoreLanguage.RUSSIAN: {
				sprite = CoreLanguage.flags[9];
				break;
			}
			case CoreLanguage.SPANISH: {
				sprite = CoreLanguage.flags[10];
				break;
			}
			case CoreLanguage.TURKISH: {
				sprite = CoreLanguage.flags[11];
				break;
			}
			case CoreLanguage.UKRAINIAN: {
				sprite = CoreLanguage.flags[12];
				break;
			}	
			case CoreLanguage.DUTCH: {
				sprite = CoreLanguage.flags[13];
				break;
			}
		}
		return sprite;
	}

	public static string[] supportedLanguages {
		get {
			// Returns a copy so that callers cannot change the list StaticInit filters against.
			return (string[])_supportedLanguages.Clone();
		}
	}

	public static CoreLanguage emptyLanguage {
		get {
			if(_emptyLanguage == null) {
				// This language has no name and no terms, so GetTerm on it always returns
				// emptyTerm, and its flag stays null.
				_emptyLanguage = new CoreLanguage();
				_emptyLanguage.Init();
			}
			return _emptyLanguage;
		}
	}

	/// <summary>
	/// Returns the matched language, or null when the name is empty or not loaded. On a match it
	/// updates the right-to-left flag and CoreLanguageSystem, reloads every term user, and saves
	/// the name.
	/// </summary>
	public static CoreLanguage SetActualLanguage(string languageName) {
		if(string.IsNullOrEmpty(languageName)) {
			return null;
		}
		foreach(CoreLanguage language in languages) {
			if(language.name == languageName) {
				actualLanguage = language;

				isRightToLeft = actualLanguage.name == ARABIC;

				CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoByName(actualLanguage.name);
				RefreshAllTexts();

				PlayerPrefs.SetString("CoreLanguage_selectedLanguage", actualLanguage.name);

				return language;
			}
		}
		return null;
	}

	public static void RefreshAllTexts() {
		CoreLanguageTermUser.ReloadAllTerms();
	}
		

	/// <summary>
	/// Lookup order is the current language, then the fallback language. emptyTerm is a shared
	/// sentinel compared by reference, and it is also returned when no language is set yet.
	/// </summary>
	public static CoreLanguageTerm GetLanguageTerm(string termID) {

		if(string.IsNullOrEmpty(termID)) {
			Debugger.LogHigh("cant find LanguageTerm because termID is " + (termID == null ? "null" : "''") + "; returning empty term");
			return CoreLanguageTerm.emptyTerm;
		}

		if(actualLanguage == null) {
			return CoreLanguageTerm.emptyTerm;
		}

		CoreLanguageTerm refTerm = actualLanguage.GetTerm(termID);
		if(refTerm == CoreLanguageTerm.emptyTerm) {
			// Skipped when the fallback is the current language, because the same search was just
			// done.
			if(actualLanguage != fallbackLanguage) {
				refTerm = fallbackLanguage.GetTerm(termID);
			}
			if(refTerm == CoreLanguageTerm.emptyTerm) {
				Debugger.LogLow("LanguageTerm '" + termID + "' not found");
			}
		}
		// Core terms and misses are never recorded as scene appearances.
		if(autoAddAppereancesToTerms && !refTerm.isCoreTerm && refTerm != CoreLanguageTerm.emptyTerm) {
			foreach(CoreLanguage language in CoreLanguage.languages) {
				CoreLanguageTerm term = language.GetTerm(termID);
				term.IdentifySceneRelatedContent();
				term.sceneRelatedContent.AddCurrentSceneToAppereances();
			}
			Debugger.LogMedium("Added Apperance '" + CoreBase.applicationName + "', '" + CoreSceneManager.currentScene.sceneName + "' to term '" + refTerm.name + "'.");
		}
		return refTerm;
	}

	/// <summary>
	/// Replaces null terms with an empty array, points every term back at this language, then lets
	/// the terms connect to each other.
	/// </summary>
	public void Init() {
		if(terms == null) {
			terms = new CoreLanguageTerm[0];
		}
		for(int i = 0; i < terms.Length; i++) {
			terms[i].language = this;
		}
		CreateInnerTermConnections();

		flagIcon = GetFlag(name);
	}

	public void CreateInnerTermConnections() {
		if(terms != null) {
			foreach(CoreLanguageTerm term in terms) {
				term.Connect();
			}
		}
	}

	/// <summary>
	/// Asks every term rather than stopping at the first true result, so each term's own flag is
	/// refreshed too. The result is true when any term needs editing.
	/// </summary>
	public bool RecalculateNeedsEditing() {
		needsEditing = false;
		if(terms != null) {
			foreach(CoreLanguageTerm term in terms) {
				if(term.RecalculateNeedsEditing()) {
					needsEditing = true;
				}
			}
		}
		return needsEditing;
	}

	/// <summary>
	/// A linear search where the first term with an equal name wins. It returns the emptyTerm
	/// sentinel instead of null when nothing matches.
	/// </summary>
	public CoreLanguageTerm GetTerm(string xmlID) {
		if(terms != null) {
			foreach(CoreLanguageTerm term in terms) {
				if(term.name == xmlID) {
					term.IdentifySceneRelatedContent();
					return term;
				}
			}
		}

		return CoreLanguageTerm.emptyTerm;
	}

	/// <summary>
	/// Appends every incoming term after the existing ones, duplicates included. Because GetTerm
	/// returns the first match, a duplicate from a later file is shadowed by the earlier term. A
	/// null term array on either side is replaced with an empty one first.
	/// </summary>
	public void MergeWith(CoreLanguage language) {
		if(terms == null) {
			terms = new CoreLanguageTerm[0];
		}
		if(language.terms == null) {
			language.terms = new CoreLanguageTerm[0];
		}
		
		List<CoreLanguageTerm> termsList = new List<CoreLanguageTerm>(terms);
		
		foreach(CoreLanguageTerm term in language.terms) {
			for(int i = 0; i < terms.Length; i++) {
				if(terms[i].name == term.name) {
					Debugger.LogWarningLow("Merging Languages " + name + " > Term with id = \"" + term.name + "\" already exists. still adding but may not be found");
				}
			}
			termsList.Add(term);
		}
		
		terms = termsList.ToArray();
	}
}
