/*
 * Converts rich text between a small HTML subset and NGUI-style BBCode, and moves HTML through the
 * clipboard. Each entry point parses its input into an HTMLTagInstance tree. HTMLTagSearcher
 * repeatedly finds the earliest known opening tag, which splits the text into the text before the
 * tag, the tag's content, and the text after it. Content becomes a child tag instance, and the
 * text around it becomes HTMLTextElement children. The tree is then rendered either with
 * GetNGuiBBCode or with GetHTML. ConvertOldBBCode runs the other way with plain string replacement
 * and builds no tree.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class CoreLanguageTextConverter {

	/// <summary>
	/// After rendering, trailing newlines and spaces are stripped repeatedly, so a final paragraph
	/// or list does not leave blank lines. For example, "1. A" + NewLine + NewLine becomes "1. A".
	/// </summary>
	public static string ConvertToBBCode(string input) {
		HTMLTagInstance tagInstance = new HTMLTagInstance(input);

		string result = tagInstance.GetNGuiBBCode();
		while(true) {
			if(result.EndsWith(Environment.NewLine)) {
				result = result.Remove(result.Length - Environment.NewLine.Length);
			}else if(result.EndsWith(" ")) {
				result = result.Remove(result.Length - 1);
			}else {
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Converts BBCode back to HTML. Bold, italic, underline, the "[-]" closer and the url tags are
	/// replaced first, because every bracket pair still left afterwards is treated as a color tag.
	/// </summary>
	public static string ConvertOldBBCode(string input) {
		if(StringSupplier.IsNullOrEmpty(input)) {
			return null;
		}

		input = input.Replace("[b]", "<b>").Replace("[/b]", "</b>")
			.Replace("[i]", "<i>").Replace("[/i]", "</i>")
			.Replace("[u]", "<u>").Replace("[/u]", "</u>")
				.Replace("[i]", "<i>")
				.Replace("[-]", "</span>")
				.Replace("[/url]", "</a>");

		// Each "[url=" has its next "]" turned into "\">", and the opener is replaced afterwards.
		// For example, "[url=X]go[/url]" becomes "<a href=\"X\">go</a>".
		int index = input.IndexOf("[url=");
		while(index != -1) {
			int indexEnd = input.IndexOf("]", index);
			input = input.Remove(indexEnd, 1).Insert(indexEnd, "\">");
			index = input.IndexOf("[url=", index + 1);
		}
		input = input.Replace("[url=", "<a href=\"");

		// Any remaining "[rrggbb]" becomes "<span style=\"color: #rrggbb;\">", matching the
		// "</span>" made from "[-]" above. The loop stops at a "[" that has no "]" after it.
		index = input.IndexOf("[");
		while(index != -1) {
			int indexEnd = input.IndexOf("]", index);
			if(indexEnd == -1) {
				break;
			}
			input = input.Remove(indexEnd, 1).Insert(indexEnd, ";\">").Remove(index, 1).Insert(index, "<span style=\"color: #");
			index = input.IndexOf("[");
		}

		// U+2028 is the Unicode line separator, and it is flattened to a space.
		input = input.Replace('\u2028', ' ');

		// Double newlines mark paragraphs: "A"+NL+NL+"B" becomes "<p>A</p><p>B</p>". Empty
		// paragraphs collapse to "<br />", and any single newlines left become "<br />" below.
		if(input.Contains(Environment.NewLine + Environment.NewLine)) {
			input = input.Replace(Environment.NewLine + " " + Environment.NewLine, Environment.NewLine + Environment.NewLine);
			input = "<p>" + input.Replace(Environment.NewLine + Environment.NewLine, "</p><p>") + "</p>";
			input = input.Replace("<p></p>", "<br />");
			input = input.Replace("<p>" + Environment.NewLine, "<br /><p>");
		}

		input = input.Replace(Environment.NewLine, "<br />");


		while(true) {
			if(input.EndsWith("<br />")) {
				input = input.Remove(input.Length - "<br />".Length);
			}else if(input.EndsWith("<br /></p>")) {
				input = input.Remove(input.Length - "<br /></p>".Length) + "</p>";
			}else {
				break;
			}
		}

		return input;
	}

	/// <summary>
	/// Line endings are normalized and then removed before parsing, so only the markup decides the
	/// structure. Passing the text through the tree keeps only the recognized tags as structure.
	/// </summary>
	public static string FetchHTMLFromClipboard() {
		string result = ClipboardSupplier.GetTextFromClipboard();

		result = StringSupplier.ConvertLineEndingsToEnvironment(result);
		result = result.Replace(Environment.NewLine, string.Empty);

		HTMLTagInstance tagInstance = new HTMLTagInstance(result);
		return tagInstance.GetHTML();
	}

	public static void SendHTMLToClipboard(string htmlText) {
		HTMLTagInstance tagInstance = new HTMLTagInstance(htmlText);
		ClipboardSupplier.CopyToClipboard(tagInstance.GetHTML());
	}

	/// <summary>
	/// SearchForTags casts each position to this enum, so the values must stay numbered from 0
	/// without gaps.
	/// </summary>
	private enum HTMLTag {
		p,
		h1,
		h2,
		h3,
		h4,
		h5,
		h6,
		hr,
		b,
		strong,
		i,
		em,
		u,
		sup,
		sub,
		del,
		ins,
		small,
		li,
		ul,
		ol,
		span,
		a
	}

	private class HTMLElement {

		public string text;

		public virtual string GetNGuiBBCode() {
			return text;
		}

		public virtual string GetHTML() {
			return text;
		}
	}

	/// <summary>
	/// For BBCode, "&lt;br /&gt;" becomes a newline and HTML escapes are undone. For HTML, the text
	/// is returned unchanged.
	/// </summary>
	private class HTMLTextElement : HTMLElement {

		public HTMLTextElement(string text) {
			this.text = text;
		}

		public override string GetNGuiBBCode() {
			return StringSupplier.UnEscapeFromHTMLText(text.Replace("<br />", Environment.NewLine));
		}
	}

	private class HTMLTagSearcher {

		public HTMLTag tag;
		private string openTag;
		private string openTagWithStyle;
		private string closeTag;
		private string currentText;

		public string preText;
		public string inText;
		public string postText;
		public string styleInfo;

		private int foundIndex;
		private bool foundStyle;

		private static List<HTMLTagSearcher> searchers;

		/// <summary>
		/// Styled openers are matched as a prefix up to the style attribute's quote. The link tag
		/// instead matches "&lt;a " so that its href attribute can be read.
		/// </summary>
		public HTMLTagSearcher(HTMLTag tag) {
			this.tag = tag;
			this.openTag = "<" + tag + ">";
			this.openTagWithStyle = "<" + tag + " style=\"";
			if(tag == HTMLTag.a) {
				this.openTagWithStyle = "<" + tag + " ";
			}
			this.closeTag = "</" + tag + ">";
		}

		/// <summary>
		/// Resets the previous result and records the earliest opening of this tag, styled or
		/// plain, whichever comes first. Returns -1 when neither is present.
		/// </summary>
		public int FindInText(string text) {
			foundIndex = -1;

			currentText = text;

			preText = null;
			inText = null;
			postText = null;
			styleInfo = null;

			int indexOfOpenTag = text.IndexOf(openTag);
			int indexOfOpenTagWithStyle = text.IndexOf(openTagWithStyle);
			foundStyle = false;
			if(indexOfOpenTag != -1) {
				if(indexOfOpenTagWithStyle != -1 && indexOfOpenTagWithStyle < indexOfOpenTag) {
					foundIndex = indexOfOpenTagWithStyle;
					foundStyle = true;
				}else {
					foundIndex = indexOfOpenTag;
				}
			}else if(indexOfOpenTagWithStyle != -1) {
				foundIndex = indexOfOpenTagWithStyle;
				foundStyle = true;
			}
			return foundIndex;
		}

		/// <summary>
		/// Must follow a FindInText call that found a tag, because it reuses currentText and
		/// foundIndex. For example, "&lt;span style=\"color: #ff0000;\"&gt;x&lt;/span&gt;" gives
		/// styleInfo "color: #ff0000;\"" and inText "x".
		/// </summary>
		public void Calculate() {
			int inTextIndex;
			if(foundStyle) {
				int styleEndIndex = currentText.IndexOf(">", foundIndex + 1);
				styleInfo = currentText.Substring(foundIndex + openTagWithStyle.Length, styleEndIndex - foundIndex - openTagWithStyle.Length);

				// For links, styleInfo is narrowed to the href value between its quotes. Without
				// an href, the link keeps no style info.
				if(tag == HTMLTag.a) {
					int indexOfLink = styleInfo.IndexOf("href=\"");
                    if (indexOfLink == -1)
                    {
                        inTextIndex = foundIndex + openTagWithStyle.Length + styleInfo.Length + 1;
                        styleInfo = null;
                    } else
                    {
                        indexOfLink += "href=\"".Length;
                        styleInfo = styleInfo.Substring(indexOfLink, styleInfo.IndexOf("\"", indexOfLink) - indexOfLink);
                        inTextIndex = styleEndIndex + 1;
                    }
				}else {
					inTextIndex = foundIndex + openTagWithStyle.Length + styleInfo.Length + 1;
				}
			}else {
				inTextIndex = foundIndex + openTag.Length;
			}
			// The closing tag is searched from the start of the text, and postText is everything
			// after it.
			int closeStartIndex = currentText.IndexOf(closeTag);

			preText = currentText.Substring(0, foundIndex);

			// A tag without a closing counterpart keeps no content; the text after it is parsed on.
			if(closeStartIndex == -1) {
				inText = string.Empty;
				postText = currentText.Substring(inTextIndex);
				return;
			}

			postText = currentText.Substring(closeStartIndex + closeTag.Length);
			try {
				inText = currentText.Substring(inTextIndex, closeStartIndex - inTextIndex);
			}catch {
				Debug.Log(tag + " " + currentText);
			}
		}

		/// <summary>
		/// The searchers are built once and reused, so their result fields are overwritten on every
		/// call. The one with the lowest found index wins; null means no known tag remains.
		/// </summary>
		public static HTMLTagSearcher SearchForTags(string text) {
			if(searchers == null) {
				searchers = new List<HTMLTagSearcher>();
				Array enumValues = Enum.GetNames(typeof(HTMLTag));
				for(int i = 0, max = enumValues.Length; i < max; ++i) {
					searchers.Add(new HTMLTagSearcher((HTMLTag)i));
				}
			}

			int lowestIndex = int.MaxValue;

			HTMLTagSearcher searcherToReturn = null;

			foreach(HTMLTagSearcher searcher in searchers) {
				searcher.FindInText(text);
				if(searcher.foundIndex != -1 && searcher.foundIndex < lowestIndex) {
					searcherToReturn = searcher;
					lowestIndex = searcher.foundIndex;
				}
			}

			return searcherToReturn;
		}
	}

	private class HTMLTagInstance : HTMLElement {

		public List<HTMLElement> childs = new List<HTMLElement>();
		private List<HTMLStyleInstance> styles = new List<HTMLStyleInstance>();
		private string link;
		public HTMLTag tag;
		private bool isRoot;

		public HTMLTagInstance(string rootText) {
			isRoot = true;
			Init(rootText);
		}

		public HTMLTagInstance(HTMLTag tag, string styleInfo, string inText) {
			this.tag = tag;

			// Links keep styleInfo as the URL. Other tags extract font-size, a numeric
			// padding-left in px or pt, and color. A percentage indent or a value that does not
			// parse is dropped.
			if(StringSupplier.HasContent(styleInfo)) {
				if(tag == HTMLTag.a) {
					this.link = styleInfo;
				}else {
					int indexOfFontSize = styleInfo.IndexOf("font-size:");
					if(indexOfFontSize != -1) {
						string fontSize = GetStyleValue(styleInfo, indexOfFontSize + "font-size:".Length);
						styles.Add(new HTMLStyleInstance(){style = HTMLStyle.fontSize, stringValue = fontSize});
					}

					int indexOfIdent = styleInfo.IndexOf("padding-left:");
					if(indexOfIdent != -1) {
						string indent = GetStyleValue(styleInfo, indexOfIdent + "padding-left:".Length);
						indent = indent.Replace("px", string.Empty);
						indent = indent.Replace("pt", string.Empty);
						int indentValue;
						if(indent.IndexOf("%") == -1 && int.TryParse(indent, out indentValue)) {
							styles.Add(new HTMLStyleInstance(){style = HTMLStyle.indent, intValue = indentValue});
						}
					}

					int indexOfColor = styleInfo.IndexOf("color:");
					// Occurrences preceded by '-' are skipped, so "background-color:" is not read
					// as the text color.
					while(indexOfColor > 0 && styleInfo[indexOfColor - 1] == '-') {
						indexOfColor = styleInfo.IndexOf("color:", indexOfColor + 1);
					}
					if(indexOfColor != -1) {
						string color = GetStyleValue(styleInfo, indexOfColor + "color:".Length);
						color = color.Replace("#", string.Empty);
						styles.Add(new HTMLStyleInstance(){style = HTMLStyle.color, stringValue = color});
					}
				}
			}

			Init(inText);
		}

		/// <summary>
		/// Takes the value up to the next ";", or up to the closing quote or the end when the entry
		/// has no trailing semicolon.
		/// </summary>
		private string GetStyleValue(string styleText, int startIndex) {
			// Example: in " #ff0000;\"", the value is " #ff0000", and the leading single space is
			// removed below.
			int endIndex = styleText.IndexOf(";", startIndex);
			if(endIndex == -1) {
				endIndex = styleText.IndexOf("\"", startIndex);
				if(endIndex == -1) {
					endIndex = styleText.Length;
				}
			}
			string styleValue = styleText.Substring(startIndex, endIndex - startIndex);
			if(styleValue.StartsWith(" ")) {
				styleValue = styleValue.Substring(1);
			}
			return styleValue;
		}

		private void Init(string inText) {

			text = inText;

			int countIterations = 0;
			string curText = text;
			// Consumes the text one outermost tag at a time, with whitespace-only gaps dropped.
			// The counter caps the loop at 10000 passes.
			while(StringSupplier.HasContent(curText) && ++countIterations < 10000) {
				HTMLTagSearcher searcher = HTMLTagSearcher.SearchForTags(curText);
				if(searcher != null) {
					searcher.Calculate();

					if(!StringSupplier.IsNullOrWhiteSpace(searcher.preText)) {
						childs.Add(new HTMLTextElement(searcher.preText));
					}

					curText = searcher.postText;

					childs.Add(new HTMLTagInstance(searcher.tag, searcher.styleInfo, searcher.inText));
				}else {
					if(!StringSupplier.IsNullOrWhiteSpace(curText)) {
						childs.Add(new HTMLTextElement(curText));
					}
					break;
				}
			}
		}

		/// <summary>
		/// Shared by all instances. Entering a ul or ol resets them before its children render, so
		/// list items use the type and count of the most recently entered list.
		/// </summary>
		static int currentListType;
		static int currentListIndex;
		public override string GetNGuiBBCode() {
			StringBuilder newText = new StringBuilder();

			switch(tag) {
				case HTMLTag.ul: {
					currentListType = 0;
					currentListIndex = 0;
					break;
				}
				case HTMLTag.ol: {
					currentListType = 1;
					currentListIndex = 0;
					break;
				}
			}

			for(int i = 0, max = childs.Count; i < max; ++i) {
				newText.Append(childs[i].GetNGuiBBCode());
			}

			// The root only concatenates its children. Other tags wrap the rendered children,
			// first in their color and indent styles and then in the tag's own markup. Font size
			// has no BBCode form and is left out.
			if(!isRoot) {
				
				foreach(HTMLStyleInstance styleInstance in styles) {
					switch(styleInstance.style) {
						case HTMLStyle.color: {
							newText = new StringBuilder("[" + styleInstance.stringValue + "]").Append(newText).Append("[-]");
							break;
						}
						case HTMLStyle.indent: {
							StringBuilder indentAppend = new StringBuilder();
							// One space for every 10 units of indent: padding-left:40px gives 4
							// spaces.
							for(int i = 0; i < styleInstance.intValue / 10; i++) {
								indentAppend.Append(" ");
							}
							newText = indentAppend.Append(newText);
							break;
						}
					}
				}

				switch(tag) {
					case HTMLTag.a: {
						newText = new StringBuilder("[url=" + link + "][u][0000EE]").Append(newText).Append("[-][/u][/url]");
						break;
					}
					case HTMLTag.b:
					case HTMLTag.strong: {
						newText = new StringBuilder("[b]").Append(newText).Append("[/b]");
						break;
					}
					case HTMLTag.i:
					case HTMLTag.em: {
						newText = new StringBuilder("[i]").Append(newText).Append("[/i]");
						break;
					}
					case HTMLTag.u: {
						newText = new StringBuilder("[u]").Append(newText).Append("[/u]");
						break;
					}
					case HTMLTag.sub: {
						newText = new StringBuilder("[sub]").Append(newText).Append("[/sub]");
						break;
					}
					case HTMLTag.sup: {
						newText = new StringBuilder("[sup]").Append(newText).Append("[/sup]");
						break;
					}
					case HTMLTag.del: {
						newText = new StringBuilder("[s]").Append(newText).Append("[/s]");
						break;
					}
					case HTMLTag.ul: {
						newText.Append(Environment.NewLine);
						break;
					}
					case HTMLTag.ol: {
						newText.Append(Environment.NewLine);
						break;
					}
					case HTMLTag.li: {
						switch(currentListType) {
							case 0: {
								newText = new StringBuilder("• ").Append(newText).Append(Environment.NewLine);
							break;
							}
							default: {
								// Example: "<ol><li>A</li><li>B</li></ol>" renders as "1. A", "2.
								// B" on separate lines, followed by one extra newline from the ol.
								newText = new StringBuilder(++currentListIndex + ". ").Append(newText).Append(Environment.NewLine);
							break;
							}
						}
						break;
					}
					case HTMLTag.p: {
						newText.Append(Environment.NewLine).Append(Environment.NewLine);
						break;
					}
				}
			}

			return newText.ToString();
		}

		public override string GetHTML() {
			StringBuilder newText = new StringBuilder();

			for(int i = 0, max = childs.Count; i < max; ++i) {
				newText.Append(childs[i].GetHTML());
			}

			// Rebuilds a style attribute from the parsed styles. strong and em are written as b
			// and i, links keep only their href, and every other tag keeps its own name.
			if(!isRoot) {

				StringBuilder styleInfo = new StringBuilder();
				if(styles.Count > 0) {
					styleInfo = styleInfo.Append(" style=\"");
				}
				bool foundStyleInfo = false;
				foreach(HTMLStyleInstance styleInstance in styles) {
					switch(styleInstance.style) {
						case HTMLStyle.fontSize: {
							styleInfo = styleInfo.Append("font-size:").Append(styleInstance.stringValue).Append(";");
							foundStyleInfo = true;
							break;
						}
						case HTMLStyle.color: {
							styleInfo = styleInfo.Append("color: #").Append(styleInstance.stringValue).Append(";");
							foundStyleInfo = true;
							break;
						}
						case HTMLStyle.indent: {
							styleInfo = styleInfo.Append("padding-left:").Append(styleInstance.intValue).Append(";");
							foundStyleInfo = true;
							break;
						}
					}
				}
				if(foundStyleInfo) {
					styleInfo = styleInfo.Append("\"");
				}else {
					styleInfo = new StringBuilder();
				}

				switch(tag) {
					case HTMLTag.a: {
						newText = new StringBuilder("<a href=\"").Append(link).Append("\">").Append(newText).Append("</a>");
						break;
					}
					case HTMLTag.strong: {
						newText = new StringBuilder("<b").Append(styleInfo).Append(">").Append(newText).Append("</b>");
						break;
					}
					case HTMLTag.em: {
						newText = new StringBuilder("<i").Append(styleInfo).Append(">").Append(newText).Append("</i>");
						break;
					}
					default: {
						newText = new StringBuilder("<").Append(tag.ToString()).Append(styleInfo).Append(">").Append(newText).Append("</").Append(tag.ToString()).Append(">");
						break;
					}
				}
			}

			return newText.ToString();
		}

		private class HTMLStyleInstance {
			public HTMLStyle style;
			public int intValue;
			public string stringValue;
		}
	}

	private enum HTMLStyle {
		color,
		fontSize,
		indent
	}

	/// <summary>
	/// Wrapper that serializes a single string as an XML element named content.
	/// </summary>
	public class EscapedText {
		[System.Xml.Serialization.XmlElement]
		public string content;
	}
}
