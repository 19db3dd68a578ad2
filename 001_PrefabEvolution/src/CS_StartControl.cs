/*
 * Builds the start scene: it shows the cell, the inner core, the free-vitamin-C background and
 * singleVitC, snaps the camera with transStart, and resets the chromosome so it waits at its
 * spline start. Reset hides the same objects, while FinishIntro and SwitchView do nothing here.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CS_StartControl : MonoBehaviour, CS_IStateControl {

	public GameObject cell;
	public VitaminCBackgroundControl freeVitCs;
	public CoreCameraTransitionInstance transStart;

	public CS_SingleChromosome mainChromosomeControl;
	public GameObject singleVitC;

	public GameObject cellCoreInner;

	public void Reset(){
		this.cell.SetActive(false);
		this.cellCoreInner.SetActive(false);
		this.freeVitCs.Reset();
		this.mainChromosomeControl.gameObject.SetActive(false);
		this.singleVitC.SetActive(false);
	}

	public void Init(bool withIntro = false){
		this.cellCoreInner.SetActive(true);
		CS_GlobalControl.HideSkipButton();
		MicronutrientSlider.instance.hidden = false;
		CoreUISpeedSlider.instance.hidden = true;
		this.cell.SetActive(true);
		this.freeVitCs.Init();
		this.singleVitC.SetActive(true);
		this.transStart.coreCameraTransition.Apply();
		this.mainChromosomeControl.gameObject.SetActive(true);
		// Reset follows activation, which leaves the chromosome not animating while its Update
		// still refreshes its materials.
		this.mainChromosomeControl.Reset();
	}

	public void FinishIntro(){

	}

	public void SwitchView(){
		
	}
}
