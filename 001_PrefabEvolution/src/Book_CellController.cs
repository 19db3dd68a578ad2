/*
 * Switches a cell model among three display variants (full, cut, transparent) by activating one of
 * three assigned objects and deactivating the other two. Start shows the cut variant and unhides
 * the micronutrient slider if one is assigned. It also saves the global CoreMarker.displayType so
 * that OnDestroy can restore it. Scene events reach SetState through TriggerEvent, so an event
 * name doubles as a state name.
 */
using UnityEngine;

public class Book_CellController : CoreSceneController {

	public MicronutrientSlider micronutrientSlider;

	public enum CellState {NONE,CELL_OPAQUE,CELL_CUT,CELL_TRANSPARENT};

	public CellState			cellState;
	
	public GameObject			cellFull;
	public GameObject			cellCut;
	public GameObject			cellTransparent;

	private CoreMarkerDisplayType	markerDisplayType;

	override protected void Start () {
		base.Start();
		SetState("CL_cut",true);
		
		markerDisplayType = CoreMarker.displayType;

		if( micronutrientSlider!=null ) micronutrientSlider.hidden = false;
	}

	override protected void OnDestroy () {
		base.OnDestroy();
		CoreMarker.displayType = markerDisplayType;
	}
	
	public override void SetState(string stateName,bool setImmediate) {
		// Names other than these three fall through and change nothing. Each case acts only when
		// the state really changes, so a repeated call leaves the objects untouched.
		switch( stateName) {
			case "CL_opaque":
				if (cellState!=CellState.CELL_OPAQUE) {
					cellState = CellState.CELL_OPAQUE;
					if (cellFull!=null) cellFull.SetActive(true);
					if (cellCut!=null) cellCut.SetActive(false);
					if (cellTransparent!=null) cellTransparent.SetActive(false);
				}
			break;
			case "CL_cut":
				if (cellState!=CellState.CELL_CUT) {
					cellState = CellState.CELL_CUT;
					if (cellFull!=null) cellFull.SetActive(false);
					if (cellCut!=null) cellCut.SetActive(true);
					if (cellTransparent!=null) cellTransparent.SetActive(false);
				}
			break;
			case "CL_transparent":
				if (cellState!=CellState.CELL_TRANSPARENT) {
					cellState = CellState.CELL_TRANSPARENT;
					if (cellFull!=null) cellFull.SetActive(false);
					if (cellCut!=null) cellCut.SetActive(false);
					if (cellTransparent!=null) cellTransparent.SetActive(true);
				}
			break;		
		}
	}

	public override void TriggerEvent(string eventName) {
		SetState(eventName,true);
	}
}
