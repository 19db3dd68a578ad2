/*
 * Builds and animates a collagen assembly scene from template objects. Init clones the inner,
 * outer, fibril and fiber controls. It places each clone at a computed goal and start position and
 * records them in lists. Update then advances three wrapping progress values each frame and hands
 * each clone a phase offset by its index, while the micronutrient slider sets the speed and how
 * many pieces count as activated by vitamin C. With an intro, Update follows the ER control's
 * progress through three intro states before building the scene via Init(false). Reset destroys
 * clones but keeps the templates, so Reset and Init can be repeated.
 */
using System.Collections.Generic;
using UnityEngine;

public class CS_CollagenCombineControl : CoreSceneController, CS_IStateControl {

	public CS_ERControl erControl;
	public CollagenInnerControl collagenFloatControl;
	public CollagenOuterControl outerCollagenControl;
	public CollagenFibrilleControl collagenFibrilleControl;
	public CollagenFibrilleControl collagenFibrilleOneMatControl;
	public CollagenFiberControl collagenFiberControl;
	public Spline flyOutSpline;
	public GameObject cell;
	public GameObject fiberSpline;
	public GameObject fiberMoveSpline;
	public CollagenFiberControl[] flowFibers;
	public Transform buildPosition;
	public Transform buildFiberPosition;
	public float productionPercent = 0f;
	public float innerProductionPercent = 0f;
	public float fiberProductionPercent = 0f;
	public GameObject vitC;

	/// <summary>
	/// The random lists hold shuffled subsets of the outer and fibril clones; Update activates a
	/// leading fraction of them by vitamin C, so activation spreads in random order.
	/// </summary>
	private List<CollagenInnerControl> collagenFloatControls = new List<CollagenInnerControl>();
	private List<CollagenOuterControl> collagenOuterFloatControls = new List<CollagenOuterControl>();
	private List<CollagenOuterControl> randomCollagenOuterFloatControls = new List<CollagenOuterControl>();
	private List<CollagenFibrilleControl> collagenFibrilleControls = new List<CollagenFibrilleControl>();
	private List<CollagenFibrilleControl> randomCollagenFibrilleControls = new List<CollagenFibrilleControl>();
	private List<CollagenFiberControl> collagenFiberControls = new List<CollagenFiberControl>();

	private int innerCount = 5;
	private int outerCount = 24;
	private int fibrilleCount = 38;
	private int fiberCount = 4;

	private bool intro = false;
	private bool isActive = false;

	/// <summary>
	/// 0 waits for the ER production to wrap, 1 fades to black and builds the scene, 2 waits for
	/// the start camera transition to end.
	/// </summary>
	private int introState = 0;
	/// <summary>
	/// Previous frame's ER progress; a drop below it means the ER cycle wrapped around.
	/// </summary>
	private float lastERControlProductionPercent = 0f;

	public CoreCameraTransitionInstance transBindToCollagene;
	public CoreCameraTransitionInstance transStartIntro;
	public CoreCameraTransitionInstance transStart;
	public CoreCameraTransitionInstance transStartQuick;
	public CoreCameraTransitionInstance transProductionState1;
	public CoreCameraTransitionInstance transVitCCloseUp;
	public CoreCameraTransitionInstance transProductionState2;
	public CoreCameraTransitionInstance transFollowFibrille;
	public CoreCameraTransitionInstance transProductionState3;
	public CoreCameraTransitionInstance transOverview;
	public CoreCameraTransitionInstance transFollowProduction;

	public CoreUIEventButton[] eventButtons;
	/// <summary>
	/// Static, so it is shared by every instance; when false, events are ignored, buttons stay
	/// hidden, no free vitamin C is spawned and speed follows the vitamin slider.
	/// </summary>
	public static bool isMainControl = false;
	private bool isSpecialSliderState = false;
	/// <summary>
	/// Current position in the five-step SwitchView cycle, set by the events that TriggerEvent
	/// handles.
	/// </summary>
	private int view = 0;
	private float vitPercent = 1f;
	private bool initFirstState = false;

	/// <summary>
	/// Slot 0 is never filled by Init, so every loop over this array checks for null.
	/// </summary>
	private GameObject[] freeVitC = new GameObject[0];
	
	/// <summary>
	/// Only the start event sets isSpecialSliderState, which hides the speed slider and makes
	/// Update derive speed from the vitamin slider. Stage2, followFibrille and stage3 leave view
	/// and buttons unchanged. Unknown names change nothing.
	/// </summary>
	public override void TriggerEvent(string eventName) {
		if (!isMainControl)
			return;
		bool showSpeedSlider = false;
		bool useTriggerEvent = true;
		switch (eventName){
		case "CS_combine_start":
			transStartQuick.Play();
			showSpeedSlider = true;
			SetActiveButton(1);
			view = 0;
			break;
		case "CS_combine_stage1":
			transProductionState1.Play();
			SetActiveButton(2);
			view = 1;
			break;
		case "CS_combine_vitCCloseUp":
			// The target must be set before Play so the camera centers on the outer control's
			// vitamin C.
			transVitCCloseUp.coreCameraTransition.goalValues.centerTransform = outerCollagenControl.GetVitc2Transform();
			transVitCCloseUp.Play();
			SetActiveButton(3);
			view = 2;
			break;
		case "CS_combine_followProduction":
			transFollowProduction.Play();		
			SetActiveButton(4);
			view = 3;
			break;
		case "CS_combine_overview":
			transOverview.Play();
			SetActiveButton(0);
			view = 4;
			break;
		case "CS_combine_stage2":
			transProductionState2.Play();
			break;
		case "CS_combine_followFibrille":
			transFollowFibrille.Play();
			break;
		case "CS_combine_stage3":
			transProductionState3.Play();
			break;
		default:
			useTriggerEvent = false;
			break;
		}
		if(useTriggerEvent){
			isSpecialSliderState = showSpeedSlider;
			CoreUISpeedSlider.instance.hidden = isSpecialSliderState;
		}
	}
	
	/// <summary>
	/// Advances 0→1→2→3→4→0 by firing the next view's event, which itself updates view.
	/// </summary>
	public void SwitchView () {
		switch(view){
		case 0:
			TriggerEvent("CS_combine_stage1");
			break;
		case 1:
			TriggerEvent("CS_combine_vitCCloseUp");
			break;
		case 2:
			TriggerEvent("CS_combine_followProduction");
			break;
		case 3:
			TriggerEvent("CS_combine_overview");
			break;
		case 4:
			TriggerEvent("CS_combine_start");
			break;
		}
	}
	
	/// <summary>
	/// Button indices are fixed per event: overview 0, start 1, stage1 2, close-up 3, follow
	/// production 4.
	/// </summary>
	private void SetActiveButton(int index){
		for (int i=0; i < eventButtons.Length; i++)
				eventButtons[i].isActive = (i == index);
	}
	
	//turn on and off buttons if they will be shown or not
	public void ShowButtons(bool show){
		// Non-main instances hide every button regardless of show.
		for (int i=0; i < eventButtons.Length; i++)
				eventButtons[i].hidden = !(isMainControl?show:false);
	}
	

	/// <summary>
	/// Removes clones created by Init while keeping the templates, which are reset and deactivated
	/// instead.
	/// </summary>
	public void Reset() {
		ShowButtons(false);
		collagenFibrilleControl.Reset();
		collagenFibrilleControl.gameObject.SetActive(false);
		cell.SetActive(false);
		fiberSpline.SetActive(false);
		fiberMoveSpline.SetActive(false);
		vitC.SetActive(false);
		intro = false;
		isActive = false;
		productionPercent = 0f;
		innerProductionPercent = 0f;
		fiberProductionPercent = 0f;
		flyOutSpline.gameObject.SetActive(false);
		for(int i=0; i < freeVitC.Length; i++){
			if(freeVitC[i]!=null)
				GameObject.DestroyImmediate(freeVitC[i],false);			
		}
		for (int i = 0; i < collagenFiberControls.Count; i++) {
			GameObject.DestroyImmediate(collagenFiberControls[i].fiberSpline.gameObject,false);
			GameObject.DestroyImmediate(collagenFiberControls[i].gameObject,false);
		}
		collagenFiberControls.Clear();
		collagenFiberControl.gameObject.SetActive(false);
		for (int i = 0; i < collagenFibrilleControls.Count; i++) {
			// Entry 19 is the collagenFibrilleControl template itself (Init reuses it at i == 19),
			// so it must survive.
			if (i != 19)
				GameObject.DestroyImmediate(collagenFibrilleControls[i].gameObject,false);
		}
		collagenFibrilleControls.Clear();
		randomCollagenFibrilleControls.Clear();
		// The last entry is outerCollagenControl itself, so the loop stops one short.
		for (int i = 0; i < collagenOuterFloatControls.Count - 1; i++) {
			GameObject.DestroyImmediate(collagenOuterFloatControls[i].gameObject,false);
		}
		collagenOuterFloatControls.Clear();
		randomCollagenOuterFloatControls.Clear();
		// Entry 0 is the collagenFloatControl template, so destruction starts at 1.
		for (int i = 1; i < collagenFloatControls.Count; i++) {
			GameObject.DestroyImmediate(collagenFloatControls[i].gameObject);
		}
		collagenFloatControls.Clear();
		collagenFloatControl.gameObject.SetActive(false);
		foreach(CollagenFiberControl control in flowFibers){
			control.gameObject.SetActive(false);
		}
		outerCollagenControl.Reset();
		outerCollagenControl.gameObject.SetActive(false);
		collagenFibrilleOneMatControl.Reset();
		collagenFibrilleOneMatControl.gameObject.SetActive(false);
	}

	/// <summary>
	/// Calls Reset first so repeated Init calls do not stack clones. With an intro it only starts
	/// the ER scene; Update or FinishIntro later calls Init(false).
	/// </summary>
	public void Init(bool withIntro) {
		view = 0;
		Reset();
		SetActiveButton(1);
		MicronutrientSlider.instance.hidden = false;
		CoreUISpeedSlider.instance.Reset();
		intro = withIntro;
		if (withIntro) {
			lastERControlProductionPercent = 0f;
			introState = 0;
			erControl.ShowButtons(false);
			erControl.TriggerEvent("CS_er_verdrillung");
		}
		else { 
			fiberSpline.SetActive(true);
			fiberMoveSpline.SetActive(true);
			collagenFibrilleControl.gameObject.SetActive(true);
			cell.SetActive(true);
			flyOutSpline.gameObject.SetActive(true);
			isActive = true;
			ShowButtons(true);
			if(isMainControl)
				transStartQuick.Apply();
			foreach(CollagenFiberControl control in flowFibers){
				control.gameObject.SetActive(true);
			}
			isSpecialSliderState = true;
			CoreUISpeedSlider.instance.hidden = true;

			//vitcs
			vitC.SetActive(true);
			// Free vitamin C particles spawn only for the main control. Offsets reach ±60 in x and
			// y and -150 to +30 in z around buildPosition.
			freeVitC = new GameObject[(isMainControl ? 500 : 0)];
			for(int i=1; i < freeVitC.Length; i++){
				GameObject clone = Instantiate(vitC, buildPosition.position + new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-2.5f,0.5f))*60f, Quaternion.identity) as GameObject;
				clone.transform.parent = vitC.transform.parent;
				freeVitC[i] = clone;
			}
			// The template is hidden after cloning; clones made while it was active stay active.
			vitC.SetActive(false);
			
			collagenFiberControl.gameObject.SetActive(true);
			// Each fiber clone gets its own copy of the spline so the fibers do not share one
			// path.
			for (int i = 0; i < fiberCount; i++) {
				CollagenFiberControl ff = GameObject.Instantiate(collagenFiberControl.gameObject).GetComponent<CollagenFiberControl>();
				ff.transform.parent = collagenFiberControl.transform.parent;

				Spline spline = GameObject.Instantiate(collagenFiberControl.fiberSpline.gameObject).GetComponent<Spline>();
				spline.transform.parent = collagenFiberControl.fiberSpline.transform.parent;
				ff.fiberSpline = spline;
				ff.bender.isPrefab = false;

				collagenFiberControls.Add(ff);
			}
			collagenFiberControl.gameObject.SetActive(false);
			collagenFibrilleOneMatControl.gameObject.SetActive(true);
			// 38 fibrils form two layers of 19. j = i % 19: j 0 is the center, 1 to 6 a unit
			// hexagon ring, 7 to 18 the outer ring. For example, j = 8 gives (1.5, 0.866).
			for(int i=0; i < fibrilleCount; i++){
				CollagenFibrilleControl ff = null;
				if(i==19){
					ff = collagenFibrilleControl;
				}else{
					ff = GameObject.Instantiate(collagenFibrilleOneMatControl.gameObject).GetComponent<CollagenFibrilleControl>();
					ff.transform.parent = collagenFibrilleControl.transform.parent;
				}

				int j = i % 19;
				Vector2 position = Vector2.zero;
				if (j > 0 && j < 7) {
					position = new Vector2(Mathf.Cos((j-1) / 6f * 360f * Mathf.Deg2Rad), Mathf.Sin((j-1) / 6f * 360f * Mathf.Deg2Rad));
				}
				else if (j != 0) {
					float t = Mathf.Cos(60f * Mathf.Deg2Rad);
					float t2 = Mathf.Sin(60f * Mathf.Deg2Rad);
					switch (j) {
					case 7:
						position = new Vector2(2f, 0f);
						break;
					case 8:
						position = new Vector2(t+1f, t2);
						break;
					case 9:
						position = new Vector2(1f, t2*2f);
						break;
					case 10:
						position = new Vector2(0f, t2*2f);
						break;
					case 11:
						position = new Vector2(-1f, t2*2f);
						break;
					case 12:
						position = new Vector2(-t-1f, t2);
						break;
					case 13:
						position = new Vector2(-2f, 0f);
						break;
					case 14:
						position = new Vector2(-t-1f, -t2);
						break;
					case 15:
						position = new Vector2(-1f, -t2*2f);
						break;
					case 16:
						position = new Vector2(0f, -t2*2f);
						break;
					case 17:
						position = new Vector2(1f, -t2*2f);
						break;
					case 18:
						position = new Vector2(t+1f, -t2);
						break;
					}
				}
				
				// Ring coordinates scale by 2.4; layer 0 sits at z - 84 and layer 1 at z - 56.
				ff.goalPosition = new Vector3(buildFiberPosition.position.x + position.x*2.4f, buildFiberPosition.position.y + position.y*2.4f, buildFiberPosition.position.z + Mathf.FloorToInt(i / 19) * 28f - 84f);
				if (i != 19) {
					// Start lies 150 times farther along the radial direction plus ±50 noise, so
					// fibrils fly in from outside. The template at i == 19 starts just behind
					// buildPosition.
					ff.startPosition = new Vector3(buildFiberPosition.position.x + (ff.goalPosition.x - buildFiberPosition.position.x) * 150f + Random.Range(-1f, 1f) * 50f, buildFiberPosition.position.y + (ff.goalPosition.y - buildFiberPosition.position.y) * 150f + Random.Range(-1f, 1f) * 50f, ff.goalPosition.z + Random.Range(-1f, 1f) * 50f);
				}
				else {
					ff.startPosition = buildPosition.position - Vector3.forward * 2.5f;
				}
				ff.endPosition = ff.startPosition;
				// Example values: i = 0 gives 0.75, i = 18 gives 0.66, i = 19 gives 0.755 and i =
				// 37 gives 0.665.
				ff.disappearPercent = 0.75f + (Mathf.FloorToInt(i / 19)) * 0.1f - i*0.005f;
				ff.Init();
				collagenFibrilleControls.Add(ff);
				// The template and every fourth fibril are excluded from vitamin C gating; the
				// rest go in at random indices to shuffle the order.
				if (i != 19 && i % 4 != 0)
					randomCollagenFibrilleControls.Insert(Random.Range(0, randomCollagenFibrilleControls.Count-1), ff);
			}
			collagenFibrilleOneMatControl.gameObject.SetActive(false);
			outerCollagenControl.gameObject.SetActive(true);
			// The template outer piece starts at 96% along the fly-out spline with the spline's
			// orientation.
			outerCollagenControl.startPosition = flyOutSpline.GetPositionOnSpline(0.96f);
			outerCollagenControl.transform.rotation = flyOutSpline.GetOrientationOnSpline(0.96f);
			outerCollagenControl.startRotation = outerCollagenControl.transform.eulerAngles;
			//Set which one will never fade out
			outerCollagenControl.iAmSpecial = true;
			
			for (int i = 0; i < outerCount; i++) {
				CollagenOuterControl outerC = null ;
				if(i == (outerCount - 1)){
					outerC = outerCollagenControl;
				}else{
					outerC = GameObject.Instantiate(outerCollagenControl.gameObject).GetComponent<CollagenOuterControl>();
				}
				
				outerC.transform.parent = outerCollagenControl.transform.parent;
				// Goals form a helix with six pieces per turn, radius 0.7, rising 1 unit in z per
				// piece. For example, i = 1 gives an offset of (0.606, 0.35, 1). The last piece's
				// z rotation works out to -25.
				outerC.goalPosition = new Vector3(buildPosition.position.x + Mathf.Sin(i / 6f * 360f * Mathf.Deg2Rad) * 0.7f, buildPosition.position.y + Mathf.Cos(i / 6f * 360f * Mathf.Deg2Rad) * 0.7f, buildPosition.position.z + i);
				outerC.goalRotation = new Vector3(360f, 180f, ((outerCount - 1) * -60f + 60f * i) + -25f);
				// Only clones get a scattered start 60 times farther out, ±5; the template keeps
				// its spline start set above.
				if (i < outerCount - 1) {
					outerC.startRotation = outerC.goalRotation;
					outerC.startPosition = new Vector3(buildPosition.position.x + (outerC.goalPosition.x - buildPosition.position.x) * 60f + Random.Range(-1f, 1f) * 5f, buildPosition.position.y + (outerC.goalPosition.y - buildPosition.position.y) * 60f + Random.Range(-1f, 1f) * 5f, outerC.goalPosition.z + Random.Range(-1f, 1f) * 5f);
				}
				//Set which one will never fade out
				if(i != (outerCount - 1)){
					outerC.iAmSpecial = false;
				}
				// End equals start, so pieces leave the way they came in.
				outerC.endPosition = outerC.startPosition;
				outerC.disappearPercent = 0.5f;
				outerC.Init();
				collagenOuterFloatControls.Add(outerC);
				// Outer clones are gated by vitamin C in the same way as the fibrils: 17 of the 24
				// enter the random list.
				if (i != (outerCount - 1) && i % 4 != 0){
					randomCollagenOuterFloatControls.Insert(Random.Range(0, randomCollagenOuterFloatControls.Count-1),outerC);
				}
				
			}
			
			
			// The template takes slot 0 of the inner list. Clones are parented to this object, and
			// their productionPercent is overwritten by Update once the scene is active.
			collagenFloatControl.floatingPosition = GetRandomFloatingPosition();
			collagenFloatControl.floatingRotation = new Vector3(Random.value, Random.value, Random.value) * 360f;
			collagenFloatControl.gameObject.SetActive(true);
			collagenFloatControl.productionPercent = -1f;
			collagenFloatControls.Add(collagenFloatControl);
			for (int i = 1; i < innerCount; i++) {
				CollagenInnerControl cjfc = GameObject.Instantiate(collagenFloatControl.gameObject).GetComponent<CollagenInnerControl>();
				cjfc.transform.parent = transform;
				cjfc.floatingPosition = GetRandomFloatingPosition();
				cjfc.floatingRotation = new Vector3(Random.value, Random.value, Random.value) * 360f;
				cjfc.productionPercent = i * 0.1f - 1f;
				collagenFloatControls.Add(cjfc);
			}
		}
	}

	/// <summary>
	/// Skips the intro. Before state 2 the scene is not built yet, so the ER scene is reset and
	/// Init(false) runs. Otherwise only the camera snaps and the UI is restored. The fade is
	/// removed in both cases.
	/// </summary>
	public void FinishIntro() {
		if (intro) {
			if (introState < 2) {
				erControl.Reset();
				Init(false);
			}
			else {
				transStart.Apply();
				intro = false;
				ShowButtons(true);
				isSpecialSliderState = true;
				CoreUISpeedSlider.instance.hidden = true;
			}
			CoreCamera.instance.RemoveColorBlend();
		}
	}

	public void Kill() {
		Reset();
		// Reset only deactivates this template, so it is destroyed here explicitly.
		GameObject.DestroyImmediate(collagenFloatControl.gameObject);
		Object.Destroy(gameObject);
	}

	public void Update() {
		if (intro) {
			switch (introState) {
			case 0:
				// A drop means a piece just left the ER factory; the camera then follows that
				// piece.
				if (erControl.productionPercent < lastERControlProductionPercent) {
					transBindToCollagene.coreCameraTransition.goalValues.centerTransform = erControl.factory1.currentlyFlyingOutFrontTransform;
					transBindToCollagene.Play();
					introState = 1;
				}
				else {
					// Maps progress to speed, clamped to 4–10. For example, progress 0.5 gives 10
					// and progress 0.9 gives 4.
					CoreUISpeedSlider.instance.value = Mathf.Min(10f, Mathf.Max(20f - erControl.productionPercent * 20f, 4f));
				}
				break;
			case 1:
				if (erControl.productionPercent > 0.85f) {
					// Fades from 0 at progress 0.85 to fully black at 0.9.
					float bwAmount = (erControl.productionPercent - 0.85f) / 0.05f;
					CoreCamera.instance.SetColorBlend(new Color(0,0,0,bwAmount));
					if (erControl.productionPercent > 0.9f || erControl.productionPercent < lastERControlProductionPercent) {
						erControl.Reset();
						Init(false);
						// Init(false) clears intro, so it is set again to keep state 2 running.
						intro = true;
						introState = 2;
						transStartIntro.Apply();
						transStart.Play();
						ShowButtons(false);
					}
				}
				break;
			case 2:
				if (!transStart.isPlaying) {
					intro = false;
					ShowButtons(true);
					CS_GlobalControl.HideSkipButton();
				}
				break;
			}

			// Stored after the switch so the next frame can detect a wrap.
			lastERControlProductionPercent = erControl.productionPercent;
		}

		if (isActive) {
			vitPercent = MicronutrientSlider.instance.value;
			float speedSliderValue = CoreUISpeedSlider.instance.value;
			if (isSpecialSliderState || !isMainControl) {
				// Speed runs from 0.25 with no vitamin C to 4 with full vitamin C.
				speedSliderValue = Mathf.Lerp(0.25f , 4f, vitPercent);
			}
			// At speed 1 a full cycle takes 10 s. The inner and fiber cycles run innerCount and
			// fiberCount times slower.
			productionPercent = (productionPercent + Time.deltaTime * 0.1f * speedSliderValue) % 1f;
			innerProductionPercent = (innerProductionPercent + Time.deltaTime * 0.1f * speedSliderValue / innerCount) % 1f;
			fiberProductionPercent = (fiberProductionPercent + Time.deltaTime * 0.1f * speedSliderValue / fiberCount) % 1f;

			for (int i = 0; i < randomCollagenOuterFloatControls.Count; i++) {
				// The leading vitPercent fraction is activated. For example, with 17 entries and
				// vitPercent 0.5, entries 0 to 8 activate.
				randomCollagenOuterFloatControls[i].activatedByVitamineC = ((1f * i / randomCollagenOuterFloatControls.Count) < vitPercent);
			}
			for (int i = 0; i < randomCollagenFibrilleControls.Count; i++) {
				randomCollagenFibrilleControls[i].activatedByVitamineC = ((1f * i / randomCollagenFibrilleControls.Count) < vitPercent);
			}

			for (int i = 0; i < innerCount; i++) {
				// The inner pieces are phased 0.2 apart, so one starts roughly every fifth of the
				// slow cycle.
				collagenFloatControls[i].productionPercent = (innerProductionPercent + i * 1f / innerCount) % 1f;
			}

			for (int i = 0; i < outerCount; i++) {
				// The phase offset shrinks by 0.01 per index, so the last piece (the template) is
				// 0.01 ahead of the main cycle.
				collagenOuterFloatControls[i].productionPercent = (productionPercent + (outerCount - i) * 0.01f) % 1f;
			}

			for (int i = 0; i < fibrilleCount; i++) {
				// The +0.65 offset places fibril assembly after the outer stage within the same
				// cycle.
				collagenFibrilleControls[i].productionPercent = (productionPercent + 0.65f + (fibrilleCount - i) * 0.005f) % 1f;
				collagenFibrilleControls[i].vitCPercent = vitPercent;
			}

			for (int i = 0; i < fiberCount; i++) {
				// Fibers are spaced a quarter cycle apart, shifted by 0.15.
				collagenFiberControls[i].productionPercent = (0.6f / fiberCount + fiberProductionPercent + 1f / fiberCount * i) % 1f;
				collagenFiberControls[i].vitCPercent = vitPercent;
			}

			for (int i = 0; i < flowFibers.Length; i++) {
				flowFibers[i].vitCPercent = vitPercent;
			}
			
			for (int i = 0; i < freeVitC.Length; i++) {
				if(freeVitC[i]!=null){
					// The first vitPercent share of particles is shown. Each one jitters up to
					// 0.02 per axis per frame unless the app is paused.
					freeVitC[i].SetActive((i <vitPercent*freeVitC.Length));
					if(!CoreBasePrefs.applicationPaused)
						freeVitC[i].transform.position += new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f))*0.02f;
				}
			}
		}
	}

	/// <summary>
	/// Rejection sampling repeats until the point is at least 5 units from every registered inner
	/// piece. It yields x in -100 to -40, y between -40 and -27 and z between -250 and -235.
	/// </summary>
	private Vector3 GetRandomFloatingPosition() {
		Vector3 returnVector = Vector3.zero;
		bool isDone = false;
		while (!isDone) {
			returnVector = new Vector3(Random.Range(-100f, -40f), Random.Range(-27f, -40f), Random.Range(-235f, -250f));
			isDone = true;
			foreach (CollagenInnerControl cjfc in collagenFloatControls) {
				if (Vector3.Distance(cjfc.floatingPosition, returnVector) < 5f) {
					isDone = false;
					break;
				}
			}
		}
		return returnVector;
	}
}
