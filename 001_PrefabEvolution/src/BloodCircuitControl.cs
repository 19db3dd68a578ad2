/*
 * Switches the scene between a full heart and a cut-open heart model, and blinks one of two sets
 * of circuit meshes with a highlight material. Start stores each renderer's original materials so
 * ResetHighlights can put them back. TriggerEvent picks the small or big set, and
 * StartNewHighlight arms the blink counters, which Update then runs down on unscaled time. The
 * open/close button toggles between the two heart views: ShowHeartFull clears its isActive flag
 * and ShowHeartCut sets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodCircuitControl : CoreSceneController {

	public int blinkCount = 4;
	public float blinkDuration = 0.3f;

	/// <summary>
	/// Remaining on/off cycles of the current blink; zero means no blink is running and Update
	/// leaves the materials alone.
	/// </summary>
	private int blinkCountLeft = 0;
	/// <summary>
	/// Seconds until the next on/off flip, counted down in Update.
	/// </summary>
	private float blinkTimeLeft = 0f;
	
	public MeshRenderer[] smallCircuitObjectsToHighlight;
	public MeshRenderer[] bigCircuitObjectsToHighlight;

	/// <summary>
	/// Parallel to the renderer arrays: entry i holds the materials of renderer i. ResetHighlights
	/// depends on this order and length, so the arrays must not change after Start.
	/// </summary>
	private List<Material[]> originalSmallCircuitMaterials;
	private List<Material[]> originalBigCircuitMaterials;
	public Material highlightMaterial;
	/// <summary>
	/// A one-element array, so a blink replaces each renderer's whole material array with just the
	/// highlight material.
	/// </summary>
	private Material[] highlightMaterials;

	private bool highlightSmallCircuit = false;
	private bool blinkingOn = false;

	private bool showingFullHeart = false;
	public PrefabInstantiator heartCutInstantiator;
	public PrefabInstantiator heartFullInstantiator;
	public CoreUIEventButton openCloseButton;

	private void ShowHeartFull()	{
		if(heartCutInstantiator.instantiatedObject != null){
			// The cut heart instance is destroyed before the full heart is spawned, so only one
			// heart exists at a time.
			Destroy(heartCutInstantiator.instantiatedObject);
		}
		showingFullHeart = true;
		openCloseButton.isActive = false;
		heartFullInstantiator.Execute<HeartAnimatorBase>();
	}

	private void ShowHeartCut()	{
		if(heartFullInstantiator.instantiatedObject != null){
			Destroy(heartFullInstantiator.instantiatedObject);
		}
		
		HeartAnimatorCut heartCut = heartCutInstantiator.Execute<HeartAnimatorCut>();
		// Six flags each: no entry arrows are shown, and exit arrows only at index 1 and 3.
		heartCut.arrows.showEntries = new bool[]{ false,false,false,false,false,false };
		heartCut.arrows.showExits = new bool[]{ false,true,false,true,false,false };

		showingFullHeart = false;
		openCloseButton.isActive = true;
	}

	protected override void Start ()	{
		openCloseButton.callbackFunction = OpenCloseButtonCallback;
		// Spawns the full heart first, so the scene opens on it and the button starts inactive.
		ShowHeartFull();
		originalSmallCircuitMaterials = new List<Material[]>();
		for (int i = 0, len = smallCircuitObjectsToHighlight.Length; i < len; i++){
			// Reading materials gives this renderer's own material instances, which are kept so
			// the blink can restore them.
			originalSmallCircuitMaterials.Add(smallCircuitObjectsToHighlight[i].materials);
		}
		originalBigCircuitMaterials = new List<Material[]>();
		for (int i = 0, len = bigCircuitObjectsToHighlight.Length; i < len; i++){
			originalBigCircuitMaterials.Add(bigCircuitObjectsToHighlight[i].materials);
		}
		highlightMaterials = new Material[]{ highlightMaterial };
		// Runs after the lists and the highlight array exist, so nothing triggered from the base
		// start finds them null.
		base.Start();
	}

	// -- Event Callbacks ---------------------------------------------------------
	private void OpenCloseButtonCallback()	{
		if (showingFullHeart){
			ShowHeartCut();
		} else {
			ShowHeartFull();
		}
	}

	// -- Event Callbacks ---------------------------------------------------------
	public override void TriggerEvent(string eventName)	{
		switch(eventName){
			case "BC_highlightSmallCircuit":
				HighlightSmallCircuit();
				break;
			case "BC_highlightBigCircuit":
				HighlightBigCircuit();
				break;
		}
	}

	// -- Controlling circuit highlighting ----------------------------------------
	public void HighlightSmallCircuit()	{
		highlightSmallCircuit = true;
		StartNewHighlight();
	}
	public void HighlightBigCircuit()	{
		highlightSmallCircuit = false;
		StartNewHighlight();
	}

	private void StartNewHighlight()	{
		// Restores both sets first, so switching sets mid-blink does not leave the other set stuck
		// in the highlight.
		ResetHighlights();
		blinkingOn = false;
		blinkCountLeft = blinkCount;
		// Zero makes the very next Update flip the highlight on, with no initial delay.
		blinkTimeLeft = 0f;
	}

	public void ResetHighlights()	{
		for (int i = 0, len = smallCircuitObjectsToHighlight.Length; i < len; i++){
			smallCircuitObjectsToHighlight[i].materials = originalSmallCircuitMaterials[i];
		}
		for (int i = 0, len = bigCircuitObjectsToHighlight.Length; i < len; i++){
			bigCircuitObjectsToHighlight[i].materials = originalBigCircuitMaterials[i];
		}
	}

	// -- Update ------------------------------------------------------------------

	private void Update()	{
		// Forces global heart sounds off on every frame while this scene runs.
		HeartAnimatorBase.globalPlaySounds = false;
		
		// Worked example with blinkCount 4 and blinkDuration 0.3: on at 0 s, off at 0.3 s (3
		// left), on at 0.6, off at 0.9 (2), on at 1.2, off at 1.5 (1), on at 1.8, off at 2.1 (0),
		// then idle.
		if (blinkCountLeft > 0f){
			// MoveTowards stops exactly at 0, so the equality test below is reliable.
			blinkTimeLeft = Mathf.MoveTowards(blinkTimeLeft, 0f, Time.unscaledDeltaTime);
			if (blinkTimeLeft == 0f){
				blinkTimeLeft = blinkDuration;
				blinkingOn = !blinkingOn;
				if (blinkingOn){
					if (highlightSmallCircuit){
						for (int i = 0, len = smallCircuitObjectsToHighlight.Length; i < len; i++){
							smallCircuitObjectsToHighlight[i].materials = highlightMaterials;
						}
					} else {
						for (int i = 0, len = bigCircuitObjectsToHighlight.Length; i < len; i++){
							bigCircuitObjectsToHighlight[i].materials = highlightMaterials;
						}
					}
				} else {
					ResetHighlights();
					// Only the off half counts down, so every cycle ends with the original
					// materials restored.
					blinkCountLeft--;
				}
			}
		}
	}
}
