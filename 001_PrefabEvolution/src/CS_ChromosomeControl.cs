/*
 * Scene controller that moves the camera between a chromosome view and a vitamin C view and
 * sequences an optional intro. Init with an intro plays the transition to vitamin C and sets
 * watchAnimPercent. Without one, it jumps straight to the chromosome view. The chromosome setup
 * applies the camera, fog, buttons, the other chromosomes and a combineControl reset. It is
 * reached through Update once the main chromosome passes 0.8, through FinishIntro, or directly in
 * Init. Update also ramps the fog and keeps a slider-chosen number of other chromosomes animating,
 * and Reset turns all of this off.
 */
using UnityEngine;

public class CS_ChromosomeControl : CoreSceneController, CS_IStateControl  { 
	public VitaminCBackgroundControl freeVitCs;

	public CoreCameraTransitionInstance transToVitC;
	public CoreCameraTransitionInstance transToChromosome;
	public CoreCameraTransitionInstance showChromosome;
	public CoreCameraTransitionInstance showVitC;

	public CS_SingleChromosome mainChromosomeControl;
	public CS_SingleChromosome[] otherChromosomeControls;

	public CS_StartControl startControl;
	public GameObject cellCoreInside;

	public GameObject marker;

	public CoreUIEventButton[] eventButtons;

	private bool watchAnimPercent;
	private bool doOtherChomosomes;

	// 0: chromosome view, 1: vitamin C view
	private int view;
	public void Reset() {
		freeVitCs.Reset ();
		mainChromosomeControl.Reset ();
		mainChromosomeControl.gameObject.SetActive (false);
		cellCoreInside.SetActive (false);
		watchAnimPercent = false;

		RenderSettings.fog = false;

		foreach (CS_SingleChromosome s in otherChromosomeControls) {
			s.Reset ();
			s.gameObject.SetActive (false);
		}
		doOtherChomosomes = false;
		marker.SetActive (false);

		ShowButtons (false);
	}

	public void Init( bool  withIntro ) {		
		view = 0;
		SetActiveButton (0);
		MicronutrientSlider.instance.hidden = false;
		CoreUISpeedSlider.instance.hidden = true;
		freeVitCs.Init ();
		cellCoreInside.SetActive (true);
		if (withIntro) {           
			transToVitC.coreCameraTransition.Play ();
			watchAnimPercent = true;
		} else {
			mainChromosomeControl.gameObject.SetActive (true);
			transToChromosome.Apply ();

			SetFog (1f);
			marker.SetActive (true);
			ShowButtons (true);
			doOtherChomosomes = true;
			CS_GlobalControl.instance.combineControl.Reset ();
		}

		foreach (CS_SingleChromosome s in otherChromosomeControls) {
			s.gameObject.SetActive (true);
		}
		mainChromosomeControl.Init (withIntro);
	}

	public void FinishIntro() {

		// When skipping while the intro is still running, snaps the camera to the chromosome view
		// instead of waiting for the transition.
		if (transToVitC.coreCameraTransition.isPlaying || watchAnimPercent) {
			transToChromosome.Apply ();
		}
		ShowButtons (true);
		startControl.Reset ();
		mainChromosomeControl.gameObject.SetActive (true);
		mainChromosomeControl.Init( false);
		watchAnimPercent = false;
		doOtherChomosomes = true;
		SetFog (1f);
		CS_GlobalControl.instance.combineControl.Reset ();
	}

	private void SetFog( float percent ) {
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogColor = Color.black;

		// At 0 both distances are 250; at 1 the fog starts at 45 and ends at 113.
		RenderSettings.fogStartDistance = Mathf.Lerp (250, 45, percent); 
		RenderSettings.fogEndDistance = Mathf.Lerp (250, 113, percent);

	}

	/// <summary>
	/// Any other event name leaves the view and buttons unchanged.
	/// </summary>
	public override void TriggerEvent(string eventName) { 
		switch (eventName) {
			case "CS_ch_chomosome":
				showChromosome.coreCameraTransition.Play ();
			
				SetActiveButton (0);
			
				view = 0;
				break;
			case "CS_ch_vitC":
				showVitC.coreCameraTransition.Play ();

				SetActiveButton (1);
			
				view = 1;
				break;
		}
	}

	/// <summary>
	/// Toggles through TriggerEvent so the camera, button highlight and view index stay in step.
	/// </summary>
	public void SwitchView() {
		switch (view) {

			case 0:
				TriggerEvent ("CS_ch_vitC");
				break;
			case 1:
				TriggerEvent ("CS_ch_chomosome");
				break;
		}
	}

	private void SetActiveButton( int index ) {
		for (int i = 0; i < eventButtons.Length; i++) {
			eventButtons [i].isActive = i == index;
		}
	}

	public void ShowButtons(bool show) {
		for (int i = 0; i < eventButtons.Length; i++) {
			eventButtons [i].hidden = !show;
		}
	}

	void Update() {

		float min = 0.8f;
		float max = 1f;

		if (mainChromosomeControl.IsAnimating ()) {
			float animPercent = mainChromosomeControl.GetAnimPercent ();

			marker.SetActive (animPercent > 0.75f);
			// Clearing watchAnimPercent makes this handoff run once per intro.
			if (watchAnimPercent && animPercent > 0.8f ) {
				watchAnimPercent = false;

				startControl.Reset ();
				ShowButtons (true);
				CS_GlobalControl.HideSkipButton ();
				mainChromosomeControl.gameObject.SetActive (true);
				transToChromosome.coreCameraTransition.Play ();
			doOtherChomosomes = true;	
				CS_GlobalControl.instance.combineControl.Reset ();
			}

			// Fog ramps over 0.8 to 1.0; at 0.9 the percent is 0.5, giving a start of 147.5 and an
			// end of 181.5.
			if (animPercent > min) {
				SetFog (Mathf.Clamp01 ((animPercent - min) / (max - min)));
			}
		} 

		if (doOtherChomosomes) {
			for (int i = 0; i < otherChromosomeControls.Length; i++) {
				// With 4 chromosomes and slider 0.5, indices 0 and 1 keep animating, restarting
				// when idle, while 2 and 3 are reset.
				if (MicronutrientSlider.instance.value * otherChromosomeControls.Length <= i) {
					otherChromosomeControls [i].Reset ();
				} else if (!otherChromosomeControls[i].IsAnimating()) {
					otherChromosomeControls [i].Init (true);
				}
			}
		}
	}
}
