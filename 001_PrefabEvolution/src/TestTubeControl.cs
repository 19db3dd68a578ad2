/*
 * Drives the same centrifuge separation and shake-to-mix animation as BloodComponentsControl, as a
 * singleton, and shows the result through a TestTubeDisplay. showType 2 marks separated and
 * showType 1 marks mixed. zentrifugState defaults to None, so Update does nothing until the state
 * is set to Start or StartMix. Clones here are left unparented and are destroyed at the end of
 * Outtro.
 */
using UnityEngine;
using UnityEngine.UI;
using ZentrifugStates = BloodComponentsControl.ZentrifugStates;

public class TestTubeControl : MonoBehaviour {

	private enum ZoomStates {
		None,
		ZoomingToBlood,
		ZoomedInBlood,
		ZoomingToErythrozyt,
		ZoomedInErythrozyt,
		ZoomingToPlasma,
		ZoomedInPlasma
	}

	/// <summary>
	/// Set in Start, so the last instance to start is the one stored.
	/// </summary>
	public static TestTubeControl instance; // Singleton

	public GameObject testTube;
	public GameObject zentrifuge;
	public GameObject ingredients;
	public GameObject plasmaIngredients;

	private TestTubeDisplay display;
	private GameObject[] testTubes;

	public Material innerBackground;
	public Material plasmaBackground;

	private bool zentrifugiert = false;
	private ZentrifugStates zentrifugState;
	private float zentrifugStatePercent;
	private ZoomStates zoomState;

	private float startY;

	// Use this for initialization
	public void Start () {
	 	instance = this;
	
		display = GetComponent<TestTubeDisplay>();
		
		zentrifuge.GetComponent<Renderer>().enabled=false;
		
		// showType 1 is the mixed display, matching the end of Mix below.
		display.showType = 1;
		display.show = true;

		ingredients.SetActive(false);
		plasmaIngredients.SetActive(false);
	}
	
	public void Update() {
		switch (zentrifugState){
			// Zentrifug: initialisieren
			case ZentrifugStates.Start :
			display.show = false;
				// A fresh array for each run. The slot 0 entry is the scene's tube and is never
				// destroyed.
				testTubes = new GameObject[12];
				testTubes[0] = testTube;
				startY = testTube.transform.position.y;
				testTube.GetComponentInChildren<TestTubeLiquidControl>().lerp = 0;
				for (int i = 1; i < 12; i++){
					testTubes[i] = (GameObject)Instantiate(testTube, testTube.transform.position, testTube.transform.rotation);
					// 360/12 is integer division, giving 30, so clone i turns 30·i degrees.
					testTubes[i].transform.Rotate(Vector3.up*(360/12)*i);
					// The clones have no parent, so this local height is their world height, 50
					// units above the tube.
					testTubes[i].transform.localPosition = new Vector3(testTubes[i].transform.localPosition.x, startY + 50, testTubes[i].transform.localPosition.z);
				}
				zentrifuge.GetComponent<Renderer>().enabled = true;
				zentrifuge.transform.position = new Vector3(zentrifuge.transform.position.x, startY - 50, zentrifuge.transform.position.z);
				zentrifugState = ZentrifugStates.Intro;
				zentrifugStatePercent = 0;
				break;
				
			// Zentrifug: Boden hoch
			case ZentrifugStates.Intro :
				zentrifugStatePercent = Mathf.Min(2, zentrifugStatePercent + Time.unscaledDeltaTime);
				zentrifuge.transform.position = new Vector3(zentrifuge.transform.position.x, startY - 50 + 50 * Transition.Calc(TransitionCurve.easeOut, 0, Mathf.Clamp01(zentrifugStatePercent * 0.5f)), zentrifuge.transform.position.z);
				for (int i = 1; i < 12; i++){
					// Each clone waits i·0.08, so the last one lands at percent 1.88, before the
					// state ends at 2.
					testTubes[i].transform.localPosition = new Vector3(testTubes[i].transform.localPosition.x, startY + 50*(1-Transition.Calc(TransitionCurve.easeOut, 0, Mathf.Clamp01(zentrifugStatePercent - i * 0.08f))), testTubes[i].transform.localPosition.z);
				}
				if (zentrifugStatePercent == 2){
					zentrifugStatePercent = 0;
					zentrifugState = ZentrifugStates.Spin;
					for (int i = 0; i < 12; i++){
						// All 12 tubes follow the centrifuge's rotation while it spins.
						testTubes[i].transform.parent = zentrifuge.transform;
					}
				}
				break;

			// Zentrifug: drehen
			case ZentrifugStates.Spin :
				// Four seconds of spin, easing up to 30 full turns.
				zentrifugStatePercent = Mathf.Min(1, zentrifugStatePercent + Time.unscaledDeltaTime * 0.25f);
				zentrifuge.transform.localEulerAngles = new Vector3(270, 0, Transition.Calc(TransitionCurve.easeIn, 2, zentrifugStatePercent) * 360 * 30);
				for (int i = 0; i < 12; i++){
					foreach (Transform child in testTubes[i].transform){
						child.localEulerAngles = new Vector3(Transition.Calc(TransitionCurve.easeIn, 2, zentrifugStatePercent, 1) * 90, 0, 0);
					}

					// The liquid separates between percent 1/3 and 2/3.
					testTubes[i].GetComponentInChildren<TestTubeLiquidControl>().lerp = Mathf.Clamp01(zentrifugStatePercent * 3 - 1);
				}
				
				if (zentrifugStatePercent == 1){
					zentrifugStatePercent = 0;
					zentrifugState = ZentrifugStates.Outtro;
					for (int i = 0; i < 12; i++){
						// Detaches the tubes to the scene root, so lowering the centrifuge leaves
						// them in place.
						testTubes[i].transform.parent = null;
					}
				}
				break;

			// Zentrifug: Boden runter				
			case ZentrifugStates.Outtro :
				zentrifugStatePercent = Mathf.Min(2, zentrifugStatePercent + Time.unscaledDeltaTime);
				zentrifuge.transform.position = new Vector3(zentrifuge.transform.position.x, startY - 50 * (Transition.Calc(TransitionCurve.easeIn, 1, Mathf.Clamp01(zentrifugStatePercent * 0.5f))), zentrifuge.transform.position.z);
				for (int i = 1; i < 12; i++){
					// Clones rise 50 units back up with the same stagger.
					testTubes[i].transform.localPosition = new Vector3(testTubes[i].transform.localPosition.x, startY + 50 * (Transition.Calc(TransitionCurve.easeIn, 1, Mathf.Clamp01(zentrifugStatePercent - i * 0.08f))), testTubes[i].transform.localPosition.z);
				}
				
				if (zentrifugStatePercent == 2){
					zentrifugStatePercent = 0;
					zentrifugState = ZentrifugStates.None;
					for (int i = 1; i < 12; i++){
						// Removes clones 1 to 11. The scene tube stays in place and keeps its
						// separated liquid.
						Destroy(testTubes[i]);
						zentrifuge.GetComponent<Renderer>().enabled = false;
						display.showType = 2;
						display.show = true;
						zentrifugiert = true;
					}
				}
				break;

			
			// Mixer: Initialisieren
			case ZentrifugStates.StartMix:
				display.show = false;
				zentrifugState = ZentrifugStates.Mix;
				zentrifugStatePercent = 0;
				// Takes the current height as the rest position of the bob.
				startY = testTube.transform.position.y;
				break;

			// Mixer:
			case ZentrifugStates.Mix:
				zentrifugStatePercent = Mathf.Min(1, zentrifugStatePercent + Time.unscaledDeltaTime * 0.5f);
				float lerp =  Transition.Calc(TransitionCurve.easeInEaseOut, 2, zentrifugStatePercent, 2);
				// Twenty sine cycles over two seconds, with an amplitude of up to 4 units scaled
				// by the eased lerp.
				testTube.transform.localPosition = new Vector3(testTube.transform.localPosition.x, startY + Mathf.Sin((zentrifugStatePercent * 360) * 20 * Mathf.Deg2Rad) * 4 * lerp, testTube.transform.localPosition.z);

				testTube.GetComponentInChildren<TestTubeLiquidControl>().lerp = 1-zentrifugStatePercent;
				
				if (zentrifugStatePercent == 1){
					display.showType = 1;
					display.show = true;
					// Back to mixed, with the display showing showType 1 again.
					zentrifugiert = false;
					zentrifugState = ZentrifugStates.None;
				}
				break;
		}
	}
}
