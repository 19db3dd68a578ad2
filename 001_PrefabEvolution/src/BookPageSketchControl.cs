using UnityEngine;
using System.Collections.Generic;

public class BookPageSketchControl : MonoBehaviour {
	public const float maxThickness = 0.1f;
	public const float minThickness = 0.005f;
	
	public enum ControlStates
	{
		Idle,
		WaitingForDrawStart,
		Drawing,
		WaitingForSelectStart,
		Selecting
	}

	public BookPage page;
	private BookPageSketchData sketchData;

	public GameObject bookSketchLinePrefab;

	public BoxCollider boxCollider;

	private ControlStates controlState = ControlStates.Idle;

	private List<BookSketchLine> lines = new List<BookSketchLine>();
	private List<BookSketchLine> selectedLines = new List<BookSketchLine>();
	private BookSketchLine currentDrawingLine;

	private bool initialized;

	// a list of all tried actions, allowing the user to undo and redo them as he pleases
	private List<BookSketchUndoState> undoStates = new List<BookSketchUndoState>();
	private int undoIndex = -1;

	private float waitForSaveUndoState = -1;

	// for indicating user's choice of new line:
	public static int lastUsedLineColorIndex = 0;
	public static int lastUsedLineOpacityType = 0;
	public static int lastUsedLineStyle = 0;
	public static float lastUsedLineThickness = 0.01f;


	public static Color GetLineColor(int index)
	{
		// An index outside 0 to 5 shows as magenta.
		Color c = Color.magenta;
		switch(index)
		{
			case 0:
				c = Color.red;
				break;
			case 1:
				c = new Color(1.0f, 0.2f, 0.0f);
				break;
			case 2:
				c = new Color(0.0f, 0.3f, 0.0f);
				break;
			case 3:
				c = Color.blue;
				break;
			case 4:
				c = new Color(0.4f, 0.0f, 1.0f);
				break;
			case 5:
				c = new Color(0.1f, 0.1f, 0.1f);
				break;
		}
		return c;
	}

	public static float GetLineTransparency(int index)
	{
		// Any index other than 1 is fully opaque.
		float f = 1.0f;
		switch(index)
		{
			case 0:
				f = 1.0f;
				break;
			case 1:
				f = 0.2f;
				break;
		}
		return f;
	}

	// the size of the selection indicator under the mouse in selection mode
	public static float selectionRadius = 40.0f;

	/// <summary>
	/// Index 0 is the base state from Init or the first save, so undo never goes below it and an
	/// empty sketch can always be restored.
	/// </summary>
	public bool undoPossible { get { return undoIndex > 0; } }
	public bool redoPossible { get { return undoIndex < undoStates.Count-1; } }

	public bool isIdeling { get { return controlState == ControlStates.Idle; } }
	public bool isInDrawMode { get { return controlState == ControlStates.WaitingForDrawStart || controlState == ControlStates.Drawing; } }
	public bool isInSelectionMode { get { return controlState == ControlStates.WaitingForSelectStart || controlState == ControlStates.Selecting; } }

	public bool isSelecting { get { return controlState == ControlStates.Selecting; } }

	public static BookPageSketchControl currentSketchControl;

	public bool anyLinesSelected { get { return selectedLines.Count > 0; } }

	// check if any line in the current selection has a certain color index
	public bool SelectionContainsColorIndex(int colorIndex)
	{
		for(int i=0; i<selectedLines.Count; i++)
		{
			if(selectedLines[i].colorIndex == colorIndex)
				return true;
		}
		return false;
	}

	// check if any line in the current selection has a certain opacityType
	public bool SelectionContainsOpacityType(int opacityType)
	{
		for(int i=0; i<selectedLines.Count; i++)
		{
			if(selectedLines[i].opacityType == opacityType)
				return true;
		}
		return false;
	}

	// check if any line in the current selection has a certain style
	public bool SelectionContainsStyle(int style)
	{
		for(int i=0; i<selectedLines.Count; i++)
		{
			if(selectedLines[i].style == style)
				return true;
		}
		return false;
	}

	// check if all selected lines share the same thickness. Otherwise return -1
	public float sharedSelectionThickness
	{
		// Returns -1 when nothing is selected or when the thicknesses differ. The comparison is
		// exact, so values that differ even slightly count as different.
		get{
			if(!anyLinesSelected)
				return -1.0f;
			float t = selectedLines[0].thickness;
			for(int i=1; i<selectedLines.Count; i++)
			{
				if(selectedLines[i].thickness != t)
					return -1.0f;
			}
			return t;
		}
	}

	public void SetSharedColorIndex(int colorIndex)
	{
		// The last used value is part of every undo state, so changing it alone is worth an undo
		// step even when no selected line changes.
		bool saveState = (lastUsedLineColorIndex != colorIndex);
		lastUsedLineColorIndex = colorIndex;
		foreach(BookSketchLine l in selectedLines)
		{
			if(l.colorIndex != colorIndex)
			{
				l.colorIndex = colorIndex;
				l.UpdateLineRenderer();
				saveState = true;
			}
		}
		if(saveState)
		{
			SaveUndoState();
		}
	}

	// change the shared opacity of all selected lines
	public void SetSharedOpacityType(int opacityType)
	{
		bool saveState = (lastUsedLineOpacityType != opacityType);
		lastUsedLineOpacityType = opacityType;
		foreach(BookSketchLine l in selectedLines)
		{
			if(l.opacityType != opacityType)
			{
				l.opacityType = opacityType;
				l.UpdateLineRenderer();
				saveState = true;
			}
		}
		if(saveState)
		{
			SaveUndoState();
		}
	}

	// change the shared style of all selected lines
	public void SetSharedStyle(int style)
	{
		bool saveState = (lastUsedLineStyle != style);
		lastUsedLineStyle = style;
		foreach(BookSketchLine l in selectedLines)
		{
			if(l.style != style)
			{
				l.style = style;
				l.UpdateLineRenderer();
				saveState = true;
			}
		}
		if(saveState)
		{
			SaveUndoState();
		}
	}

	// change the shared thickness of all selected lines
	public void SetSharedThickness(float thickness)
	{
		bool saveState = (lastUsedLineThickness != thickness);
		lastUsedLineThickness = thickness;
		foreach(BookSketchLine l in selectedLines)
		{
			if(l.thickness != thickness)
			{
				l.thickness = thickness;
				l.UpdateLineRenderer();
				saveState = true;
			}
		}
		if(saveState)
		{
			// The slider can fire many times during one drag, so saving waits for the mouse
			// release in Update and the drag becomes a single undo step.
			waitForSaveUndoStateMouseUp = true;
		}
	}

	// change the thickness of all selected lines
	public void IncreaseSelectedThickness()
	{
		bool saveState = false;

		if(anyLinesSelected)
		{
			foreach(BookSketchLine l in selectedLines)
			{
				if(l.thickness < maxThickness)
				{
					// The step is 0.01 and never goes past the limit, e.g. 0.095 becomes 0.1 and
					// the next call changes nothing.
					l.thickness = Mathf.MoveTowards(l.thickness, maxThickness, 0.01f);
					l.UpdateLineRenderer();
					saveState = true;
				}
			}
		}
		else
		{
			// With nothing selected, only the thickness for the next new line changes, and that is
			// still saved as an undo step.
			if(lastUsedLineThickness < maxThickness)
			{
				lastUsedLineThickness = Mathf.MoveTowards(lastUsedLineThickness, maxThickness, 0.01f);
				saveState = true;
			}
		}
		
		if(saveState)
		{
			SaveUndoState();
		}
	}

	// change the thickness of all selected lines
	public void DecreaseSelectedThickness()
	{
		bool saveState = false;
		
		if(anyLinesSelected)
		{
			foreach(BookSketchLine l in selectedLines)
			{
				if(l.thickness > minThickness)
				{
					// The step is 0.01 and never goes below the limit, e.g. 0.012 becomes 0.005.
					l.thickness = Mathf.MoveTowards(l.thickness, minThickness, 0.01f);
					l.UpdateLineRenderer();
					saveState = true;
				}
			}
		}
		else
		{
			if(lastUsedLineThickness > minThickness)
			{
				lastUsedLineThickness = Mathf.MoveTowards(lastUsedLineThickness, minThickness, 0.01f);
				saveState = true;
			}
		}
		
		if(saveState)
		{
			SaveUndoState();
		}
	}

	// clear all lines
	public void ClearAll()
	{
		if(lines.Count > 0)
		{
			// delete all lines
			foreach(BookSketchLine l in lines)
			{
				GameObject.Destroy(l.gameObject);
			}
			selectedLines.Clear();
			lines.Clear();
			// exit selection mode since no lines are left to select
			if(isInSelectionMode)
			{
				SetDrawMode(false);
			}
			// The lines are already destroyed here. Restoring the state that was just saved
			// rebuilds the lines, selection and control state from that snapshot.
			SaveUndoState();
			SetCurrentUndoState();
		}
	}

	// delete all selected lines
	public void DeleteSelected()
	{
		foreach(BookSketchLine l in selectedLines)
		{
			lines.Remove(l);
			GameObject.Destroy(l.gameObject);
		}
		selectedLines.Clear();

		// SetDrawMode only acts from selection or idle mode, and with no lines left there is
		// nothing to select.
		if(lines.Count == 0)
		{
			SetDrawMode(false);
		}

		SaveUndoState();
		SetCurrentUndoState();
	}

	// deselect currently selected lines
	public void Deselect(bool saveUndoState)
	{
		if(anyLinesSelected)
		{
			// Every line is told to deselect, not only the selected ones, so no line keeps a
			// selected look.
			foreach(BookSketchLine l in lines)
			{
				l.Deselect();
			}
			selectedLines.Clear();
			if(saveUndoState)
				SaveUndoState();
		}
	}


	// undo the last state change
	public void DoUndo()
	{
		if(undoPossible)
		{
			undoIndex--;
			SetCurrentUndoState();
		}
	}

	// redo the last state change
	public void DoRedo()
	{
		if(redoPossible)
		{
			undoIndex++;
			SetCurrentUndoState();
		}
	}

	// enable the mode for drawing new lines
	public void SetDrawMode(bool saveUndoState)
	{
		if(isInSelectionMode || isIdeling)
		{
			Deselect(false);
			// The collider is enabled in drawing and selection modes and disabled only by
			// SetIdleMode.
			boxCollider.enabled = true;
			controlState = ControlStates.WaitingForDrawStart;
			if(saveUndoState)
				SaveUndoState();
		}
	}

	// enable the mode for selecting already existing lines
	public void SetSelectionMode()
	{
		// Selection mode can only be entered from draw mode, never from idle.
		if(isInDrawMode)
		{
			// enable selection for all lines
			controlState = ControlStates.WaitingForSelectStart;
			SaveUndoState();
		}
	}

	// disable drawing and selection
	public void SetIdleMode()
	{
		if(anyLinesSelected)
			Deselect(false);
		controlState = ControlStates.Idle;
		boxCollider.enabled = false;
	}

	public void Hide()
	{
		SetIdleMode();
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Init()
	{
		if(!initialized)
		{
			initialized = true;
			// This runs only once. If the page has no sketch data or no line states, no undo state
			// is made here, and the first SaveUndoState creates index 0.
			sketchData = page.pageData.sketchData;
			if(sketchData != null)
			{
				if(sketchData.currentLineStates != null)
				{
					// parse point strings for line states
					foreach(BookSketchLineState ls in sketchData.currentLineStates)
					{
						ls.data = StringSupplier.StringToVector2Array(ls.dataString);
						// The string is cleared once parsed. UpdateSketchData writes it again from
						// data when the state is stored.
						ls.dataString = null;
					}
					
					// reset undoStates and create a first one
					BookSketchUndoState state = new BookSketchUndoState();
					state.lastUsedLineColorIndex = lastUsedLineColorIndex;
					state.lastUsedLineOpacityType = lastUsedLineOpacityType;
					state.lastUsedLineStyle = lastUsedLineStyle;
					state.lastUsedLineThickness = lastUsedLineThickness;

					// A restored page opens waiting for a draw start, not in whatever mode was
					// active when it was saved.
					state.controlState = ControlStates.WaitingForDrawStart;
					
					state.lineStates = sketchData.currentLineStates;
					state.selectedLineIndices = new int[0];
					
					undoStates = new List<BookSketchUndoState>();
					undoStates.Add(state);
					
					undoIndex = 0;
					
					// actually restore page sketch state
					SetCurrentUndoState();
				}
			}
		}
	}

	// write current state to page data
	private void UpdateSketchData()
	{
		if(undoStates.Count > 0)
		{
			// The current undo state's own array is handed to the page data, so the stored
			// dataString values also belong to that undo state.
			sketchData.currentLineStates = undoStates[undoIndex].lineStates;
			// dump point data to string for serialization
			foreach(BookSketchLineState ls in sketchData.currentLineStates)
			{
				ls.dataString = StringSupplier.ArrayToString(ls.data);
			}
		}
		else
		{
			sketchData.currentLineStates = null;
		}
	}

	// create a new undo state (overwrite existing ones if not at the end of the container)
	private void SaveUndoState()
	{
		// remove new, redone states
		if(undoIndex < undoStates.Count-1)
		{
			// Drops the redo branch before appending, e.g. 5 states with undoIndex 2 removes
			// indices 3 and 4, and the new state becomes index 3.
			undoStates.RemoveRange(undoIndex+1, undoStates.Count-undoIndex-1);
		}
		
		// create a new one
		BookSketchUndoState state = new BookSketchUndoState();
		state.lastUsedLineThickness = lastUsedLineThickness;
		state.lastUsedLineColorIndex = lastUsedLineColorIndex;
		state.lastUsedLineOpacityType = lastUsedLineOpacityType;
		state.lastUsedLineStyle = lastUsedLineStyle;
		
		state.lineStates = new BookSketchLineState[lines.Count];
		for(int i=0; i<lines.Count; i++)
		{
			state.lineStates[i] = lines[i].GetState();
		}
		
		state.selectedLineIndices = new int[selectedLines.Count];
		for(int i=0; i<selectedLines.Count; i++)
		{
			// Indices into lines are stored instead of references, because SetCurrentUndoState
			// rebuilds lines in the same order and maps these indices back to the new objects.
			state.selectedLineIndices[i] = lines.IndexOf(selectedLines[i]);
		}
		
		state.controlState = controlState;
		
		// add the state to the list of states
		undoStates.Add(state);
		undoIndex++;
		
		UpdateQueueOrder();
		UpdateSketchData();
	}

	// set the sketch page to the state saved in current undoState
	public void SetCurrentUndoState()
	{
		// safety for resetting to an undo state
		if(undoStates.Count == 0)
		{
			// With no states yet, undoIndex is -1; saving first makes it 0 so the lookup below is
			// valid.
			SaveUndoState();
		}

		BookSketchUndoState state = undoStates[undoIndex];
		
		// remove all lines
		selectedLines.Clear();
		for(int i=0; i<lines.Count; i++)
		{
			GameObject.Destroy(lines[i].gameObject);
		}
		lines.Clear();
		
		lastUsedLineThickness = state.lastUsedLineThickness;
		lastUsedLineColorIndex = state.lastUsedLineColorIndex;
		lastUsedLineOpacityType = state.lastUsedLineOpacityType;
		lastUsedLineStyle = state.lastUsedLineStyle;
		
		// create new lines from states
		for(int i=0; i<state.lineStates.Length; i++)
		{
			BookSketchLine line = CreateNewLine();
			line.SetState(state.lineStates[i]);
			lines.Add(line);
		}
		
		// select lines from state
		for(int i=0; i<state.selectedLineIndices.Length; i++)
		{
			// Relies on the line order matching the order used when the indices were stored.
			selectedLines.Add(lines[state.selectedLineIndices[i]]);
			lines[state.selectedLineIndices[i]].Select();
		}
		
		// adopt control state for ui indication
		controlState = state.controlState;

		UpdateQueueOrder();
		UpdateSketchData();
	}

	// create an instance of the bookSketchLinePrefab with this class attached as "lines" child object
	private BookSketchLine CreateNewLine()
	{
		BookSketchLine bookLine = (GameObject.Instantiate(bookSketchLinePrefab, transform.position, transform.rotation) as GameObject).GetComponent<BookSketchLine>();
		bookLine.transform.SetParent(transform);
		// After parenting, the scale is reset so the line follows the parent's scale instead of
		// keeping its earlier world size.
		bookLine.transform.localScale = Vector3.one;
		return bookLine;
	}
	
	// update queue depend on the line index
	private void UpdateQueueOrder()
	{
		for(int i=0; i<lines.Count; i++)
		{
			// A later line in the list gets a higher depth, e.g. the third line gets 10002. This
			// must rerun whenever lines is rebuilt or extended so newer strokes keep their order.
			lines[i].renderQueueDepth = 10000 + i;
		}
	}

	public void OnPress(bool pressed)
	{
		if(pressed)
		{
			switch(controlState)
			{
				case ControlStates.WaitingForDrawStart:
					// start drawing a new line
					controlState = ControlStates.Drawing;
					currentDrawingLine = CreateNewLine();
					currentDrawingLine.thickness = lastUsedLineThickness;
					currentDrawingLine.colorIndex = lastUsedLineColorIndex;
					currentDrawingLine.opacityType = lastUsedLineOpacityType;
					currentDrawingLine.style = lastUsedLineStyle;

					currentDrawingLine.AppendNewPoint(Input.mousePosition);
					// The new line is added to lines right away so it gets the top render depth
					// while being drawn. Its undo state is saved later by the timer in Update.
					lines.Add(currentDrawingLine);
					UpdateQueueOrder();
					break;
				case ControlStates.WaitingForSelectStart:
					controlState = ControlStates.Selecting;
					// A drag call right away selects lines under the pointer at the moment of the
					// press, before any movement.
					OnDrag(Vector2.zero);
					break;
			}
		}
		else
		{
			switch(controlState)
			{
				case ControlStates.Drawing:
					// save the last line
					currentDrawingLine.EndDrawing();
					// wait before automatically saving undo state to get line smoothing working
					waitForSaveUndoState = 0.5f;
					controlState = ControlStates.WaitingForDrawStart;
					break;
				case ControlStates.Selecting:
					// The whole drag selection is saved as one undo step.
					SaveUndoState();
					controlState = ControlStates.WaitingForSelectStart;
					break;
			}
		}
	}
      
	// delta is ignored for mouse dragging/moving				 
	public void OnDrag(Vector2 delta)
	{
		switch(controlState)
		{
			case ControlStates.Drawing:
				currentDrawingLine.AppendNewPoint(Input.mousePosition);
				break;
			case ControlStates.Selecting:
				// select lines that are under the mouse
				Vector2 mouse = UIDisplayInfo.GetMousePosition();
				foreach(BookSketchLine l in lines)
				{
					if(l.GetNearestDistanceToPoint(mouse) <= selectionRadius)
					{
						if(!selectedLines.Contains(l))
						{
							selectedLines.Add(l);
							l.Select();
						}
					}
				}
				break;
		}
	}
	
	private void Update()
	{
		// automatically save undo state when not drawing and the timer has run out
		if((waitForSaveUndoState != -1) && (controlState != ControlStates.Drawing))
		{
			// Unscaled time keeps the countdown running even when the time scale is zero. While a
			// new stroke is being drawn the timer pauses, and the next release resets it to 0.5,
			// so a quick series of strokes gives one undo state.
			waitForSaveUndoState -= Time.unscaledDeltaTime;
			if(waitForSaveUndoState < 0)
			{
				waitForSaveUndoState = -1;
				SaveUndoState();
				BookToolbarSketchContent.instance.UpdateButtons();
			}
		}

		// automatically save undo state after adjusting line thickness with slider (but only at the end)
		if(waitForSaveUndoStateMouseUp && Input.GetMouseButtonUp(0))
		{
			waitForSaveUndoStateMouseUp = false;
			SaveUndoState();
			BookToolbarSketchContent.instance.UpdateButtons();
		}
	}

	private bool waitForSaveUndoStateMouseUp = false;
}
