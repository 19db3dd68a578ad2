/*
 * A translatable text, identified by a guid, keeps one entry per language and a cached entry for
 * the current language. The static members forward to one shared global container, which the
 * language system recomputes, snapshots and restores. Two counters track state: version rises on
 * author edits, and an entry whose version equals its text's version counts as current, while
 * internVersion rises on every edit. Reading content for a language that has no entry creates one,
 * seeded from the fallback language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class CoreLanguageText : GuidObject
{
	static CoreLanguageTextContainer globalContainer = new CoreLanguageTextContainer();

	public static CoreLanguageText GetTextByGuid(string guid)
	{
		return globalContainer.GetTextByGuid(guid);
	}

	public static List<CoreLanguageTextEntry> SearchForTextEntries(string searchString, bool caseSensitive, bool searchOnlyInCurrentLanguage)
	{
		return globalContainer.SearchForTextEntries(searchString, caseSensitive, searchOnlyInCurrentLanguage);
	}

	public static CoreLanguageTextContainer CreateContainer()
	{
		// The new list holds the same text objects, so later edits to those texts show through the
		// copy.
		CoreLanguageTextContainer container = new CoreLanguageTextContainer
		{
			texts = new List<CoreLanguageText>(globalContainer.texts)
		};

		return container;
	}

	public static void SetTexts(IEnumerable<CoreLanguageText> collection)
	{
		// Replaces the list with a copy of the given collection, so the caller's collection is not
		// shared.
		globalContainer.texts = new List<CoreLanguageText>(collection);
	}

	public static void ConnectAllTexts()
	{
		globalContainer.ConnectAllTexts();
	}

	public static void CleanUpAllTexts(bool removeEmptyContent = true, bool searchForDuplicatesByGuid = true, bool searchForDuplicatesByContent = true)
	{
		globalContainer.CleanUpAllTexts(removeEmptyContent, searchForDuplicatesByGuid, searchForDuplicatesByContent);
	}

	public static void ConvertAllLineEndingsToEnvironment()
	{
		globalContainer.ConvertAllLineEndingsToEnvironment();
	}

	public static void ComputeAllTextEntriesForCurrentLanguage()
	{
		globalContainer.ComputeAllTextEntriesForCurrentLanguage();
	}

	public CoreLanguageText()
	{
		// The XML deserializer uses this constructor; texts it builds join the global container
		// only while the language system is loading packages.
		if (CoreLanguageSystem.autoIntergrateDeserializedContent)
		{
			globalContainer.texts.Add(this);
		}
	}

	public CoreLanguageText(string text)
	{
		// This constructor always registers the text; content is set only when non-empty, through
		// the author or translator path chosen by CoreLanguageSystem.isAuthor.
		globalContainer.texts.Add(this);

		if (!string.IsNullOrEmpty(text))
		{
			currentTextContent = text;
		}
	}

	[XmlAttribute("v")]
	public int version = -1;//version of the default language content (iterated whenever a new default language content is created, and set whenever a new translation is created)

	[XmlAttribute("i")]
	public int internVersion = -1;//interal serializable version (even iterated whenever a new translation is created, to track editing)

	[XmlElement("Entry")]
	public List<CoreLanguageTextEntry> entries = new List<CoreLanguageTextEntry>();

	CoreLanguageTextEntry _currentLanguageEntry = null;

	[XmlIgnore]
	public CoreLanguageTextEntry currentLanguageEntry
	{
		get
		{
			// Recomputes when no entry is cached or the language changed since; computing creates
			// a missing entry, so merely reading content adds an entry for the current language to
			// entries.
			if (_currentLanguageEntry == null || _currentLanguageEntry.languageID != CoreLanguageSystem.currentLanguage.id)
			{
				ComputeTextEntryForCurrentLanguage();
			}

			return _currentLanguageEntry;
		}
	}

	[XmlIgnore]
	public bool isEmpty
	{
		get
		{
			return entries.Count == 0;
		}
	}

	[XmlIgnore]
	public string currentTextContent
	{
		get
		{
			return currentLanguageEntry.text;
		}

		set
		{
			if (CoreLanguageSystem.isAuthor)
			{
				SetAuthorEntry(value);
			}
			else
			{
				SetTranslatorEntry(value, false);
			}
		}
	}

	public void Connect()
	{
		// Gives each deserialized entry a reference back to this text.
		foreach (CoreLanguageTextEntry entry in entries)
		{
			entry.parentText = this;
		}
	}

	public void ComputeTextEntryForCurrentLanguage()
	{
		// Creates the entry when missing, treating it as an author entry while authoring.
		_currentLanguageEntry = GetEntry(CoreLanguageSystem.currentLanguage.id, true, CoreLanguageSystem.isAuthor);
	}

	public void ConvertLineEndingsToEnvironment()
	{
		foreach (CoreLanguageTextEntry entry in entries)
		{
			entry.text = StringSupplier.ConvertLineEndingsToEnvironment(entry.text);
		}
	}

	public List<CoreLanguageTextEntry> SearchForTextEntries(string searchString, bool caseSensitive)
	{
		List<CoreLanguageTextEntry> res = new List<CoreLanguageTextEntry>();

		if (caseSensitive)
		{
			foreach (CoreLanguageTextEntry entry in entries)
			{
				if (entry != null && entry.text != null && entry.text.IndexOf(searchString) != -1)
				{
					res.Add(entry);
				}
			}
		}
		else
		{
			// The search string and each entry text are lowercased, so matching ignores case.
			searchString = searchString.ToLower();

			foreach (CoreLanguageTextEntry entry in entries)
			{
				if (entry != null && entry.text != null && entry.text.ToLower().IndexOf(searchString) != -1)
				{
					res.Add(entry);
				}
			}
		}

		return res;
	}

	public CoreLanguageTextEntry GetEntry(CoreLanguageID languageID, bool createIfNotFound = true, bool createAsAuthor = true)
	{
		foreach (CoreLanguageTextEntry entry in entries)
		{
			if (entry.languageID == languageID)
			{
				return entry;
			}
		}

		if (createIfNotFound)
		{
			// Author creation, or creation on a text with no entries, first raises the text's
			// version, so the new entry matches it and every older entry falls behind; otherwise
			// the entry takes the version unchanged. Example: at version 3 with no German entry,
			// translator mode gives German version 3 and the text stays 3, while author mode makes
			// both 4 and leaves older entries at 3.
			CoreLanguageTextEntry newEntry = new CoreLanguageTextEntry
			{
				languageID = languageID,
				text = null,
				version = (createAsAuthor || isEmpty) ? ++version : version
			};

			//set text to fallback
			if (languageID != CoreLanguageSystem.fallbackLanguage.id)
            {
				// Passing false keeps this lookup from creating a fallback entry; when the
				// fallback language has no entry the new text stays null.
				CoreLanguageTextEntry fallbackEntry = GetEntry(CoreLanguageSystem.fallbackLanguage.id, false);

				if (fallbackEntry != null)
				{
					newEntry.text = fallbackEntry.text;
				}
			}

			entries.Add(newEntry);

			return newEntry;
		}

		return null;
	}

	public CoreLanguageTextEntry SetAuthorEntry(string text)
	{
		// Reading the property first makes sure the cached field holds the current language's
		// entry before it is used directly below.
		currentLanguageEntry.text = text;

		// The text's version rises and this entry takes it, so other language entries keep the old
		// number. Example: at version 2 an author edit gives text and entry 3, other entries
		// remain 2.
		_currentLanguageEntry.version = ++version;
		_currentLanguageEntry.internVersion++;

		internVersion++;

		return _currentLanguageEntry;
	}

	public CoreLanguageTextEntry SetTranslatorEntry(string text, bool setAsTranslated)
	{
		currentLanguageEntry.text = text;

		// Only a confirmed translation takes the text's version and so counts as current;
		// otherwise the entry keeps its old version while its text changes.
		if (setAsTranslated)
		{
			_currentLanguageEntry.version = version;
		}

		_currentLanguageEntry.internVersion++;

		internVersion++;

		return _currentLanguageEntry;
	}

	public bool CleanUp()
	{
		// Line endings are normalized before the emptiness check; entries with null or empty text
		// are dropped, and the result tells whether none are left.
		ConvertLineEndingsToEnvironment();

		int removed = 0;

		List<CoreLanguageTextEntry> ents = new List<CoreLanguageTextEntry>();

		foreach (CoreLanguageTextEntry entry in entries)
		{
			if (string.IsNullOrEmpty(entry.text))
			{
				removed++;
			}
			else
			{
				ents.Add(entry);
			}
		}

		if (removed > 0 && DebugSupplier.shouldLog)
		{
			Debug.LogFormat(DebugSupplier.GetMessage("Removed " + removed + " empty entries from text", DebugType.NEUTRAL, DebugImportance.LOW));
		}

		entries = ents;

		return entries.Count == 0;
	}

	public virtual bool OverlapsWith(CoreLanguageText text)
	{
		// Two empty texts never overlap.
		if (isEmpty && text.isEmpty)
		{
			return false;
		}

		foreach (CoreLanguageTextEntry ourEntry in entries)
		{
			// Only entries at their text's current version are compared, and the other text's
			// entry for that language must also be current and hold identical text.
			if (ourEntry.version == version)
			{
				CoreLanguageTextEntry overlapEntry = text.GetEntry(ourEntry.languageID, false);

				if (overlapEntry != null && overlapEntry.version == text.version && ourEntry.text == overlapEntry.text)
				{
					return true;
				}
			}
		}

		return false;
	}

	public virtual bool EqualsByContent(CoreLanguageText text)
	{
		// Two empty texts are never equal, and different entry counts differ at once; versions are
		// not compared, only language and text.
		if ((isEmpty && text.isEmpty) || entries.Count != text.entries.Count)
		{
			return false;
		}

		foreach (CoreLanguageTextEntry ourEntry in entries)
		{
			CoreLanguageTextEntry overlapEntry = text.GetEntry(ourEntry.languageID, false);

			// Every language must be present in both with the same text; with equal counts, a
			// language missing on one side makes the texts differ.
			if (overlapEntry == null || ourEntry.text != overlapEntry.text)
			{
				return false;
			}
		}

		return true;
	}

	public CoreLanguageTextEntry SetAuthorEntry(CoreLanguageID languageID, string text)
	{
		// Unlike GetEntry, a missing entry is created here without copying fallback text.
		CoreLanguageTextEntry entry = GetEntry(languageID, false);

		if (entry == null)
		{
			entry = new CoreLanguageTextEntry
			{
				languageID = languageID
			};

			entries.Add(entry);
		}

		// Raises the text's version so this entry is above every other entry until others are
		// marked translated.
		entry.version = ++version;
		entry.text = text;
		entry.internVersion++;

		internVersion++;

		return entry;
	}

	public CoreLanguageTextEntry SetTranslatorEntry(CoreLanguageID languageID, string text, bool setAsTranslated)
	{
		CoreLanguageTextEntry entry = GetEntry(languageID, false);

		if (entry == null)
		{
			entry = new CoreLanguageTextEntry
			{
				languageID = languageID
			};

			entries.Add(entry);
		}

		// Without setAsTranslated the entry keeps its previous version, -1 for a newly created
		// one.
		if (setAsTranslated)
		{
			entry.version = version;
		}

		entry.text = text;
		entry.internVersion++;

		internVersion++;

		return entry;
	}

	public void GetInfo()
	{
		// Reading currentTextContent may create an entry for the current language; the paragraphs
		// referring to this guid are then logged one tab deeper.
		Debug.LogFormat("{0}", DebugSupplier.GetMessage("<b>TEXT</b> - guid: <i>" + guid + "</i>, currentContent: <i>" + currentTextContent + "</i>", DebugType.NEUTRAL, DebugImportance.NONE));

		var pList = CoreLanguageParagraph.GetParagraphsByTextGuid(guid);

		DebugSupplier.BeginTab();

		foreach (CoreLanguageParagraph p in pList)
		{
			p.GetInfo();
		}

		DebugSupplier.EndTab();
	}
}
