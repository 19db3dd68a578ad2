using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Text content of a cell: the first cell of a text shows its headline, and the BBCode text flows
/// on through the chained text cells of the page (BookCellData.formerTextCellData and
/// nextTextCellData). While quickMarking is on, pressing and dragging over the text makes a
/// marking, and pressing on a marking selects it.
/// </summary>
public class BookContentText : BookContent
{
	public static bool quickMarking;

	public UILabel headlineLabel;
	public UILabel textLabel;

	public BookTextData textData;

	// The part of textData.bbCodeText shown here, from startIndex up to (not including) endIndex.
	public int startIndex;
	public int endIndex;

	List<BookContentTextMarkingInstance> markingInstances = new List<BookContentTextMarkingInstance>();

	BookContentTextMarkingData drawnMarking;
	int drawnMarkingAnchor;

	public override void Start()
	{
		base.Start();
		clickNotify = this;
		horizontalDragNotify = this;
		verticalDragNotify = this;
	}

	public override void SetCellData(BookCellData cellData)
	{
		base.SetCellData(cellData);
		textData = BookData.GetTextDataByGuid(cellData.contentGuid);
		if (textData != null && !textData.contents.Contains(this))
			textData.contents.Add(this);
		UpdateContent();
	}

	/// <summary>
	/// Cells are updated in page order, so the former cell of the chain already knows where its
	/// part ends.
	/// </summary>
	public override void UpdateContent()
	{
		if (textData == null)
			return;

		BookLayout.SetUILabelFont(headlineLabel, BookFontType.HEADLINE);
		BookLayout.SetUILabelFont(textLabel, BookFontType.MAIN_TEXT);

		BookCellData former = cellData.formerTextCellData;
		BookContentText formerContent = former != null ? former.content as BookContentText : null;

		headlineLabel.text = former == null ? textData.headline : string.Empty;
		headlineLabel.enabled = !string.IsNullOrEmpty(headlineLabel.text);

		string text = textData.bbCodeText;
		startIndex = formerContent != null ? Mathf.Min(formerContent.endIndex, text.Length) : 0;
		string rest = text.Substring(startIndex);
		endIndex = startIndex + (cellData.nextTextCellData != null ? FittingLength(rest) : rest.Length);
		textLabel.text = text.Substring(startIndex, endIndex - startIndex);

		ApplyMarkings();
	}

	/// <summary>
	/// The longest start of the text that the label prints within its height, cut after a space
	/// or a line end when there is one.
	/// </summary>
	int FittingLength(string text)
	{
		int min = 0;
		int max = text.Length;
		while (min < max)
		{
			int length = (min + max + 1) / 2;
			if (PrintedHeight(text.Substring(0, length)) <= textLabel.height)
				min = length;
			else
				max = length - 1;
		}

		if (min < text.Length)
		{
			int cut = text.LastIndexOfAny(new char[] { ' ', '\n' }, Mathf.Max(0, min - 1)) + 1;
			if (cut > 0)
				min = cut;
		}
		return min;
	}

	float PrintedHeight(string text)
	{
		string shown = textLabel.text;
		textLabel.text = text;
		float height = textLabel.printedSize.y;
		textLabel.text = shown;
		return height;
	}

	/// <summary>
	/// Draws the markings of the text that reach into the part shown here.
	/// </summary>
	public void ApplyMarkings()
	{
		foreach (BookContentTextMarkingInstance markingInstance in markingInstances)
		{
			if (markingInstance != null)
				Destroy(markingInstance.gameObject);
		}
		markingInstances.Clear();

		if (textData == null)
			return;

		string shown = textLabel.text;
		float lineHeight = PrintedHeight("X");
		foreach (BookContentTextMarkingData marking in textData.markingData)
		{
			if (marking.endIndex < startIndex || marking.startIndex >= endIndex)
				continue;

			int first = Mathf.Clamp(marking.startIndex - startIndex, 0, shown.Length);
			int last = Mathf.Clamp(marking.endIndex - startIndex, 0, shown.Length - 1);
			float top = PrintedHeight(shown.Substring(0, Mathf.Min(shown.Length, first + 1))) - lineHeight;
			float bottom = PrintedHeight(shown.Substring(0, last + 1));

			BookContentTextMarkingInstance markingInstance = new GameObject("Marking").AddComponent<BookContentTextMarkingInstance>();
			markingInstance.SetMarking(marking, textLabel, top, bottom);
			markingInstances.Add(markingInstance);
		}
	}

	int GetTextIndexAtMouse()
	{
		Vector3 worldPos = UIDisplayInfo.root.transform.TransformPoint(UIDisplayInfo.GetMousePosition());
		int index = textLabel.GetCharacterIndexAtPosition(worldPos, false);
		return index < 0 ? -1 : startIndex + index;
	}

	BookContentTextMarkingData GetMarkingAt(int index)
	{
		foreach (BookContentTextMarkingData marking in textData.markingData)
		{
			if (index >= marking.startIndex && index <= marking.endIndex)
				return marking;
		}
		return null;
	}

	public override void Press(bool pressed)
	{
		if (!quickMarking || textData == null)
		{
			BookPageView.instance.Press(pressed);
			return;
		}

		if (pressed)
		{
			int index = GetTextIndexAtMouse();
			if (index < 0)
				return;

			BookContentTextMarkingData marking = GetMarkingAt(index);
			if (marking == null)
			{
				marking = new BookContentTextMarkingData { textId = textData.guid, textData = textData, startIndex = index, endIndex = index, color = BookContentTextMarkingData.lastUsedColor };
				textData.markingData.Add(marking);
				marking.lookForMarkingChanges = true;
				drawnMarking = marking;
				drawnMarkingAnchor = index;
			}
			BookTextData.SetCurrentMarking(marking);
		}
		else if (drawnMarking != null)
		{
			drawnMarking.lookForMarkingChanges = false;
			drawnMarking.ApplyChanges();
			drawnMarking = null;
		}
	}

	public override void Drag(Vector2 delta)
	{
		if (drawnMarking == null)
		{
			BookPageView.instance.Drag(delta);
			return;
		}

		int index = GetTextIndexAtMouse();
		if (index >= 0)
		{
			drawnMarking.startIndex = Mathf.Min(drawnMarkingAnchor, index);
			drawnMarking.endIndex = Mathf.Max(drawnMarkingAnchor, index);
			drawnMarking.RebuildMarkingInstances();
		}
	}

	/// <summary>The page's drag that Drag handed on ends there too.</summary>
	public override void DragEnd(Vector2 lastDragDelta)
	{
		if (!quickMarking || BookPageView.IsDragOrSpring())
			BookPageView.instance.DragEnd(lastDragDelta);
	}

	public override void Click()
	{
		if (!quickMarking)
			cellData.parentPageData.instance.Click();
	}

	public override void Kill()
	{
		if (textData != null)
			textData.contents.Remove(this);
		base.Kill();
	}
}
