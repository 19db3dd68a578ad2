/*
 * Animates one vitamin C object, its glow and one bridge object relative to this part, driven by
 * productionPercent, which ACollControl writes each frame. SetOrigin reparents vitC and bridge to
 * the part's grandparent so they move independently of it, and scatters them around origin. Update
 * shifts the percent by a random delay and runs phases: vitC flies to bindPosition up to 0.3, the
 * bridge joins by 0.5, and the glow shows from 0.5 to 0.6. From 0.6 to 1.0 vitC flies back out to
 * a fresh random spot. Random jitter scaled by the wobble strengths is added last, and a hidden
 * bridge follows its own drifting free pose.
 */
using UnityEngine;

public class AminoAcidBridgeControl : MonoBehaviour {

	/// <summary>
	/// Distance along the part's local up axis from the part to bindPosition.
	/// </summary>
	private float offset = 0.02f;

	public GameObject vitC;
	public GameObject vitCGlow;
	public GameObject bridge;

	private Vector3 vitCStart = Vector3.zero;
	private Vector3 bridgeCStart = Vector3.zero;
	private Vector3 defaultBridgePosition = Vector3.zero;
	private Vector3 defaultBridgeRotation = Vector3.zero;
	private Vector3 freeBridgePosition = Vector3.zero;
	private Vector3 freeBridgeRotation = Vector3.zero;

	private Vector3 bindPosition;
	private Vector3 origin;

	private float waitForReset = 0f;
	private float animDelay;

	private float glowPercent;

	public float productionPercent;

	private bool requestNewVitPosition;
	private bool requestGlow;

	private float vitCWobbleStrength;
	private float bridgeWobbleStrength;

	private bool hide;
	private float trans;

	public void SetOrigin( Vector3 origin) {
		this.origin = origin;
		// Up to ±2.5 per axis around origin; the bridge starts within ±1 of vitC.
		vitCStart = origin+ new Vector3 (UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f)*5f;
		bridgeCStart = vitCStart + new Vector3 (UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f)*2f;
		bridge.transform.parent = transform.parent.parent;
		vitC.transform.parent = transform.parent.parent;
		vitC.transform.position = vitCStart;
		bridge.transform.position = freeBridgePosition = defaultBridgePosition = bridgeCStart;
		freeBridgeRotation = new Vector3( UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value )*360f;
		vitCGlow.SetActive (false);
		animDelay = UnityEngine.Random.value*0.5f;
	}

	/// <summary>
	/// Hides the bridge for 0 to 2 seconds; Update then picks a new start near vitCStart and shows
	/// the bridge again.
	/// </summary>
	public void Reset() {
		waitForReset = UnityEngine.Random.value*2f;
		bridge.SetActive (false);
	}

	/// <summary>
	/// Touches the renderers only when the flag changes; the bridge stays visible but Update
	/// switches it to its free pose.
	/// </summary>
	public void Hide( bool hide) {
		if (hide != this.hide) {
			this.hide = hide;
			vitCGlow.GetComponent<Renderer>().enabled = !hide;
			vitC.GetComponent<Renderer>().enabled = !hide;
		}
	}

	/// <summary>
	/// Removes only this component, so the part's own GameObject remains.
	/// </summary>
	public void Kill() {
		DestroyImmediate (vitC);
		DestroyImmediate (bridge);
		vitC = null;
		bridge = null;
		vitCGlow = null;
		Destroy (this);
	}

	public void Update () 
	{ 


		bindPosition = transform.position + transform.rotation * Vector3.up * offset;
		vitCGlow.transform.LookAt(Camera.main.transform);

		if (waitForReset > 0) {
			waitForReset -= Time.deltaTime;
			if (waitForReset <= 0) {
				defaultBridgePosition = bridgeCStart = vitCStart + new Vector3 (UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f)*2f;
				bridge.SetActive (true);
			}
		}
		// The 0 to 0.5 delay staggers the bridges; for example, an input of 0.4 with delay 0.3 is
		// handled as 0.1.
		productionPercent -= animDelay;



		// Moves the bridge from its start to bindPosition over 0 to 0.5 and eases its rotation
		// from zero to the part's rotation.
		if (productionPercent > 0 && productionPercent < 0.5f) {
			trans = Transition.Calc (2, 2, productionPercent / 0.5f);
			defaultBridgePosition = Vector3.Lerp( bridgeCStart, bindPosition, trans);
			bridgeWobbleStrength = 1f - productionPercent / 0.5f;
			defaultBridgeRotation = Vector3.zero;
			defaultBridgeRotation = Quaternion.Lerp( Quaternion.Euler( defaultBridgeRotation), transform.rotation, trans ).eulerAngles;
		} 

		// At or below 0, the current poses become the start points for the next run.
		if (productionPercent <= 0) {
			vitCStart = vitC.transform.position;
			bridgeCStart = defaultBridgePosition;
			vitCWobbleStrength = 1;
			bridgeWobbleStrength = 1;
			freeBridgePosition = defaultBridgePosition;
			freeBridgeRotation = defaultBridgeRotation;
		} else if (productionPercent < 0.3f) {			
			trans = Transition.Calc (2, 2, productionPercent / 0.3f);
			vitC.transform.position = Vector3.Lerp (vitCStart, bindPosition, trans);
			vitCWobbleStrength = 1f - productionPercent / 0.3f;
		} else if (productionPercent < 0.5f) {

			// Latch so the glow is switched on once, on the first frame in 0.5 to 0.6.
			requestGlow = true;
			vitCWobbleStrength = 0f;
			vitC.transform.position=  bindPosition;

		} else if (productionPercent < 0.6f) {

			if (requestGlow) {
				requestGlow = false;
				vitCGlow.SetActive (true); 
			}
			// The glow rises and falls over this tenth and tints the material yellow through
			// _TintColor.
			glowPercent = Transition.Calc (9, 0, (productionPercent - 0.5f) / 0.1f, 2);

			vitCGlow.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(glowPercent, glowPercent,0)); 

			vitCWobbleStrength = 0f;
			bridgeWobbleStrength = 0f;
			vitC.transform.position=  bindPosition ;
			defaultBridgePosition = bindPosition;
			defaultBridgeRotation = transform.eulerAngles;
			// Latch so the first frame at or above 0.6 turns the glow off and picks the new
			// destination once.
			requestNewVitPosition = true;
		} else if (productionPercent < 1f) {				
			
			if (requestNewVitPosition) {
				requestNewVitPosition = false;
				vitCGlow.SetActive (false); 
				vitCStart = origin+ new Vector3 (UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f)*5f;
			}
			trans = Transition.Calc (2, 2, (productionPercent-0.6f)/0.4f);
			vitC.transform.position = Vector3.Lerp (bindPosition, vitCStart,  trans);
			defaultBridgePosition = bindPosition;
			defaultBridgeRotation = transform.eulerAngles;
			vitCWobbleStrength = trans;
			bridgeWobbleStrength = 0f;

		} else {		
			vitCStart = vitC.transform.position;
			vitCWobbleStrength = 1;
			bridgeWobbleStrength = 0f;
			defaultBridgePosition = bindPosition;
			defaultBridgeRotation = transform.eulerAngles;
		} 

		// While paused, the jitter below adds nothing.
		if (CoreBasePrefs.applicationPaused) {
			vitCWobbleStrength = 0;
			bridgeWobbleStrength = 0f;
		}

		vitC.transform.position = vitC.transform.position + new Vector3( UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f)*0.01f*vitCWobbleStrength;
		vitC.transform.eulerAngles = vitC.transform.eulerAngles + new Vector3( UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f)*10f*vitCWobbleStrength;
		defaultBridgePosition += new Vector3( UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f)*0.01f*bridgeWobbleStrength;
		defaultBridgeRotation += new Vector3 (UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f) * 10f * bridgeWobbleStrength;
		// The free pose drifts only while hidden and not paused.
		if (!CoreBasePrefs.applicationPaused && hide ) {
			freeBridgePosition += new Vector3( UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f)*0.01f;
			freeBridgeRotation += new Vector3( UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f, UnityEngine.Random.value-0.5f)*10f;
		}

		bridge.transform.position =(hide ?  freeBridgePosition : defaultBridgePosition)+ Vector3.up*0.001f;
		bridge.transform.eulerAngles = (hide ?  freeBridgeRotation : defaultBridgeRotation);
	}
}
