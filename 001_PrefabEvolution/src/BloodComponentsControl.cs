/*
 * Animates a centrifuge that separates the contents of one test tube, and a shake that mixes them
 * again, as a per-frame state machine. SetState, which TriggerEvent also reaches, toggles the two
 * buttons and either snaps to the end result through Reset or starts an animation. Update then
 * steps zentrifugState through Start, Intro, Spin and Outtro, or through StartMix and Mix, with
 * zentrifugStatePercent as the shared progress on unscaled time. Slot 0 of testTubes is the
 * scene's tube, slots 1 to 11 are clones for the spin, and zentrifugiert records whether the tube
 * currently shows separated contents.
 */
using UnityEngine;

public class BloodComponentsControl : CoreSceneController {

	public enum ZentrifugStates {
		None,
		Start,
		Intro,
		Spin,
		Outtro,
		Separated,
		StartMix,
		Mix
	}

	public GameObject testTube;
	public GameObject zentrifuge;
	public CoreUIEventButton separateButton;
	public CoreUIEventButton mixButton;

	/// <summary>
	/// Twelve tube slots around the centrifuge: slot 0 is filled with testTube in the Start state,
	/// and the others hold clones.
	/// </summary>
	private GameObject[] testTubes = new GameObject[12];
	private bool zentrifugiert = false;
	public ZentrifugStates zentrifugState;
	/// <summary>
	/// Progress inside the current state. Its range depends on the state: 0 to 2 in Intro and
	/// Outtro, and 0 to 1 in Spin and Mix.
	/// </summary>
	private float zentrifugStatePercent;

	/// <summary>
	/// World y of the scene tube, taken when an animation starts and used as the base height for
	/// the lift and bob motions.
	/// </summary>
	private float startY;

	// -- Init --------------------------------------------------------------------

	protected override void Start()	{
		zentrifuge.GetComponent<Renderer>().enabled = false;
		ShowDisplay(1);
		base.Start();
	}

	protected override void OnDestroy()	{
		// Destroys every filled slot, including slot 0, which holds the scene's own testTube once
		// a spin has started.
		for (int i = 0; i < testTubes.Length; i++){
			if (testTubes[i] != null){
				Destroy(testTubes[i]);
			}
		}
		base.OnDestroy();
	}

	// -- Event Callbacks ---------------------------------------------------------
	public override void SetState(string stateName, bool setImmediate)	{
		switch(stateName){
			case "BC_separated":
				separateButton.interactable = false;
				mixButton.interactable = true;
				// An immediate request skips the animation and sets the final layout directly.
				if (setImmediate){
					Reset(true);
				} else if (!zentrifugiert && zentrifugState == ZentrifugStates.None){
					zentrifugState = ZentrifugStates.Start;
					zentrifugStatePercent = 0f;
				} else if (zentrifugiert){
					Reset(true);;
				}
				break;
			case "BC_mixed":
				separateButton.interactable = true;
				mixButton.interactable = false;
				if (setImmediate){
					Reset(false);
				} else if (zentrifugiert && zentrifugState == ZentrifugStates.None){
					zentrifugState = ZentrifugStates.StartMix;
					zentrifugStatePercent = 0f;
				} else if (!zentrifugiert){
					Reset(false);
				}
				break;
		}
	}

	public override void TriggerEvent(string eventName)	{
		switch(eventName){
			case "BC_separate":
				SetState("BC_separated", false);
				break;
			case "BC_mix":
				SetState("BC_mixed", false);
				break;
		}
	}

	// -- Management of display ---------------------------------------------------
	
	private void ShowDisplay(int state)	{
	}

	private void HideDisplay()	{
	}

	// -- Managing Zentrifuge Animation -------------------------------------------

	private void Reset(bool seperated)	{
		// Reset returns everything to a resting layout, whether an animation finished or was never
		// played: the centrifuge angle, the tube's parent, pose and position, the liquid and the
		// clones.
		zentrifuge.transform.localEulerAngles = new Vector3(270, 0, 0);
		zentrifugStatePercent = 0f;
		zentrifugState = ZentrifugStates.None;
		// Liquid lerp 1 shows the separated look and 0 the mixed one, the same endpoints the Spin
		// and Mix states animate between.
		testTube.GetComponentInChildren<TestTubeLiquidControl>().lerp = (seperated) ? 1f : 0f;
		// Takes the tube back under this object, because the spin parents the tubes to the
		// centrifuge.
		testTube.transform.parent = transform;
		testTube.transform.localEulerAngles = Vector3.zero;
		foreach (Transform child in testTube.transform){
			// Clears the tilt that Spin applies to the tube's children.
			child.localEulerAngles = Vector3.zero;
		}
		testTube.transform.localPosition = new Vector3(0,4.0f,3.8f);
		// Starts at 1 so the scene's own tube in slot 0 survives.
		for (int i = 1; i < testTubes.Length; i++){
			if (testTubes[i] != null){
				Destroy(testTubes[i]);
			}
		}
		zentrifuge.GetComponent<Renderer>().enabled = false;
		ShowDisplay((seperated) ? 2 : 1);
		zentrifugiert = (seperated) ? true : false;
	}

	public void Update()	{
		switch (zentrifugState) {
			// Zentrifug: initialisieren
			case ZentrifugStates.Start:
				HideDisplay();
				testTubes[0] = testTube;
				// World y of the tube, taken before the clones are placed relative to it.
				startY = testTube.transform.position.y;
				testTube.GetComponentInChildren<TestTubeLiquidControl>().lerp = 0;
				for (int i = 1; i < 12; i++){
					testTubes[i] = (GameObject)Instantiate(testTube, testTube.transform.position, testTube.transform.rotation);
					testTubes[i].transform.SetParent(transform);
					// 360/12 is integer division, giving 30, so clone i turns 30·i degrees around
					// the vertical axis.
					testTubes[i].transform.Rotate(Vector3.up*(360/12)*i);
					// Clones start 50 units above the tube and drop in during Intro.
					testTubes[i].transform.localPosition = new Vector3(testTubes[i].transform.localPosition.x, startY + 50, testTubes[i].transform.localPosition.z);
				}
				zentrifuge.GetComponent<Renderer>().enabled = true;
				// The centrifuge body starts 50 units below the tube and rises during Intro.
				zentrifuge.transform.position = new Vector3(zentrifuge.transform.position.x, startY - 50, zentrifuge.transform.position.z);
				zentrifugState = ZentrifugStates.Intro;
				zentrifugStatePercent = 0;
				break;
			
			// Zentrifug: Boden hoch
			case ZentrifugStates.Intro:
				// Unscaled time, so the animation runs in real time; the percent runs 0 to 2
				// over about two seconds.
				zentrifugStatePercent = Mathf.Min(2, zentrifugStatePercent + Time.unscaledDeltaTime);
				// Percent·0.5 maps the two seconds to 0..1, lifting the centrifuge from startY−50
				// up to startY.
				zentrifuge.transform.position = new Vector3(zentrifuge.transform.position.x, startY - 50 + 50 * Transition.Calc(TransitionCurve.easeOut, 0, Mathf.Clamp01(zentrifugStatePercent * 0.5f)), zentrifuge.transform.position.z);
				for (int i = 1; i < 12; i++){
					// Each clone i waits i·0.08 before it moves. Clone 11 starts at 0.88 and lands
					// at 1.88, so all clones are down before percent reaches 2.
					testTubes[i].transform.localPosition = new Vector3(testTubes[i].transform.localPosition.x, startY + 50*(1-Transition.Calc(TransitionCurve.easeOut, 0, Mathf.Clamp01(zentrifugStatePercent - i * 0.08f))), testTubes[i].transform.localPosition.z);
				}
				// Mathf.Min caps the percent at exactly 2, so this equality test succeeds.
				if (zentrifugStatePercent == 2){
					zentrifugStatePercent = 0;
					zentrifugState = ZentrifugStates.Spin;
					for (int i = 0; i < 12; i++){
						// Parenting all 12 tubes to the centrifuge makes its rotation carry them.
						testTubes[i].transform.SetParent(zentrifuge.transform);
					}
				}
				break;

			// Zentrifug: drehen
			case ZentrifugStates.Spin:
				// A rate of 0.25 makes the spin last four seconds.
				zentrifugStatePercent = Mathf.Min(1, zentrifugStatePercent + Time.unscaledDeltaTime * 0.25f);
				// Eases up to 30 full turns (10800°) about the local z axis, with x held at 270.
				zentrifuge.transform.localEulerAngles = new Vector3(270, 0, Transition.Calc(TransitionCurve.easeIn, 2, zentrifugStatePercent) * 360 * 30);
				for (int i = 0; i < 12; i++){
					foreach (Transform child in testTubes[i].transform){
						// The tube children tilt up to 90° as the spin progresses.
						child.localEulerAngles = new Vector3(Transition.Calc(TransitionCurve.easeIn, 2, zentrifugStatePercent, 1) * 90, 0, 0);
					}

					// The liquid stays mixed until percent 1/3, then separates linearly until 2/3.
					// At percent 0.5 the lerp is 0.5.
					testTubes[i].GetComponentInChildren<TestTubeLiquidControl>().lerp = Mathf.Clamp01(zentrifugStatePercent * 3 - 1);
				}

				if (zentrifugStatePercent == 1){
					zentrifugStatePercent = 0;
					zentrifugState = ZentrifugStates.Outtro;
					for (int i = 0; i < 12; i++){
						// Tubes return to this object before the centrifuge lowers, so they stay
						// in place.
						testTubes[i].transform.SetParent(transform);
					}
				}
				break;

			// Zentrifug: Boden runter
			case ZentrifugStates.Outtro:
				zentrifugStatePercent = Mathf.Min(2, zentrifugStatePercent + Time.unscaledDeltaTime);
				// Lowers the centrifuge back 50 units over two seconds.
				zentrifuge.transform.position = new Vector3(zentrifuge.transform.position.x, startY - 50 * (Transition.Calc(TransitionCurve.easeIn, 1, Mathf.Clamp01(zentrifugStatePercent * 0.5f))), zentrifuge.transform.position.z);
				for (int i = 1; i < 12; i++){
					// Clones rise 50 units away again with the same stagger of i·0.08.
					testTubes[i].transform.localPosition = new Vector3(testTubes[i].transform.localPosition.x, startY + 50 * (Transition.Calc(TransitionCurve.easeIn, 1, Mathf.Clamp01(zentrifugStatePercent - i * 0.08f))), testTubes[i].transform.localPosition.z);
				}
				
				if (zentrifugStatePercent == 2){
					// Reset(true) destroys the clones, hides the centrifuge and marks the tube as
					// separated.
					Reset(true);
				}

				break;

			
			// Mixer: Initialisieren
			case ZentrifugStates.StartMix:
				HideDisplay();
				zentrifugState = ZentrifugStates.Mix;
				zentrifugStatePercent = 0;
				// Takes the current height as the rest position of the bob.
				startY = testTube.transform.position.y;
				break;

			// Mixer:
			case ZentrifugStates.Mix:
				// A rate of 0.5 makes the mix last two seconds.
				zentrifugStatePercent = Mathf.Min(1, zentrifugStatePercent + Time.unscaledDeltaTime * 0.5f);
				float lerp =  Transition.Calc(TransitionCurve.easeInEaseOut, 2, zentrifugStatePercent, 2);
				// Twenty sine cycles over the mix, with an amplitude of up to 4 units scaled by
				// the eased lerp.
				testTube.transform.localPosition = new Vector3(testTube.transform.localPosition.x, startY + Mathf.Sin((zentrifugStatePercent * 360) * 20 * Mathf.Deg2Rad) * 4 * lerp, testTube.transform.localPosition.z);

				// The liquid fades linearly from separated (1) to mixed (0).
				testTube.GetComponentInChildren<TestTubeLiquidControl>().lerp = 1-zentrifugStatePercent;
				
				if (zentrifugStatePercent == 1){
					Reset(false);
				}
				break;
		}
	}
}
