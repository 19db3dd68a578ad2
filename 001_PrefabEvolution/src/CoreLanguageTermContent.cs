// This marks the file as using the 306 schema version
#define USE_CORE_3_0_6_SCHEMA

using UnityEngine;
using System.Xml.Serialization;
using System;

public class CoreLanguageTermContent {
	
	/// <summary>
	/// Lazily created sentinel; other code compares against it by reference.
	/// </summary>
	static private CoreLanguageTermContent _emptyContent;
	
	static public CoreLanguageTermContent emptyContent
	{
		get 
		{ 
			if (_emptyContent == null)
			{
				_emptyContent = new CoreLanguageTermContent();
			}
			return _emptyContent; 
		}
	}

	//
	//default data set

	[XmlAttribute ("name")]
	public string name;

	[XmlElement ("Appearance")]
	public CoreLanguageTermAppearance[] appearances  = new CoreLanguageTermAppearance[0];

	/// <summary>
	/// Starts empty, but every method here also handles null.
	/// </summary>
	[XmlElement ("Paragraph")]
	public CoreLanguageParagraphOld[] paragraphs = new CoreLanguageParagraphOld[0];
	
	[XmlAttribute("title")]
	public string title;
	
	[XmlIgnore]
	public bool isCoreContent;
	
	[XmlIgnore]
	public bool needsEditing;

	[XmlAttribute("titleNeedsEditing")]
	public bool titleNeedsEditing = false;

	[XmlAttribute("modified")]
	public string modified;

	[XmlAttribute("published")]
	public bool published;

	[XmlIgnore]
	public CoreLanguageTerm parentLanguageTerm;
	
	static private string tmpText;

	/// <summary>
	/// English checks the text itself: any paragraph text starting with "#" flags it, and so does
	/// being unpublished, even with null paragraphs. Other languages rely only on each paragraph's
	/// needsEditing flag and on titleNeedsEditing. Example: unpublished, no flagged paragraphs,
	/// titleNeedsEditing false gives false in German but true in English.
	/// </summary>
	public bool RecalculateNeedsEditing() {
		needsEditing = false;

		if (paragraphs != null) {
			if (CoreLanguage.actualLanguage.name == "English") {
				foreach (CoreLanguageParagraphOld paragraph in paragraphs) {
					if (paragraph.text != null && paragraph.text.StartsWith ("#")) {
						needsEditing = true;
					}
				}
				if (!published) {
					needsEditing = true;
				}
			} else {
				foreach (CoreLanguageParagraphOld paragraph in paragraphs) {
					if (paragraph.needsEditing) {
						needsEditing = true;
					}
				}
			}
		} else if (CoreLanguage.actualLanguage.name == "English" && !published) {
			needsEditing = true;
		}

		if (CoreLanguage.actualLanguage.name == "English") {
			if(!string.IsNullOrEmpty(title) && title.StartsWith("#")) {
				needsEditing = true;
			}
		} else {
			if (titleNeedsEditing) {
				needsEditing = true;
			}
		}
		return needsEditing;
	}

	/// <summary>
	/// Stores the back-link first, then connects each non-null paragraph to this content.
	/// </summary>
	public void Connect(CoreLanguageTerm parentLanguageTerm) {
		this.parentLanguageTerm = parentLanguageTerm;
		if (paragraphs != null) {
			for (int i = 0; i < paragraphs.Length; i++) {
				if (paragraphs [i] != null) {
					paragraphs [i].Connect (this);
				}
			}
		}
	}
	
	//
	//Per-Instance methods

	public bool ContainsAppearance(string diorama, string scene = null) {
		if (appearances == null) {
			return false;
		}
		// With scene null, any appearance for the application matches; with a scene, that
		// appearance must also list it.
		foreach (CoreLanguageTermAppearance appearance in appearances) {
			if(appearance.application == diorama) {
				if (scene == null) {
					return true;
				} else {
					if(appearance.ContainsScene(scene)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Gives the first appearance whose application matches, or null.
	/// </summary>
	public CoreLanguageTermAppearance GetFirstApperiance(string diorama) {
		if (appearances == null) {
			return null;
		}
		foreach (CoreLanguageTermAppearance appearance in appearances) {
			if(appearance.application == diorama) {
				return appearance;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The scene is added to every appearance for the current application, not only the first. A
	/// new appearance is appended only when none matched. Example: no appearances gives one entry
	/// holding the application and the current scene.
	/// </summary>
	public void AddCurrentSceneToAppereances() {
		bool added = false;

		if (appearances == null) {
			appearances = new CoreLanguageTermAppearance[0];
		}
		foreach (CoreLanguageTermAppearance appearance in appearances) {
			if (appearance.application == CoreBase.applicationName) {
				added = true;
				appearance.AddScene(CoreSceneManager.currentScene.sceneName);
			}
		}
		if (!added) {
			Array.Resize (ref appearances, appearances.Length + 1);
			CoreLanguageTermAppearance newAppearance = new CoreLanguageTermAppearance ();
			newAppearance.application = CoreBase.applicationName;
			newAppearance.scenes = new string[]{ CoreSceneManager.currentScene.sceneName };
			appearances[appearances.Length -1] = newAppearance;
		}
	}
	
	/// <summary>
	/// Linear search, so the first matching id wins; the -1 for no match flows into the getters
	/// below, which treat it as missing.
	/// </summary>
	public int GetIndexByID(string id) {
		if (paragraphs != null) {
			for(int i = 0; i < paragraphs.Length; i++) {
				if(paragraphs[i].id == id) {
					return i;
				}
			}
		}
		Debugger.LogLow ("no entry found with id = '" + id + "' in languageContent '"+name+"'.");
		return -1;
	}
	
	private bool CheckIfParagraphExists(int paragraphIndex) {
		if (paragraphs == null) {
			return false;
		}
		// Valid indices are 0 to Length - 1; anything else, including -1, counts as missing.
		if(paragraphIndex < paragraphs.Length && paragraphIndex > -1) {
			return true;
		} else {
			Debugger.LogLow("LanguageTerm "+name+", paragraphIndex " + paragraphIndex + " not found, paragraphs.Length = " + paragraphs.Length);
			return false;
		}
	}
	
	public CoreLanguageParagraphOld GetParagraphAt(int paragraphIndex) {
		if(CheckIfParagraphExists(paragraphIndex)) {
			return paragraphs[paragraphIndex];
		} else {
			// Missing paragraphs give the shared emptyParagraph, never null.
			return CoreLanguageParagraphOld.emptyParagraph;
		}
	}
	
	public CoreLanguageParagraphOld GetParagraphByID(string id) {
		return GetParagraphAt(GetIndexByID(id));
	}
	
	public CoreLanguageParagraphType GetParagraphType(string id) {
		return GetParagraphType(GetIndexByID(id));
	}

	public CoreLanguageParagraphType GetParagraphType(int paragraphIndex) {
		if(CheckIfParagraphExists(paragraphIndex)) {
			return paragraphs[paragraphIndex].type;
		} else {
			// A missing paragraph reads as TEXT.
			Debugger.LogLow ("No paragraph found, returning type: " + CoreLanguageParagraphType.TEXT);
			return CoreLanguageParagraphType.TEXT;
		}
	}

	public string GetParagraphText(string id) {
		return GetParagraphText (GetIndexByID (id));
	}

	/// <summary>
	/// A missing paragraph and a null field both give an empty string, so callers never see null;
	/// the url, path and event getters follow the same rule.
	/// </summary>
	public string GetParagraphText(int paragraphIndex) {
		if (CheckIfParagraphExists (paragraphIndex)) {
			tmpText = paragraphs[paragraphIndex].text;
			if(tmpText == null) {
				Debugger.LogMedium ("Paragraph-type is null, returning ''");
				return string.Empty;
			} else {
				return tmpText;
			}
		} else {
			Debugger.LogLow("No paragraph found, returning text: ''");
			return string.Empty;
		}
	}
	
	public string GetParagraphUrl(string id) {
		return GetParagraphUrl (GetIndexByID (id));
	}
	
	public string GetParagraphUrl(int paragraphIndex) {
		if (CheckIfParagraphExists (paragraphIndex)) {
			tmpText = paragraphs[paragraphIndex].url;
			if(tmpText == null) {
				Debugger.LogMedium ("Paragraph-url is null, returning ''");
				return string.Empty;
			} else {
				return tmpText;
			}
		} else {
			Debugger.LogLow("No paragraph found, returning url: ''");
			return string.Empty;
		}
	}
	
	public string GetParagraphPath(string id) {
		return GetParagraphPath (GetIndexByID (id));
	}
	
	public string GetParagraphPath(int paragraphIndex) {
		if (CheckIfParagraphExists (paragraphIndex)) {
			tmpText = paragraphs[paragraphIndex].path;
			if(tmpText == null) {
				Debugger.LogMedium ("Paragraph-path is null, returning ''");
				return string.Empty;
			} else {
				return tmpText;
			}
		} else {
			Debugger.LogLow("No paragraph found, returning path: ''");
			return string.Empty;
		}
	}
	
	public string GetParagraphEvent(string id) {
		return GetParagraphEvent (GetIndexByID (id));
	}
	
	public string GetParagraphEvent(int paragraphIndex) {
		if (CheckIfParagraphExists (paragraphIndex)) {
			tmpText = paragraphs[paragraphIndex].eventName;
			if(tmpText == null) {
				Debugger.LogMedium ("Paragraph-eventName is null, returning ''");
				return string.Empty;
			} else {
				return tmpText;
			}
		} else {
			Debugger.LogLow("No paragraph found, returning eventName: ''");
			return string.Empty;
		}
	}
	
	public Texture2D GetParagraphPicture(string id) {
		return GetParagraphPicture (GetIndexByID (id));
	}
	
	public Texture2D GetParagraphPicture(int paragraphIndex) {
		if (CheckIfParagraphExists (paragraphIndex)) {
			return paragraphs[paragraphIndex].GetPicture();
		} else {
			Debugger.LogLow("No paragraph found, returning empty picutre");
			// A missing paragraph gives a new 1x1 texture on each call.
			return new Texture2D(1,1);
		}
	}

	/// <summary>
	/// Paragraphs are deep-copied except for the shared emptyParagraph. Null appearances become an
	/// empty array. parentLanguageTerm and isCoreContent are not carried over; Connect sets the
	/// parent.
	/// </summary>
	public CoreLanguageTermContent CreateClone() {
		CoreLanguageTermContent clone = new CoreLanguageTermContent ();
		clone.name = name;
		clone.title = title;
		clone.titleNeedsEditing = titleNeedsEditing;
		clone.needsEditing = needsEditing;
		clone.modified = modified;
		clone.published = published;
		if (paragraphs != null) {
			clone.paragraphs = new CoreLanguageParagraphOld[paragraphs.Length];
			for (int i = 0; i < paragraphs.Length; i++) {
				clone.paragraphs[i] = paragraphs[i] == CoreLanguageParagraphOld.emptyParagraph ? CoreLanguageParagraphOld.emptyParagraph : paragraphs[i].CreateClone();
			}
		}
		int appearanceCount = appearances == null ? 0 : appearances.Length;
		clone.appearances = new CoreLanguageTermAppearance[appearanceCount];
		for (int i = 0; i < appearanceCount; i++) {
			clone.appearances[i] = appearances[i].CreateClone();
		}
		return clone;
	}
}
