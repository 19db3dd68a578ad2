/*
 * Drives a UI Text from one of four sources: plain text, a language term resolved by guid or by
 * article and paragraph ids, a combined string with embedded <term> tags, or nothing at all.
 * Property setters and the Set methods store the source data and call ReloadTerm or UpdateText
 * when the active mode is affected. ReloadTerm resolves term content; UpdateText then picks the
 * string for the mode, sizes the font, converts it for right-to-left languages if needed, and
 * writes it to the field. Setters that have run Start join a static list so all of them can be
 * refreshed together. OnEnable migrates obsolete flags to textType before the first reload.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;

[ExecuteInEditMode]
public class CoreUITextSetter : MonoBehaviour {

	/// <summary>
	/// With DONT_CHANGE, UpdateText only clears processedText and never calls SetText, so the field
	/// keeps whatever text it already has.
	/// </summary>
	public enum TextType {
		DONT_CHANGE,
		TEXT, 
		TERM,
		COMBINED
	}

	/// <summary>
	/// Holds each setter that has run Start. Entries leave in OnDestroy or, once their textField is
	/// gone, in RemoveUnusedSetter.
	/// </summary>
	public static List<CoreUITextSetter> allSetter = new List<CoreUITextSetter>();
	/// <summary>
	/// Rebuilds the list, keeping only entries whose textField still compares unequal to null; a
	/// destroyed Unity object compares equal to null.
	/// </summary>
	private static void RemoveUnusedSetter () {
		List<CoreUITextSetter> newSetterList = new List<CoreUITextSetter>();
		for (int i = 0; i < allSetter.Count; i++) {
			if (allSetter[i].textField != null) {
				newSetterList.Add(allSetter[i]);
			}
		}
		allSetter = newSetterList;
	}

	/// <summary>
	/// Re-renders every registered setter from its already resolved text without looking anything
	/// up again. ReloadAllTerms also re-resolves and prunes first.
	/// </summary>
	public static void UpdateAllSetter () {
		for (int i = 0; i < allSetter.Count; i++) {
			allSetter[i].UpdateText();
		}
	}

	/// <summary>
	/// Prunes entries without a textField, then re-resolves and re-renders each remaining setter's
	/// term or combined text.
	/// </summary>
	public static void ReloadAllTerms() {
		RemoveUnusedSetter();
		for (int i = 0; i < allSetter.Count; i++) {
			allSetter[i].ReloadTerm();
		}
	}

	[SerializeField] private bool foldOutTermDetails;
	[SerializeField] private bool obsoleteValuesConverted;

	/// <summary>
	/// Only read when OnEnable migrates old serialized data, and kept in step by the textType
	/// setter; true corresponds to TERM.
	/// </summary>
	[SerializeField]
	[Obsolete("useLanguageTerm is deprecated, please use textType instead.")]
	private bool _useLanguageTerm;


	/// <summary>
	/// Kept in step by the textType setter; OnEnable turns a true value into DONT_CHANGE.
	/// </summary>
	[Obsolete("useOriginalText is deprecated, please use textType instead.")]
	public bool useOriginalText;

	[SerializeField]
	private TextType _textType = TextType.TEXT;

	/// <summary>
	/// Setting also updates both obsolete flags. ReloadTerm runs only when the mode actually
	/// changes, and it acts only for TERM and COMBINED, so switching to TEXT or DONT_CHANGE does
	/// not re-render here.
	/// </summary>
	public TextType textType {
		get {
			return _textType;
		}
		set {
			bool hasChanged = _textType != value;

			_useLanguageTerm = value == TextType.TERM;
			useOriginalText = value == TextType.DONT_CHANGE;

			_textType = value;

			if (hasChanged) {
				ReloadTerm();
			}
		}
	}

	/// <summary>
	/// Maps true to TERM and false to TEXT through the textType setter, then re-renders even if
	/// nothing changed.
	/// </summary>
	public bool useLanguageTerm {
		get {
			return _useLanguageTerm;
		}
		set {
			_useLanguageTerm = value;
			textType = value ? TextType.TERM : TextType.TEXT;
			UpdateText();
		}
	}

	public bool useLayoutScaler;
	public int layoutScalerIndex;
	/// <summary>
	/// Multiplies the base text size before the int cast. For example, base 15 with multiplier 1.5
	/// gives 22.5, which truncates to font size 22.
	/// </summary>
	public float _sizeMulti = 1;
	public float sizeMulti {
		get {
			return _sizeMulti;
		}
		set {
			_sizeMulti = value;
			UpdateText();
		}
	}

	public Text textField;
	public InputField inputField;
	public RectTransform rectTransform;
	/// <summary>
	/// When true, right-to-left conversion is skipped, and text is written to the field only
	/// outside play mode.
	/// </summary>
	public bool isInputText;
	/// <summary>
	/// Makes UpdateText use best-fit sizing, with the scaled size as the maximum and 0 as the
	/// minimum.
	/// </summary>
	public bool setBestFitSize;

	/// <summary>
	/// Pixel width measured in Start and refreshed in Update while right-to-left is active. It
	/// feeds the line-width estimate passed to RTL.GetText.
	/// </summary>
	private float width;
	// old alignment is used to handle right-to-left changes
	private TextAnchor origAlignment;
	/// <summary>
	/// Guards the alignment restore in UpdateText until Awake has captured a real value.
	/// </summary>
	private bool origAlignmentEstimated;

	private string _processedText;
	/// <summary>
	/// Last string produced by UpdateText: empty for DONT_CHANGE, the converted string for
	/// right-to-left, otherwise the source text unchanged.
	/// </summary>
	public string processedText {
		get {
			return _processedText;
		}
	}

	[SerializeField]
	private string _text;
	/// <summary>
	/// The value is always stored, but the field re-renders only in TEXT mode and only when the
	/// value differs.
	/// </summary>
	public string text {
		get {
			return _text;
		}
		set {
			bool hasChanged = textType == TextType.TEXT && _text != value;
			_text = value;
			if (hasChanged) {
				UpdateText();
			}
		}
	}
	/// <summary>
	/// Switches to TEXT by writing the backing fields directly, so no ReloadTerm runs. It
	/// re-renders only if the mode or the text differs.
	/// </summary>
	public void SetNormalText (string text) {
		useOriginalText = false;
		_useLanguageTerm = false;
		if (textType != TextType.TEXT || _text != text) {
			_text = text;
			_textType = TextType.TEXT;
			UpdateText();
		}
	}

	/// <summary>
	/// Resolved content for TERM mode, filled by ReloadTermIntern; it is "[]" when no text is
	/// found.
	/// </summary>
	private string languageTermText;

	// highest priority is guid, but it is not interpretable by humans
	// so term id should be serialized too 
	// and if term not found, textGuid should be ignored

	// text guids normally don't change, but when a text guid is accidentally removed,
	// fallback has to be be paragraphID (if it is set), 
	// otherwise the index of the paragraph should be used
	// term ids don't have to be unique, so a term can have more than one paragraph
	// the setter should be able to differ that 
	// (with useLanguageTermTitle - useLanguageTermParagraphID - languageTermParagraphIndex)

	[SerializeField]
	private string _textGuid;
	/// <summary>
	/// In TERM mode a changed guid triggers a reload, and ReloadTermIntern then drops the cached
	/// text whose guid no longer matches.
	/// </summary>
	public string textGuid {
		get {
			return _textGuid;
		}
		set {
			bool hasChanged = textType == TextType.TERM && _textGuid != value;
			_textGuid = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}
	/// <summary>
	/// Cached resolved text. ReloadTermIntern reuses it only while its guid equals _textGuid.
	/// </summary>
	private CoreLanguageText coreLanguageText;

	[SerializeField]
	private string _termID;
	/// <summary>
	/// A changed id reloads only in TERM mode. It affects the result only when _textGuid is empty
	/// or unknown, because the cached text and the guid are tried before GetTextByIds.
	/// </summary>
	public string termID {
		get {
			return _termID;
		}
		set {
			bool hasChanged = textType == TextType.TERM && _termID != value;
			_termID = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}

	[SerializeField]
	private bool _useLanguageTermTitle;
	public bool useLanguageTermTitle {
		get {
			return _useLanguageTermTitle;
		}
		set {
			bool hasChanged = textType == TextType.TERM && _useLanguageTermTitle != value;
			_useLanguageTermTitle = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}

	[SerializeField]
	private bool _useLanguageTermParagraphID = true;
	/// <summary>
	/// This flag only matters outside title mode, so only then does a change reload.
	/// </summary>
	public bool useLanguageTermParagraphID {
		get {
			return _useLanguageTermParagraphID;
		}
		set {
			bool hasChanged = textType == TextType.TERM && !_useLanguageTermTitle && _useLanguageTermParagraphID != value;
			_useLanguageTermParagraphID = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}

	[SerializeField]
	private int _languageTermParagraphIndex;
	/// <summary>
	/// Used only when neither title mode nor paragraph-id mode is set, and the reload condition
	/// checks exactly that.
	/// </summary>
	public int languageTermParagraphIndex {
		get {
			return _languageTermParagraphIndex;
		}
		set {
			bool hasChanged = textType == TextType.TERM && !_useLanguageTermTitle && !_useLanguageTermParagraphID && _languageTermParagraphIndex != value;
			_languageTermParagraphIndex = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}

	[SerializeField]
	private string _languageTermParagraphID;
	/// <summary>
	/// Used only in paragraph-id mode outside title mode.
	/// </summary>
	public string languageTermParagraphID {
		get {
			return _languageTermParagraphID;
		}
		set {
			bool hasChanged = textType == TextType.TERM && !_useLanguageTermTitle && _useLanguageTermParagraphID && _languageTermParagraphID != value;
			_languageTermParagraphID = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}

	[SerializeField]
	private int textGuidUsedByInstancesCount;

	/// <summary>
	/// Selects the title of article termID and clears _textGuid. ReloadTermIntern then resolves
	/// through GetTextByIds, which stores the guid it finds. Nothing happens if this title is
	/// already selected in TERM mode.
	/// </summary>
	public void SetTermText (string termID) {
		_useLanguageTerm = true;
		useOriginalText = false;
		if (textType != TextType.TERM || !_useLanguageTermTitle || _termID != termID) {
			_useLanguageTermTitle = true;
			_termID = termID;
			_textGuid = null;
			_textType = TextType.TERM;
			ReloadTerm();
		}
	}

	/// <summary>
	/// Selects a paragraph by its position in the article, turning off title and paragraph-id mode.
	/// </summary>
	public void SetTermText (string termID, int paragraphIndex) {
		_useLanguageTerm = true;
		useOriginalText = false;
		if (textType != TextType.TERM || _useLanguageTermTitle || _termID != termID || _useLanguageTermParagraphID || _languageTermParagraphIndex != paragraphIndex) {
			_useLanguageTermTitle = false;
			_useLanguageTermParagraphID = false;
			_termID = termID;
			_languageTermParagraphIndex = paragraphIndex;
			_textGuid = null;
			_textType = TextType.TERM;
			ReloadTerm();
		}
	}

	/// <summary>
	/// Selects a paragraph by its id. If no article has termID, GetTextByIds falls back to a global
	/// paragraph lookup by this id.
	/// </summary>
	public void SetTermText (string termID, string paragraphID) {
		_useLanguageTerm = true;
		useOriginalText = false;
		if (textType != TextType.TERM || _useLanguageTermTitle || _termID != termID || !_useLanguageTermParagraphID || _languageTermParagraphID != paragraphID) {
			_useLanguageTermTitle = false;
			_useLanguageTermParagraphID = true;
			_termID = termID;
			_languageTermParagraphID = paragraphID;
			_textGuid = null;
			_textType = TextType.TERM;
			ReloadTerm();
		}
	}

	// fills termID, useLanguageTermTitle, useLanguageTermParagraphID & languageTermParagraphID by terms that uses that TextGuid
	public void ComputeIdsByGuid (int selectIndex = 0) {
		textGuidUsedByInstancesCount = 0;
		coreLanguageText = CoreLanguageText.GetTextByGuid(_textGuid);
		// If the guid matches no text, only the count is reset to 0 and the ids are left as they
		// were.
		if (coreLanguageText != null) {
			List<CoreLanguageArticle> articles = CoreLanguageArticle.GetArticlesByTitleGuid(_textGuid);
			List<CoreLanguageParagraph> paragraphs = CoreLanguageParagraph.GetParagraphsByTextGuid(_textGuid);
			List<CoreLanguageParagraph> unlinkedParagraphs = new List<CoreLanguageParagraph>();
			List<CoreLanguageArticle> foundArticlesByParagraph = new List<CoreLanguageArticle>();
			foreach (CoreLanguageParagraph p in paragraphs) {
				List<CoreLanguageArticle> articlesWithParagraph = CoreLanguageArticle.GetArticlesByParagraphGuid(p.guid);
				if (articlesWithParagraph.Count == 0) {
					unlinkedParagraphs.Add(p);
				} else {
					foundArticlesByParagraph.AddRange(articlesWithParagraph);
				}
			}

			textGuidUsedByInstancesCount = articles.Count + unlinkedParagraphs.Count + foundArticlesByParagraph.Count;

			// reset ids if textGuid is wrong
			_termID = null;
			_languageTermParagraphID = null;
			_languageTermParagraphIndex = 0;
			_useLanguageTermTitle = false;
			_useLanguageTermParagraphID = true;
			// --- 

			selectIndex = Mathf.Clamp(selectIndex, 0, textGuidUsedByInstancesCount+1);

			int tgI = 0;
			foreach (CoreLanguageArticle article in articles) {
				if (tgI++ <= selectIndex) {
					_termID = article.id;
					_useLanguageTermTitle = true;
					_languageTermParagraphID = null;
					_languageTermParagraphIndex = 0;
				}
			}

			foreach (CoreLanguageArticle article in foundArticlesByParagraph) {
				// The article id is taken before its paragraphs are checked. Only paragraphs
				// linked to this guid advance the counter, and each is recorded by its id when it
				// has one, otherwise by its position pgI.
				if (tgI <= selectIndex) {
					_termID = article.id;
					_useLanguageTermTitle = false;
					int pgI = 0;
					foreach (CoreLanguageParagraph p in article.paragraphs) {
						if (p.linkedText.guid == _textGuid) {
							if (tgI++ <= selectIndex) {
								if (StringSupplier.HasContent(p.id)) {
									_useLanguageTermParagraphID = true;
									_languageTermParagraphID = p.id;
									_languageTermParagraphIndex = 0;
								} else {
									_useLanguageTermParagraphID = false;
									_languageTermParagraphID = null;
									_languageTermParagraphIndex = pgI;
								}
							}
						}
						pgI++;
					}
				}
			}

			// Paragraphs outside any article have no term id, so only their paragraph id can
			// locate them later.
			foreach (CoreLanguageParagraph p in unlinkedParagraphs) {
				if (tgI++ <= selectIndex) {
					_termID = null;
					_useLanguageTermParagraphID = true;
					_useLanguageTermTitle = false;
					_languageTermParagraphIndex = 0;
					_languageTermParagraphID = p.id;
				}
			}
		}
	}

	// returns if text was found by term ids
	// sets coreLanguageText and _textGuid
	public bool GetTextByIds () {
		// The article is looked up first. Without it, only paragraph-id mode can recover, through
		// a global paragraph lookup, because an index needs an article to index into. Each success
		// stores the text and its guid so later reloads go by guid; each failure leaves both
		// untouched and returns false.
		CoreLanguageArticle article = CoreLanguageArticle.GetArticleById(_termID);
		if (article == null) {
			if (_useLanguageTermParagraphID) {
				CoreLanguageParagraph p = CoreLanguageParagraph.GetParagraphById(_languageTermParagraphID);
				if (p == null) {
					Debug.LogErrorFormat(DebugSupplier.GetMessage("not found by article id (" + _termID + ") or paragraph id (" + _languageTermParagraphID + ")", DebugType.FAIL, DebugImportance.MEDIUM));
				} else if (p.linkedText == null) {
					Debug.LogFormat(DebugSupplier.GetMessage("found by article id (" + _termID + ") and paragraph id (" + _languageTermParagraphID + ") but the linked text is null" + _textGuid, DebugType.FAIL, DebugImportance.MEDIUM));
				} else {
					coreLanguageText = p.linkedText;
					_textGuid = coreLanguageText.guid;
					Debug.LogFormat(DebugSupplier.GetMessage("possibly found (not by article id (" + _termID + ") but by paragraph id (" + _languageTermParagraphID + ") - new guid: " + _textGuid, DebugType.SUCCESS, DebugImportance.LOW));
					Debug.LogWarningFormat(DebugSupplier.GetMessage("^ please recheck if this is correct!", DebugType.WARNING, DebugImportance.MEDIUM));
					return true;
				}
			} else {
				Debug.LogErrorFormat(DebugSupplier.GetMessage("not found by article id (" + _termID + ") and paragraph id because it is set to index", DebugType.FAIL, DebugImportance.MEDIUM));
			}
		} else {
			if (_useLanguageTermTitle) {
				// An article without a title falls through to return false without logging.
				if (article.title == null) {
				} else {
					coreLanguageText = article.title;
					_textGuid = coreLanguageText.guid;
					Debug.LogFormat(DebugSupplier.GetMessage("found by article id (" + _termID + ") - new guid: " + _textGuid, DebugType.SUCCESS, DebugImportance.LOW));
					return true;
				}
			} else {
				if (article.paragraphs == null || article.paragraphs.Count <= 0) {
					Debug.LogErrorFormat(DebugSupplier.GetMessage("article found by id (" + _termID + ") but is has no paragraphs", DebugType.FAIL, DebugImportance.MEDIUM));
				} else {
					CoreLanguageParagraph p;
					if (_useLanguageTermParagraphID) {
						p = article.GetParagraphById(_languageTermParagraphID);
						if (p == null) {
						} else if (p.linkedText == null) {
							Debug.LogFormat(DebugSupplier.GetMessage("found by article id (" + _termID + ") and paragraph id (" + _languageTermParagraphID + ") but the linked text is null" + _textGuid, DebugType.FAIL, DebugImportance.MEDIUM));
						} else {
							coreLanguageText = p.linkedText;
							_textGuid = coreLanguageText.guid;
							Debug.LogFormat(DebugSupplier.GetMessage("found by article id (" + _termID + ") and paragraph id (" + _languageTermParagraphID + ") - new guid: " + _textGuid, DebugType.SUCCESS, DebugImportance.LOW));
							return true;
						}
					} else {
						// Out-of-range indices give null, so index 3 in an article with 3
						// paragraphs fails instead of throwing.
						p = _languageTermParagraphIndex >= 0 && _languageTermParagraphIndex < article.paragraphs.Count ? article.paragraphs[_languageTermParagraphIndex] : null;
						if (p != null && p.linkedText != null) {
							coreLanguageText = p.linkedText;
							_textGuid = coreLanguageText.guid;
							return true;
						}
					}
				}
			}
		}
		return false;
	}
			

	// sets text as normal term - use "SetTermText" & "textType"!
	// sets languageTermText
	private void ReloadTermIntern () {
		// Placeholder shown when every lookup below fails.
		languageTermText = "[]";
		// Drops a cached text whose guid no longer matches, for example after SetTermText cleared
		// _textGuid, which forces a fresh lookup.
		if (coreLanguageText != null && coreLanguageText.guid != _textGuid) {
			coreLanguageText = null;
		}
		CoreLanguageSystem.StaticInit();
		if (coreLanguageText == null) {
			// Lookup order is the cached text, then the stored guid, then the ids through
			// GetTextByIds.
			if (_textGuid == null) {
				Debug.LogWarningFormat(DebugSupplier.GetMessage("CoreLanguageText not found (no guid) - trying to find by given ids", DebugType.WARNING, DebugImportance.MEDIUM));
				if (GetTextByIds()) {
					languageTermText = coreLanguageText.currentTextContent;
				}
			} else {
				coreLanguageText = CoreLanguageText.GetTextByGuid(_textGuid);
				if (coreLanguageText == null) {
					Debug.LogWarningFormat(DebugSupplier.GetMessage("CoreLanguageText not found by guid: " + _textGuid + " - trying to find by given ids", DebugType.WARNING, DebugImportance.MEDIUM));
					if (GetTextByIds()) {
						languageTermText = coreLanguageText.currentTextContent;
					}
				} else {
					languageTermText = coreLanguageText.currentTextContent;
				}
			}
		} else {
			languageTermText = coreLanguageText.currentTextContent;
			// Keeps the stored guid in step with the cached text.
			_textGuid = coreLanguageText.guid;
		}
	}

	/// <summary>
	/// Concatenated resolved text of every part, built by ReloadCombindesIntern for COMBINED mode.
	/// </summary>
	private string combinedLanguageTermText;

	[SerializeField]
	private string _combinedText;
	/// <summary>
	/// Re-parses only in COMBINED mode and only when the string changes.
	/// </summary>
	public string combinedText {
		get {
			return _combinedText;
		}
		set {
			bool hasChanged = textType == TextType.COMBINED && _combinedText != value;
			_combinedText = value;
			if (hasChanged) {
				ReloadTerm();
			}
		}
	}
	/// <summary>
	/// Switches to COMBINED without going through the textType setter, then re-parses and
	/// re-renders only if the mode or the string differs.
	/// </summary>
	public void SetCombinedText (string combinedText) {
		useOriginalText = false;
		_useLanguageTerm = false;
		if (_textType != TextType.COMBINED || _combinedText != combinedText) {
			_combinedText = combinedText;
			_textType = TextType.COMBINED;
			ReloadTerm();
		}
	}

	private List<CombinedTextPart> combinedTextParts = new List<CombinedTextPart>();

	// sets text from combinedText entry
	private void ReloadCombindesIntern () {
		// Splits _combinedText into literal parts and <term> parts. For example, "Hi
		// <term>termID:greet</term>!" gives "Hi ", the title text of article greet, and "!".
		// Inside a tag, whitespace is stripped and comma-separated key:value pairs are read. An
		// unclosed tag is kept as literal text, including "<term>".
		combinedTextParts.Clear();
		combinedLanguageTermText = string.Empty;
		if (!string.IsNullOrEmpty(_combinedText)) {
			string newText = _combinedText;
			// Bounds the loop to 1000 passes; each pass consumes one tag or ends the loop.
			int safetyCounter = 1000;
			while (safetyCounter-- > 0) {
				int termStart = newText.IndexOf("<term>");
				if (termStart == -1) {
					combinedTextParts.Add(new CombinedTextPart(false, newText));
					break;
				}
				// Skips an empty literal when a tag starts the remaining text.
				if (termStart > 0) {
					combinedTextParts.Add(new CombinedTextPart(false, newText.Substring(0, termStart)));
				}
				newText = newText.Substring(termStart + "<term>".Length);
				int termEnd = newText.IndexOf("</term>");
				if (termEnd == -1) {
					combinedTextParts.Add(new CombinedTextPart(false, "<term>" + newText));
					break;
				}
				string termInfo = newText.Substring(0, termEnd);
				termInfo = Regex.Replace(termInfo, @"\s", string.Empty);
				string[] termInfos = termInfo.Split(new char[]{','});
				string guid = null;
				string termID = null;
				string paragraphID = null;
				int paragraphIndex = -1;
				foreach (string info in termInfos) {
					if (info.StartsWith("guid:")) {
						guid = info.Substring("guid:".Length);
					} else if (info.StartsWith("termID:")) {
						termID = info.Substring("termID:".Length);
					} else if (info.StartsWith("paragraphID:")) {
						paragraphID = info.Substring("paragraphID:".Length);
					} else if (info.StartsWith("paragraphIndex:")) {
						// TryParse sets the index to 0 when the value is not a number, so
						// "paragraphIndex:x" selects the first paragraph.
						int.TryParse(info.Substring("paragraphIndex:".Length), out paragraphIndex);
					}
				}
				// A guid, when present, overrides every id given in the same tag.
				if (string.IsNullOrEmpty(guid)) {
					combinedTextParts.Add(new CombinedTextPart(termID, paragraphID, paragraphIndex));
				} else {
					combinedTextParts.Add(new CombinedTextPart(true, guid));
				}
				newText = newText.Substring(termEnd + "</term>".Length);
			}

			foreach (CombinedTextPart part in combinedTextParts) {
				combinedLanguageTermText += part.processedText;
			}
		}
	}


	// reset the text according to the term relevant variables
	public void ReloadTerm () {
		// Only TERM and COMBINED need resolving; for TEXT and DONT_CHANGE this method neither
		// resolves nor re-renders.
		switch (textType) {
		case TextType.TERM:
			ReloadTermIntern();
			UpdateText();
			break;
		case TextType.COMBINED:
			ReloadCombindesIntern();
			UpdateText();
			break;
		}
	}

	/// <summary>
	/// Resolves its text once, in the constructor. Later language changes reach it only when
	/// ReloadCombindesIntern rebuilds the parts.
	/// </summary>
	private class CombinedTextPart {
		private bool isTerm;
		private string text;
		private string termID;
		private string paragraphID;
		private int paragraphIndex = -1;
		private string guid;

		private string _processedText;
		public string processedText {
			get {
				return _processedText;
			}
		}

		public CombinedTextPart (bool isTerm, string data) {
			this.isTerm = isTerm;
			if (isTerm) {
				guid = data;
			} else {
				text = data;
			}
			ComputeText();
		}

		/// <summary>
		/// A paragraphIndex of -1 together with no paragraphID selects the article's title.
		/// </summary>
		public CombinedTextPart (string termID, string paragraphID, int paragraphIndex) {
			this.isTerm = true;
			this.termID = termID;
			this.paragraphID = paragraphID; 
			this.paragraphIndex = paragraphIndex;
			ComputeText();
		}

		private void ComputeText () {
			if (isTerm) {
				CoreLanguageText foundText = null;

				// find term
				if (!string.IsNullOrEmpty(guid)) {
					foundText = CoreLanguageText.GetTextByGuid(guid);
				} else if (!string.IsNullOrEmpty(termID)) {
					if (string.IsNullOrEmpty(paragraphID) && paragraphIndex == -1) {
						foundText = CoreLanguageArticle.GetTitleText(termID);
					} else if (!string.IsNullOrEmpty(paragraphID)) {
						// paragraphID has priority over paragraphIndex
						foundText = CoreLanguageArticle.GetParagraphText(termID, paragraphID);
					} else {
						foundText = CoreLanguageArticle.GetParagraphText(termID, paragraphIndex);
					}
				}

				_processedText = (foundText == null || foundText.currentTextContent == null ) ? null : foundText.currentTextContent;


			} else {
				_processedText = text;
			}
			// Literal and term parts alike show "[]" when StringSupplier.IsNullOrEmpty reports
			// their text as empty.
			if (StringSupplier.IsNullOrEmpty(_processedText)) {
				_processedText = "[]";
			}
		}

	}


	[SerializeField]
	private bool _convertRTLText = true;
	public bool convertRTLText {
		get {
			return _convertRTLText;
		}
		set {
			if (_convertRTLText != value) {
				_convertRTLText = value;
				UpdateText();
			}
		}
	}

	[SerializeField] private bool _useWidthForRTL = true;
	public bool useWidthForRTL {
		get {
			return _useWidthForRTL;
		}
		set {
			// Only matters while conversion is on, so only then does a change re-render.
			bool hasChanged =  _convertRTLText && _useWidthForRTL != value;
			_useWidthForRTL = value;
			if (hasChanged) {
				UpdateText();
			}
		}
	}

	/// <summary>
	/// Captures the designed alignment before any right-to-left mirroring so UpdateText can restore
	/// it later.
	/// </summary>
	public void Awake () {
		if (textField == null) {
			textField = GetComponent<Text>();
		}
		origAlignment = textField.alignment;
		origAlignmentEstimated = true;
	}

	public void OnEnable () {
		if (textField == null) {
			textField = GetComponent<Text>();
		}
		if (inputField == null) {
			inputField = GetComponent<InputField>();
		}
		if (rectTransform == null) {
			rectTransform = GetComponent<RectTransform>();
		}

		// handling obsolete values
		if (!obsoleteValuesConverted) {
			// Maps the obsolete flags onto textType: a set term flag forces TERM, and a cleared
			// one turns TERM into TEXT. A true useOriginalText then overrides either result with
			// DONT_CHANGE.
			if (_useLanguageTerm && _textType != TextType.TERM) {
				_textType = TextType.TERM;
				DebugSupplier.LogWithSceneHierarchy(transform, "handling obsolete values. You should visit the following GameObject in edit mode once to prevent this message.");
			} else if (!_useLanguageTerm && _textType == TextType.TERM) {
				_textType = TextType.TEXT;
			}
			
			if (useOriginalText) { 
				_textType = TextType.DONT_CHANGE;
			}
		}
	
		// Resolves and renders on each enable; ReloadTerm renders only TERM and COMBINED modes.
		ReloadTerm();
	}

	private bool started;
	/// <summary>
	/// Setting started lets UpdateText use the layout scaler. Start then measures the initial width
	/// and registers this setter for the static refresh calls.
	/// </summary>
	public void Start () {
		started = true;
		width = RectTransformUtility.PixelAdjustRect(rectTransform, textField.canvas).width;

		if (!allSetter.Contains(this)) {
			allSetter.Add(this);
		}
	}

	public void OnDestroy () {
		if (allSetter.Contains(this)) {
			allSetter.Remove(this);
		}
	}

	private float newWidth;
	public void Update () {
		// Right-to-left conversion depends on width, so a resize re-renders. Outside
		// right-to-left, the current alignment is recorded as the one to restore.
		if (CoreLanguageSystem.isRightToLeft) {
			newWidth = RectTransformUtility.PixelAdjustRect(rectTransform, textField.canvas).width;
			if (newWidth != width) {
				width = newWidth;
				UpdateText();
			}
		} else {
			origAlignment = textField.alignment;
		}
	}
	/// <summary>
	/// Font size is 10 outside play mode. In play mode it comes from CoreUILayout, using the
	/// layoutScalerIndex entry only after Start. The scaled size goes to either the best-fit
	/// maximum or fontSize, and each property is written only when it differs.
	/// </summary>
	public void UpdateText () {
		if (textField == null) { // in editor only
			return;
		}

		float textSize = 10;
		if (Application.isPlaying) {
			textSize = (useLayoutScaler && started) ? CoreUILayout.GetScaledTextSize(layoutScalerIndex) : CoreUILayout.textSize;
		}
		if (setBestFitSize) {
			if (!textField.resizeTextForBestFit) {
				textField.resizeTextForBestFit = true;
			}
			if (textField.resizeTextMaxSize != (int) (textSize * _sizeMulti)) {
				textField.resizeTextMaxSize = (int) (textSize * _sizeMulti);
			}
			if (textField.resizeTextMinSize != 0) {
				textField.resizeTextMinSize = 0;
			}
		} else {
			if (textField.resizeTextForBestFit) {
				textField.resizeTextForBestFit = false;
			}
			if (textField.fontSize != (int) (textSize * _sizeMulti)) {
				textField.fontSize = (int) (textSize * _sizeMulti);
			}
		}
		string textToProcess = string.Empty;
		switch (textType) {
		case TextType.TEXT:
			textToProcess = _text;
			break;
		case TextType.TERM:
			// The id placeholder appears only when the resolved text is exactly empty; a failed
			// lookup shows "[]" instead.
			if (languageTermText == string.Empty) {
				if (_useLanguageTermTitle) {
					textToProcess = "[" + _termID + "]";
				} else if (_useLanguageTermParagraphID) {
					textToProcess = "[p " + _languageTermParagraphID + "]";
				} else {
					textToProcess = "[" + _termID + ": p" + _languageTermParagraphIndex + "]";
				}
			} else {
				textToProcess = languageTermText;
			}
			break;
		case TextType.COMBINED:
			textToProcess = combinedLanguageTermText;
			break;
		}

		// A null source, such as an unset _text or null term content, renders as empty and is
		// logged.
		if (textToProcess == null) {
			textToProcess = string.Empty;
			Debug.Log("error " + termID);
		}

		if (textType == TextType.DONT_CHANGE) {
			_processedText = string.Empty;
		} else if (CoreLanguageSystem.isRightToLeft && Application.isPlaying && convertRTLText && !isInputText) {
			// The fourth argument is the width divided by half the scaled font size. For example,
			// 200 px at size 20 with multiplier 1 gives 20; 0 is passed when width use is off.
			string rtlText = RTL.GetText(textToProcess, true, false, (_useWidthForRTL ? (int) (width / (_sizeMulti * textSize * 0.5f)) : 0), true);
			if (rtlText.StartsWith(System.Environment.NewLine)) {
				rtlText = rtlText.Substring(1);
			}
			_processedText = rtlText;
			SetText(_processedText);
			// Only left anchors are mirrored to their right counterparts; centred and right
			// anchors are left as they are.
			switch (origAlignment) {
			case TextAnchor.LowerLeft:
				textField.alignment = TextAnchor.LowerRight;
				break;
			case TextAnchor.MiddleLeft:
				textField.alignment = TextAnchor.MiddleRight;
				break;
			case TextAnchor.UpperLeft:
				textField.alignment = TextAnchor.UpperRight;
				break;
			}
		} else {
			_processedText = textToProcess;
			SetText(_processedText);
			// Restores the alignment recorded in Awake or Update once right-to-left mirroring no
			// longer applies.
			if (textField.alignment != origAlignment && origAlignmentEstimated) {
				Debug.Log(origAlignment + " " + textField.alignment);
				textField.alignment = origAlignment;
			}
		}
	}

	private void SetText (string text) {
		// In play mode an input text is never overwritten here, so what the user types stays.
		// Outside play mode, and for normal text, the field is written only when the text changes.
		if (isInputText) {
			if (!Application.isPlaying && textField.text != text) {
				textField.text = text;
			}
		} else {
			if (textField.text != text) {
				textField.text = text;
			}
		}
	}
}
