/*
 * A serializable list of texts, written as a TextContainer root with one Text element per item.
 * Besides lookup and removal by guid and text search, it runs maintenance passes over all texts:
 * linking entries to their text, normalizing line endings, and recomputing each text's
 * current-language entry. Its clean-up drops empty texts and duplicate guids and logs duplicate or
 * overlapping content. Lookups are linear scans, and the clean-up comparisons grow with the square
 * of the number of texts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("TextContainer")]
public class CoreLanguageTextContainer
{
	[XmlElement("Text")]
	public List<CoreLanguageText> texts = new List<CoreLanguageText>();

	public void Add(CoreLanguageText text)
	{
		texts.Add(text);
	}

	public CoreLanguageText AddNewText(string text = null)
	{
		CoreLanguageText newText = new CoreLanguageText(text);

		texts.Add(newText);

		return newText;
	}

	public CoreLanguageText AddNewText(string guid, string text)
	{
		var newText = AddNewText(text);

		if (!string.IsNullOrEmpty(guid))
		{
			// A null or empty guid keeps whatever guid the new text already has.
			newText.guid = guid;
		}

		return newText;
	}

	public CoreLanguageText GetTextByGuid(string guid)
	{
		// A guid without content matches nothing; otherwise the first text with that guid is
		// returned.
		if (StringSupplier.HasContent(guid))
		{
			foreach (CoreLanguageText text in texts)
			{
				if (text.guid == guid)
				{
					return text;
				}
			}
		}

		return null;
	}

	public List<CoreLanguageTextEntry> SearchForTextEntries(string searchString, bool caseSensitive, bool searchOnlyInCurrentLanguage)
	{
		List<CoreLanguageTextEntry> res = new List<CoreLanguageTextEntry>();

		// Lowered once here; in the all-languages branch each text lowers it again, which leaves
		// it unchanged.
		if (!caseSensitive)
		{
			searchString = searchString.ToLower();
		}

		if (searchOnlyInCurrentLanguage)
		{
			// These branches read each text's current-language entry, which creates one where
			// missing.
			if (caseSensitive)
			{
				foreach (CoreLanguageText text in texts)
				{
					if (text.currentTextContent.IndexOf(searchString) != -1)
					{
						res.Add(text.currentLanguageEntry);
					}
				}
			}
			else
			{
				foreach (CoreLanguageText text in texts)
				{
					if (text.currentTextContent.ToLower().IndexOf(searchString) != -1)
					{
						res.Add(text.currentLanguageEntry);
					}
				}
			}
		}
		else
		{
			foreach (CoreLanguageText text in texts)
			{
				var r = text.SearchForTextEntries(searchString, caseSensitive);

				if (r.Count > 0)
				{
					res.AddRange(r);
				}
			}
		}

		return res;
	}

	public bool RemoveTextByGuid(string guid)
	{
		if (StringSupplier.HasContent(guid))
		{
			// Iterates a copy so removing from texts does not disturb the enumeration; only the
			// first match is removed.
			CoreLanguageText[] ctexts = texts.ToArray();
			foreach (CoreLanguageText text in ctexts)
			{
				if (text.guid == guid)
				{
					return texts.Remove(text);
				}
			}
		}

		return false;
	}

	public int RemoveAllTextsByGuid(string guid)
	{
		int removed = 0;

		if (StringSupplier.HasContent(guid))
		{
			// Removes every text with the guid and returns how many went, zero for a guid without
			// content.
			CoreLanguageText[] ctexts = texts.ToArray();
			foreach (CoreLanguageText text in ctexts)
			{
				if (text.guid == guid)
				{
					if (texts.Remove(text))
					{
						removed++;
					}
				}
			}
		}

		return removed;
	}

	public void ConnectAllTexts()
	{
		// Links entries to their texts, normalizes line endings, then caches each text's
		// current-language entry.
		foreach (CoreLanguageText text in texts)
		{
			text.Connect();
		}

		ConvertAllLineEndingsToEnvironment();

		ComputeAllTextEntriesForCurrentLanguage();
	}

	public void CleanUpAllTexts(bool removeEmptyContent = true, bool searchForDuplicatesByGuid = true, bool searchForDuplicatesByContent = true, bool searchForOverlaps = true)
	{
		Debug.LogFormat(DebugSupplier.GetMessage("Cleaning up texts", DebugType.INFO, DebugImportance.HIGH));

		List<CoreLanguageText> txs = new List<CoreLanguageText>();

		int removed = 0;

		// Every text is cleaned, dropping its empty entries, even when removeEmptyContent is
		// false; that flag only decides whether texts left with no entries are removed.
		foreach (CoreLanguageText text in texts)
		{
			if (text.CleanUp() && removeEmptyContent)
			{
				removed++;
			}
			else
			{
				txs.Add(text);
			}
		}

		if (removed > 0)
		{
			Debug.LogFormat(DebugSupplier.GetMessage("Removed " + removed + " empty texts", DebugType.NEUTRAL, DebugImportance.HIGH));
		}

		if (searchForDuplicatesByGuid)
		{
			texts.Clear();

			CoreLanguageText ft, st;

			// For each text, the first later text with the same guid decides: equal content drops
			// this earlier copy and keeps the later one, different content logs a warning and
			// keeps both. For example, with A1, B, A2 where A1 equals A2, texts becomes B, A2.
			for (int i = 0; i < txs.Count; i++)
			{
				ft = txs[i];

				bool handled = false;

				for (int j = i + 1; j < txs.Count; j++)
				{
					st = txs[j];

					if (ft.guid == st.guid)
					{
						if (ft.EqualsByContent(st))
						{
							Debug.LogFormat(DebugSupplier.GetMessage("Text found twice (same guid) with same content. Removing duplicate. (guid: " + ft.guid + ")", DebugType.NEUTRAL, DebugImportance.NONE));

							handled = true;

							break;
						}
						else
						{
							Debug.LogWarningFormat(DebugSupplier.GetMessage("Text found twice (same guid) with different content. This needs to be fixed manually. (guid: " + ft.guid + ")", DebugType.WARNING, DebugImportance.HIGH));

							break;
						}
					}
				}

				if (handled)
				{
					continue;
				}

				texts.Add(ft);
			}
		}
		else
		{
			// Without the guid pass, texts becomes the very list built above.
			texts = txs;
		}

		// The content and overlap passes scan the list from the first step and only log; they
		// change nothing.
		if (searchForDuplicatesByContent)
		{
			CoreLanguageText ft, st;

			for (int i = 0; i < txs.Count; i++)
			{
				ft = txs[i];

				for (int j = i + 1; j < txs.Count; j++)
				{
					st = txs[j];

					if (ft.EqualsByContent(st))
					{
						Debug.LogWarningFormat("{0}", DebugSupplier.GetMessage("Two texts found with the same content but different guids. This needs to be fixed manually. (guids: " + ft.guid + ", " + st.guid + "). text: " + ft.currentTextContent, DebugType.WARNING, DebugImportance.MEDIUM));

						DebugSupplier.BeginTab();

						ft.GetInfo();
						st.GetInfo();

						DebugSupplier.EndTab();
					}
				}
			}
		}

		if (searchForOverlaps)
		{
			CoreLanguageText ft, st;

			for (int i = 0; i < txs.Count; i++)
			{
				ft = txs[i];

				for (int j = i + 1; j < txs.Count; j++)
				{
					st = txs[j];

					if (ft.OverlapsWith(st))
					{
						Debug.LogFormat(DebugSupplier.GetMessage("Two texts found with overlapping content. (guids: " + ft.guid + ", " + st.guid + ")", DebugType.INFO, DebugImportance.LOW));

						DebugSupplier.BeginTab();

						ft.GetInfo();
						st.GetInfo();

						DebugSupplier.EndTab();
					}
				}
			}
		}
	}

	public void ConvertAllLineEndingsToEnvironment()
	{
		foreach (CoreLanguageText text in texts)
		{
			text.ConvertLineEndingsToEnvironment();
		}
	}

	public void ComputeAllTextEntriesForCurrentLanguage()
	{
		foreach (CoreLanguageText text in texts)
		{
			text.ComputeTextEntryForCurrentLanguage();
		}
	}
}
