/*
 * Runs the ER scene in two phases: an intro that follows the DNA controller's productionPercent,
 * then a looping production cycle that drives three translation factories. Init(true) only plays
 * the DNA overlook camera. Update then moves introState from 0 to 3 as DNA progress crosses set
 * thresholds, and at the end calls Init(false). Init(false) sets up fog, the factories and the
 * randomly placed free objects. In the active phase, Update advances productionPercent by speed
 * and wraps it at 1. It also moves markers and close-up cameras onto the transforms factory1
 * reports. TriggerEvent and SwitchView cycle six camera views, and Reset undoes what Init builds.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CS_ERControl : CoreSceneController, CS_IStateControl {

	public CS_DNAControl dNAControl;
	public GameObject cell;
	public GameObject aminoAcid;
	public TranslationFactoryControl factory1;
	public TranslationFactoryControl factory2;
	public TranslationFactoryControl factory3;
	public GameObject eRBackground;
	public float speed = 1f;
	public float vitPercent = 1f;
	/// <summary>
	/// Cycles through [0,1); it is fed to every factory each active frame.
	/// </summary>
	public float productionPercent;
	/// <summary>
	/// Holds the value productionPercent had before this frame's step, exposed through
	/// GetLastProductionPercent.
	/// </summary>
	private float lastProductionPercent;
	/// <summary>
	/// A static copy of vitPercent, refreshed on each active frame.
	/// </summary>
	public static float vitaminePercent = 1f;
	public GameObject[] freeObjectPrefabs;
	/// <summary>
	/// Starts empty, so Reset's destroy loop does nothing before the first Init(false).
	/// </summary>
	public GameObject[] freeObjects = new GameObject[0];
	public int freeObjectCount = 400;
	
	public GameObject drillSplines;

	public CoreCameraTransitionInstance transBindToRNA;
	public CoreCameraTransitionInstance transTranslationFar;
	public CoreCameraTransitionInstance transTranslation;
	public CoreCameraTransitionInstance transTranslationQuick;
	public CoreCameraTransitionInstance transVitCCloseUp;
	public CoreCameraTransitionInstance transOHBridgeCloseUp;
	public CoreCameraTransitionInstance transRibosomeCloseUp;
	public CoreCameraTransitionInstance transGetHO;
	public CoreCameraTransitionInstance transVerdrillung;
	
	public CoreMarker collagenMarker;
	public CoreUIEventButton[] eventButtons;
	
	/// <summary>
	/// Includes inactive children, because Reset has already hidden drillSplines when Start runs.
	/// </summary>
	private DNATestSplineNodeMove[] movers;

	public float GetLastProductionPercent(){
		return lastProductionPercent;
	}

	protected override void Start ()
	{
		// Inactive ones too: Reset has already hidden the drill splines when Start runs.
		movers = this.drillSplines.GetComponentsInChildren<DNATestSplineNodeMove>(true);
	}

	/// <summary>
	/// Undoes Init. The free objects are removed with DestroyImmediate, so they are gone before a
	/// following Init(false) in the same frame creates new ones.
	/// </summary>
	public void Reset(){
		aminoAcid.SetActive(false);
		RenderSettings.fog = false;
		intro = false;
		isActive = false;
		vitCCloseUp = false;
		speed = 0.05f;
		this.cell.SetActive(false);
		this.ShowButtons(false);
		this.collagenMarker.gameObject.SetActive(false);
		this.factory1.Reset();
		this.factory2.Reset();
		this.factory3.Reset();
		this.factory1.gameObject.SetActive(false);
		this.factory2.gameObject.SetActive(false);
		this.factory3.gameObject.SetActive(false);
		this.drillSplines.gameObject.SetActive(false);
		this.eRBackground.SetActive(false);
		productionPercent = 0f;
		lastProductionPercent = 0f;
		for(int i = 0; i < freeObjects.Length; ++i){
			GameObject.DestroyImmediate(freeObjects[i]);
		}
		freeObjects = new GameObject[0];
	}

	/// <summary>
	/// Marks only the button at index as active; an index outside the array clears all of them.
	/// </summary>
	private void SetActiveButton(int index){
		for(int i = 0; i < this.eventButtons.Length; ++i){
			this.eventButtons[i].isActive = i == index;
		}
	}

	private bool intro;
	private bool isActive;
	
	private bool vitCCloseUp;
	private bool oHBridgeCloseUp;
	private int view;

	public void ShowButtons(bool show){
		for(int i = 0; i < this.eventButtons.Length; ++i) {
			this.eventButtons[i].hidden = !show;
		}
	}

	/// <summary>
	/// Both close-up flags are cleared first, so only the view just chosen keeps following its
	/// target in Update. An unknown name clears the flags but leaves view and the buttons
	/// unchanged.
	/// </summary>
	public override void TriggerEvent(string eventName){
		vitCCloseUp = false;
		oHBridgeCloseUp = false;
		switch(eventName){
		case "CS_er_translation":
			this.transTranslationQuick.Play();
			this.SetActiveButton(0);
			view = 0;
			break;
		case "CS_er_ribosome":
			this.transRibosomeCloseUp.Play();
			this.SetActiveButton(1);
			view = 1;
			break;
		case "CS_er_getHO":
			this.transGetHO.Play();
			this.SetActiveButton(2);
			view = 2;
			break;
		case "CS_er_vitC":
			this.transVitCCloseUp.Play();
			vitCCloseUp = true;
			this.SetActiveButton(3);
			view = 3;
			break;
		case "CS_er_ohBridge":
			this.transOHBridgeCloseUp.Play();
			oHBridgeCloseUp = true;
			this.SetActiveButton(4);
			view = 4;
			break;
		case "CS_er_verdrillung":
			this.transVerdrillung.Play();
			this.SetActiveButton(5);
			view = 5;
			break;
		}
	}

	/// <summary>
	/// Steps 0→1→…→5→0 through TriggerEvent, so the camera, the button and the flags stay in step
	/// with view.
	/// </summary>
	public void SwitchView(){
		switch(this.view){
		case 0: this.TriggerEvent("CS_er_ribosome"); break;
		case 1: this.TriggerEvent("CS_er_getHO"); break;
		case 2: this.TriggerEvent("CS_er_vitC"); break;
		case 3: this.TriggerEvent("CS_er_ohBridge"); break;
		case 4: this.TriggerEvent("CS_er_verdrillung"); break;
		case 5: this.TriggerEvent("CS_er_translation"); break;
		}
	}
	
	/// <summary>
	/// With an intro, nothing in the ER scene is built yet; Update's intro state machine or
	/// FinishIntro later calls Init(false), which sets intro back to false.
	/// </summary>
	public void Init(bool withIntro){
		this.SetActiveButton (0);
		this.speed = 0.05f;
		intro = withIntro;
		CoreUISpeedSlider.instance.hidden = false;
		CoreUISpeedSlider.instance.Reset ();
		view = 0;
		if(withIntro){
			this.lastDNAControlProductionPercent = 0f;
			this.introState = 0;
			dNAControl.ShowButtons(false);
			MicronutrientSlider.instance.hidden = true;
			this.dNAControl.transQuickOverlook.Play();
		} else {
			Camera.main.nearClipPlane = 0.1f;
			RenderSettings.fog = true;
			RenderSettings.fogMode = FogMode.Linear;
			RenderSettings.fogColor = Color.black;
			RenderSettings.fogStartDistance = 5f;
			RenderSettings.fogEndDistance = 82f;
			MicronutrientSlider.instance.hidden = false;
			this.isActive = true;
			this.eRBackground.SetActive(true);
			this.collagenMarker.gameObject.SetActive(true);
			this.drillSplines.gameObject.SetActive(true);
			this.factory1.gameObject.SetActive(true);
			this.factory2.gameObject.SetActive(true);
			this.factory3.gameObject.SetActive(true);
			this.factory1.Init();
			this.factory2.Init();
			this.factory3.Init();
			this.ShowButtons(true);
			// Creates freeObjectCount random prefab instances inside a ±20 cube; for example, a
			// random value of 0.5 on one axis gives 10.
			this.freeObjects = new GameObject[freeObjectCount];
			for(int i = 0; i < freeObjects.Length; ++i){
				GameObject freeObject = GameObject.Instantiate(freeObjectPrefabs[UnityEngine.Random.Range(0,freeObjectPrefabs.Length)]) as GameObject;
				freeObject.transform.position = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))*20f;
				freeObject.transform.parent = this.transform;
				freeObjects[i] = freeObject;
			}
			this.transTranslation.Apply();
			aminoAcid.SetActive(true);
		}
	}

	/// <summary>
	/// Has no effect once intro is false, and Init(false) sets it false, so the hand-off happens
	/// only once.
	/// </summary>
	public void FinishIntro(){
		if(this.intro) {
			this.dNAControl.Reset();
			this.cell.SetActive(false);
			this.Init(false);
			CoreCamera.instance.RemoveColorBlend();
		}
	}

	public void Kill(){
		this.factory1.Kill();
		this.factory2.Kill();
		this.factory3.Kill();
	}

	private float lastDNAControlProductionPercent;
	private int introState;
	private Transform currentVitCofInterest;
	private Transform currentBridgeOfInterest;
	
	private void Update () {
		// Recomputed from the slider on every frame, which overrides any 0 or 0.05 set later in
		// the previous frame; a slider value of 2 gives 0.1, so one cycle takes 10 seconds.
		this.speed = 0.05f*CoreUISpeedSlider.instance.value;
		if(intro){
			switch(introState){
			case 0:
				// A drop in the DNA percent marks its cycle wrapping, and at that point the camera
				// binds to the flying RNA's front. Until then the slider is held at clamp(20−20p,
				// 1.5, 10): p=0.5 gives 10, p=0.9 gives 2, and p=0.95 gives 1.5.
				if(this.dNAControl.productionPercent < this.lastDNAControlProductionPercent){
					this.transBindToRNA.coreCameraTransition.goalValues.centerTransform = this.dNAControl.currentlyFlyingRNA.GetFrontTransform();
					this.dNAControl.currentlyFlyingRNA.dontHideMarker = true;
					this.transBindToRNA.Play();
					introState = 1;
				} else {
					CoreUISpeedSlider.instance.value = Mathf.Min (10f, Mathf.Max (20f - this.dNAControl.productionPercent*20f, 1.5f));
				}
				break;
			case 1:
				if(this.dNAControl.productionPercent > 0.2f){
					this.dNAControl.RemoveAllExceptRNA();
					cell.SetActive(true);
					introState = 2;
				}
				break;
			case 2:
				// Fog fades out over DNA percent 0.25 to 0.3; p=0.275 gives 1−0.025/0.05=0.5.
				if(this.dNAControl.productionPercent > 0.25f && this.dNAControl.productionPercent < 0.3f){
					this.dNAControl.SetFog(1f - (this.dNAControl.productionPercent - 0.25f)/0.05f);
				}
				if(this.dNAControl.productionPercent > 0.3f){
					RenderSettings.fog = false;
					introState = 3;
				}
				break;
			case 3:
				if(this.dNAControl.productionPercent > 0.85f){
					// Alpha rises from 0 at 0.85 to 1 at 0.9; p=0.875 gives 0.5. Above 1 it is
					// passed on unchanged.
					float blendAlpha = (this.dNAControl.productionPercent - 0.85f)/0.05f;
					CoreCamera.instance.SetColorBlend(new Color(0f,0f,0f,blendAlpha));
					// The hand-off also triggers on a wrap, so a large frame step that jumps past
					// 0.9 to a new cycle still finishes the intro.
					if(this.dNAControl.productionPercent > 0.9f || this.dNAControl.productionPercent < this.lastDNAControlProductionPercent){
						this.dNAControl.Reset();
						CoreUISpeedSlider.instance.Reset ();
						this.cell.SetActive(false);
						this.Init (false);
						CS_GlobalControl.HideSkipButton();
						this.transTranslationFar.Apply();
						this.transTranslation.Play();
					}
				}
				break;
			}
			// Stored after the switch, so cases 0 and 3 compare against the previous frame's
			// value.
			this.lastDNAControlProductionPercent = this.dNAControl.productionPercent;
		} else {
			if(isActive) {

				if(!CoreBasePrefs.applicationPaused){
					for(int i = 0; i < freeObjects.Length; ++i) {
						GameObject freeObject = freeObjects[i];
						// Each unpaused frame, every free object jitters by up to ±0.005 per axis
						// and ±5 degrees per angle.
						freeObject.transform.position = freeObject.transform.position + new Vector3(UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f)*.01f;
						freeObject.transform.eulerAngles = freeObject.transform.eulerAngles + new Vector3(UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f)*10f;
					}
				}

				vitaminePercent = this.vitPercent;

				for(int i = 0; i < movers.Length; ++i) {
					// A slider value of 0 gives strength 4, and a value of 1 gives 0.
					movers[i].movementStrength = Mathf.Lerp(4f, 0f, MicronutrientSlider.instance.value);
				}

				lastProductionPercent = productionPercent;
				
				// Checked before the increment, so with vitPercent at 0 a cycle halted at exactly
				// 0 stays there, even though speed is recomputed at the top of each frame.
				if(this.productionPercent == 0f && this.vitPercent == 0f) {
					speed = 0f;
				}
				this.productionPercent += Time.deltaTime*speed;
				
				collagenMarker.closed = productionPercent > 0.42f && productionPercent < 0.95f;
				
				this.factory1.SetProductionPercent(this.productionPercent, this.speed);
				this.factory2.SetProductionPercent(this.productionPercent, this.speed);
				this.factory3.SetProductionPercent(this.productionPercent, this.speed);

				// Subtracting 1 keeps the overshoot: 1.02 becomes 0.02. If vitPercent is 0, the
				// cycle is stopped at 0 instead.
				if(this.productionPercent >= 1f){
					productionPercent--;
					if(this.vitPercent == 0f){
						speed = 0f;
						productionPercent = 0f;
					}
				}
				if(this.productionPercent == 0f && this.vitPercent != 0f) {
					speed = 0.05f;
				}

				Transform vitCOfInterest = this.factory1.GetVitCOfInterest();
				Transform bridgeOfInterest = this.factory1.GetOHBridgeOfInterest();
				
				CoreMarker marker;

				// When factory1's transform of interest changes, the CoreMarker is removed from
				// the old one and a new marker with the term ID is added to the new one. A null
				// transform just clears the marker.
				if(this.currentVitCofInterest != vitCOfInterest) {
					if(this.currentVitCofInterest != null){
						marker = this.currentVitCofInterest.GetComponent<CoreMarker>();
						if(marker != null){
							GameObject.Destroy(marker);
						}
					}
					this.currentVitCofInterest = vitCOfInterest;
					if(this.currentVitCofInterest != null) {
						marker = this.currentVitCofInterest.gameObject.AddComponent<CoreMarker>();
						marker.useTerm = true;
						marker.termID = CS_GlobalControl.termIDVitC;
					}
				}

				if(this.currentBridgeOfInterest != bridgeOfInterest) {
					if(this.currentBridgeOfInterest != null){
						marker = this.currentBridgeOfInterest.GetComponent<CoreMarker>();
						if(marker != null){
							GameObject.Destroy(marker);
						}
					}
					this.currentBridgeOfInterest = bridgeOfInterest;
					if(this.currentBridgeOfInterest != null) {
						marker = this.currentBridgeOfInterest.gameObject.AddComponent<CoreMarker>();
						marker.useTerm = true;
						marker.termID = CS_GlobalControl.termIDOHBridge;
					}
				}

				// Retargets the close-up camera. When the transition is not playing, Apply snaps
				// to the new target at once; otherwise the running transition picks up the changed
				// goal.
				if(this.vitCCloseUp){
					if(this.transVitCCloseUp.coreCameraTransition.goalValues.centerTransform != vitCOfInterest) {
						this.transVitCCloseUp.coreCameraTransition.goalValues.centerTransform = vitCOfInterest;
						if(!this.transVitCCloseUp.isPlaying){
							this.transVitCCloseUp.Apply();
						}
					}
				}

				if(this.oHBridgeCloseUp){
					if(this.transOHBridgeCloseUp.coreCameraTransition.goalValues.centerTransform != bridgeOfInterest) {
						this.transOHBridgeCloseUp.coreCameraTransition.goalValues.centerTransform = bridgeOfInterest;
						if(!this.transOHBridgeCloseUp.isPlaying){
							this.transOHBridgeCloseUp.Apply();
						}
					}
				}
			}
		}
	}
}
