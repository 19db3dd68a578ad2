/*
 * Undo snapshot of sketch editing: last line settings, each line's state, the control state and
 * the selected line indices.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BookSketchUndoState
{
    public float lastUsedLineThickness;
    public int lastUsedLineColorIndex;
    public int lastUsedLineOpacityType;
    public int lastUsedLineStyle;
    public BookSketchLineState[] lineStates;
    public BookPageSketchControl.ControlStates controlState;
    public int[] selectedLineIndices;
}
