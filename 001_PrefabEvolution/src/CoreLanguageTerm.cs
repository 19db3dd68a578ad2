/*
 * Picks one content of a term as sceneRelatedContent, for the current application and scene, and
 * forwards every paragraph getter to that content. Connect gives each content a back-link to its
 * term. RecalculateNeedsEditing sets the term's flag from its title and contents. CreateClone and
 * RestoreFromClone give a snapshot and a restore, and the restore picks the scene content again. A
 * shared emptyTerm stands for "no term".
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class CoreLanguageTerm {
	/// <summary>
	/// Created lazily by emptyTerm, then shared by every caller.
	/// </summary>
	static private CoreLanguageTerm _emptyTerm;

	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("title")]
	public string title;

	[XmlIgnore]
	public bool isCoreTerm;

	[XmlIgnore]
	public bool needsEditing;

	[XmlIgnore]
	public CoreLanguage language;

	[XmlAttribute("titleNeedsEditing")]
	public bool titleNeedsEditing = false;

	[XmlElement("Content")]
	public CoreLanguageTermContent[] contents = new CoreLanguageTermContent[0];

	/// <summary>
	/// Starts as the shared empty content, so the getters give defaults (TEXT, empty strings)
	/// before IdentifySceneRelatedContent runs; the code compares against it by reference.
	/// </summary>
	[XmlIgnore]
	public CoreLanguageTermContent sceneRelatedContent = CoreLanguageTermContent.emptyContent;

	static public CoreLanguageTerm emptyTerm
	{
		get 
		{ 
			if (_emptyTerm == null)
			{
				_emptyTerm = new CoreLanguageTerm();
			}
			return _emptyTerm; 
		}
	}

	/// <summary>
	/// If the title is flagged, or the actual language is English and the title starts with "#",
	/// the term and all of its contents are flagged and the contents are not asked. Otherwise every
	/// content recalculates, with no early exit, and the term is flagged if any content is.
	/// Example: English with title "#Intro" returns true and sets needsEditing on each content.
	/// </summary>
	public bool RecalculateNeedsEditing() {
		needsEditing = false;
		if (titleNeedsEditing || ( CoreLanguage.actualLanguage.name == "English" && !string.IsNullOrEmpty(title) && title.StartsWith("#"))) {
			needsEditing = true;

			//Also mark all contents
			foreach (CoreLanguageTermContent content in contents) {
				content.needsEditing = true;
			}
		} else {
			foreach (CoreLanguageTermContent content in contents) {
				if(content.RecalculateNeedsEditing()) {
					needsEditing = true;
				}
			}
		}
		return needsEditing;
	}

	/// <summary>
	/// Needs CoreSceneManager.currentScene for normal terms; core terms ignore the scene.
	/// </summary>
	public void IdentifySceneRelatedContent() {
		//Find and set sceneRelatedContent

		if (isCoreTerm) {
			//Core-term uses first Content
			if (contents.Length > 0) {
				sceneRelatedContent = contents [0];
				sceneRelatedContent.isCoreContent = true;
			} else {
				sceneRelatedContent = CoreLanguageTermContent.emptyContent;
				Debugger.LogMedium ("Core-term has no content; sceneRelatedContent set to emptyContent");
			}
		} else {
			//Normal term uses content based on current diorama and scene
			sceneRelatedContent = GetContent (CoreBase.applicationName, CoreSceneManager.currentScene.sceneName);
			// GetContent returns emptyContent only when there is neither an exact nor a default
			// match; then the first content is used. Example: contents "a" and "b" with no
			// matching appearance and no default gives "a".
			if (sceneRelatedContent == CoreLanguageTermContent.emptyContent) {
				if(contents.Length>0) {
					sceneRelatedContent = contents[0];
				} else {
					Debugger.LogMedium ("sceneRelatedContent set to emptyContent");
				}
			}
		}
	}

	/// <summary>
	/// Unlike the overload below, this gives null, not emptyContent, when no name matches.
	/// </summary>
	public CoreLanguageTermContent GetContent(string name) {
		foreach(CoreLanguageTermContent content in contents) {
			if(content.name == name) {
				return content;
			}
		}
		
		return null;
	}

	/// <summary>
	/// All contents are searched for an exact appearance before any default is considered; within
	/// each pass the first match in array order wins.
	/// </summary>
	public CoreLanguageTermContent GetContent(string diorama, string scene) {
		//Find exact match
		foreach(CoreLanguageTermContent content in contents) {
			if(content.ContainsAppearance(diorama,scene)) {
				return content;
			}
		}

		//Find default match (no specific appearance specified)
		foreach(CoreLanguageTermContent content in contents) {
			// A default is a content named "default" or one whose name is null or empty.
			if(content.name == "default" || string.IsNullOrEmpty(content.name)) {
				Debugger.LogHigh ("No content found of term '" + name + "' for diorama '" + diorama + "', scene '" + scene + "'; returning default Content");
				return content;
			}
		}

		Debugger.LogMedium ("No content found of term '" + name + "' for diorama '" + diorama + "', scene '" + scene + "'; returning emptyContent");
		return CoreLanguageTermContent.emptyContent;
	}

	/// <summary>
	/// A null contents array is skipped; otherwise each content's parentLanguageTerm is set to this
	/// term.
	/// </summary>
	public void Connect () {
		if (contents != null) {
			foreach (CoreLanguageTermContent content in contents) {
				content.Connect (this);
			}
		}
	}

	/// <summary>
	/// These getters give whatever sceneRelatedContent holds, so they change after each
	/// IdentifySceneRelatedContent or RestoreFromClone.
	/// </summary>
	public CoreLanguageParagraphType GetParagraphType(string id) {
		return sceneRelatedContent.GetParagraphType (id);
	}

	public CoreLanguageParagraphType GetParagraphType(int paragraphIndex) {
		return sceneRelatedContent.GetParagraphType (paragraphIndex);
	}
	
	public string GetParagraphText(string id) {
		return sceneRelatedContent.GetParagraphText (id);
	}
	
	public string GetParagraphText(int paragraphIndex) {
		return sceneRelatedContent.GetParagraphText (paragraphIndex);
	}
	
	public string GetParagraphUrl(string id) {
		return sceneRelatedContent.GetParagraphUrl (id);
	}
	
	public string GetParagraphUrl(int paragraphIndex) {
		return sceneRelatedContent.GetParagraphUrl (paragraphIndex);
	}
	
	public string GetParagraphPath(string id) {
		return sceneRelatedContent.GetParagraphPath (id);
	}
	
	public string GetParagraphPath(int paragraphIndex) {
		return sceneRelatedContent.GetParagraphPath (paragraphIndex);
	}
	
	public string GetParagraphEvent(string id) {
		return sceneRelatedContent.GetParagraphEvent (id);
	}
	
	public string GetParagraphEvent(int paragraphIndex) {
		return sceneRelatedContent.GetParagraphEvent (paragraphIndex);
	}

	
	public Texture2D GetParagraphPicture(string id) {
		return sceneRelatedContent.GetParagraphPicture (id);
	}
	
	public Texture2D GetParagraphPicture(int paragraphIndex) {
		return sceneRelatedContent.GetParagraphPicture (paragraphIndex);
	}

	/// <summary>
	/// Names keep array order and can include null for unnamed contents.
	/// </summary>
	public string[] GetContentNames() {
		int count = contents.Length;
		string[] names = new string[count];
		for(int i = 0; i < count; i++) {
			names[i] = contents[i].name;
		}
		return names;
	}

	/// <summary>
	/// Contents are cloned one by one, but the emptyContent sentinel is kept by reference.
	/// sceneRelatedContent is mapped by its index, so the clone points at its own copy and not at
	/// this term's.
	/// </summary>
	public CoreLanguageTerm CreateClone() {
		Debugger.LogLow ("creating clone");
		CoreLanguageTerm clone = new CoreLanguageTerm ();
		clone.name = name;
		clone.title = title;
		clone.isCoreTerm = isCoreTerm;
		clone.needsEditing = needsEditing;
		clone.titleNeedsEditing = titleNeedsEditing;
		int count = contents.Length;
		clone.contents = new CoreLanguageTermContent[count];
		for (int i = 0; i < count; i++) {
			clone.contents[i] = contents[i] == CoreLanguageTermContent.emptyContent ? CoreLanguageTermContent.emptyContent : contents[i].CreateClone ();
		}
		if (sceneRelatedContent != CoreLanguageTermContent.emptyContent) {
			int sceneRelatedIndex = Array.IndexOf (contents, sceneRelatedContent);
			if (sceneRelatedIndex != -1) {
				clone.sceneRelatedContent = clone.contents [sceneRelatedIndex];
			}
		}
		return clone;
	}

	/// <summary>
	/// The clone's contents array is taken by reference, not copied, so later edits through the
	/// clone reach this term. sceneRelatedContent is chosen again rather than copied.
	/// </summary>
	public void RestoreFromClone(CoreLanguageTerm clone) {
		Debugger.LogLow ("restoring from clone");
		name = clone.name;
		title = clone.title;
		isCoreTerm = clone.isCoreTerm;
		needsEditing = clone.needsEditing;
		titleNeedsEditing = clone.titleNeedsEditing;
		contents = clone.contents;
		IdentifySceneRelatedContent ();
	}
}
