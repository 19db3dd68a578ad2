// Stand-in for NGUI's UILabel: holds text, font, size and spacing; the printed size is estimated (a character half the font size plus spacingX wide, a line the font size plus spacingY high) and resizes the label as its overflow method says.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = string.Empty;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int letterSize;
	[SerializeField] int mSpacingX;
	[SerializeField] int mSpacingY;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	// NGUI's inline codes: colors [rrggbb], [rrggbbaa], [aa] and [-], styles [b] [i] [u] [s] [c] [sub] [sup] and their ends, links [url=...] and [/url].
	static readonly Regex code = new Regex(@"\G\[(?:[0-9a-fA-F]{8}|[0-9a-fA-F]{6}|[0-9a-fA-F]{2}|-|/?[biusc]|/?sub|/?sup|/url|url=([^\]]*))\]");

	public string text { get { return mText; } set { mText = value ?? string.Empty; Fit(); } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; Fit(); } }
	public int fontSize { get { return letterSize; } set { letterSize = Mathf.Clamp(value, 0, 256); Fit(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; Fit(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; Fit(); } }

	float charWidth { get { return Mathf.Max(1f, letterSize * 0.5f + mSpacingX); } }
	float lineHeight { get { return Mathf.Max(1f, letterSize + mSpacingY); } }

	public Vector2 printedSize
	{
		get
		{
			List<List<int>> lines = LayoutIndices();
			int longest = 0;
			foreach (List<int> line in lines) longest = Mathf.Max(longest, line.Count);
			return lines.Count == 0 ? Vector2.zero : new Vector2(longest * charWidth, lines.Count * lineHeight - mSpacingY);
		}
	}

	public override void MarkAsChanged() { Fit(); }

	protected override void OnSizeChanged() { base.OnSizeChanged(); Fit(); }

	// The link of the character under a world position, taking the text as set from the label's top-left corner; null if none.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3 p = cachedTransform.InverseTransformPoint(worldPos);
		Vector4 d = drawingDimensions;
		int row = Mathf.FloorToInt((d.w - p.y) / lineHeight), col = Mathf.FloorToInt((p.x - d.x) / charWidth);
		List<List<int>> lines = LayoutIndices();
		if (row < 0 || row >= lines.Count || col < 0 || col >= lines[row].Count) return null;
		return UrlAt(lines[row][col]);
	}

	// ResizeFreely takes the printed size, ResizeHeight the printed height at the current width; the others keep the size.
	void Fit()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		Vector2 size = printedSize;
		int w = mOverflow == Overflow.ResizeFreely ? Mathf.Max(2, Mathf.CeilToInt(size.x)) : sizeX;
		int h = Mathf.Max(2, Mathf.CeilToInt(size.y));
		if (w == sizeX && h == sizeY) return;
		sizeX = w;
		sizeY = h;
		OnSizeChanged();
	}

	// The link that the character at an index of the text belongs to; null outside links.
	string UrlAt(int index)
	{
		string url = null;
		for (int i = 0; i < index; i++)
		{
			Match m = code.Match(mText, i);
			if (!m.Success) continue;
			if (m.Groups[1].Success) url = m.Groups[1].Value;
			else if (m.Value == "[/url]") url = null;
			i += m.Length - 1;
		}
		return url;
	}

	// The index in the text of the character under a world position, the nearest one on its line; -1 above or below the printed lines.
	public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
	{
		Vector3 p = cachedTransform.InverseTransformPoint(worldPos);
		Vector4 d = drawingDimensions;
		int row = Mathf.FloorToInt((d.w - p.y) / lineHeight), col = Mathf.FloorToInt((p.x - d.x) / charWidth);
		List<List<int>> lines = LayoutIndices();
		if (row < 0 || row >= lines.Count || lines[row].Count == 0) return -1;
		return lines[row][Mathf.Clamp(col, 0, lines[row].Count - 1)];
	}

	// Visible characters line by line, each given as its index in the text; wrapped at the width unless the label resizes freely.
	List<List<int>> LayoutIndices()
	{
		List<List<int>> lines = new List<List<int>>();
		List<char> chars = new List<char>();
		List<int> line = new List<int>();
		int max = mOverflow == Overflow.ResizeFreely ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt(sizeX / charWidth));
		for (int i = 0; i < mText.Length; i++)
		{
			Match m = code.Match(mText, i);
			if (m.Success) { i += m.Length - 1; continue; }
			char c = mText[i];
			if (c == '\r') continue;
			if (c == '\n') { lines.Add(line); line = new List<int>(); chars.Clear(); continue; }
			if (line.Count == max)
			{
				// Wraps after the last space of the line if there is one, else mid-word.
				int cut = chars.LastIndexOf(' ') + 1;
				if (cut <= 0 || cut >= line.Count) cut = line.Count;
				lines.Add(line.GetRange(0, cut));
				line = line.GetRange(cut, line.Count - cut);
				chars.RemoveRange(0, cut);
				if (c == ' ' && line.Count == 0) continue;
			}
			line.Add(i);
			chars.Add(c);
		}
		if (line.Count > 0 || lines.Count > 0) lines.Add(line);
		return lines;
	}
}
