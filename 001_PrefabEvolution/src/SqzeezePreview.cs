/*
 * Holds references and min/max ranges for a set of mesh deformers, plus a progress value that
 * GrowUV in this scene reads. Start sets the noise and squeeze limits and gathers every
 * MegaSqueeze on fibroblastHalb. Because of ExecuteInEditMode, Start also runs in the editor, and
 * Update does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SqzeezePreview : MonoBehaviour {
	
  /// <summary>
  /// GrowUV reads this value and sets its texture scale to (40, 40·progress).
  /// </summary>
  public float progress = 0f;
	
	public MegaMorph megaMorph;
	/// <summary>
	/// One min/max pair per entry, stored as Vector2 values.
	/// </summary>
	public Vector2[] valuesMinMax;
	
	public MegaMorph megaMorph2;
	public Vector2[] valuesMinMax2;
	
	public MegaMorph risse;
	
	public MegaSqueeze[] megaSqueezes;
	public Vector2[] amountMinMax;
	public Vector2[] amountRadialMinMax;
	
	public WarpBubblePreview warpBubblePreview;
	
	public MegaNoise glatteMasterzelleRef1;
	public MegaSqueeze glatteMasterzelleRef2;
	public MegaPush glatteMasterzelleRef3;
	
	public MegaMorph megaMorph3;
	public MegaNoise glatteZelleL;
	public MegaNoise glatteZelleR;
	public GameObject glatteZelleLParent;
	public GameObject glatteZelleRParent;
	
	public GameObject[] endothelFarbe;
	public GameObject kollagen;
	
	public GameObject verschwinden;
	public GameObject fibroblastHalb;	
	private MegaSqueeze[] fibroSqueeze; 
	public GameObject endothelTopFarbe;

	public MegaMorph skorbutLayer2;
	public MegaMorph skorbutLayer4;
	public MegaMorph skorbutLayerDefault;
	
	public GameObject[] skorbutVerschwinden;
	public GameObject[] skorbutVerschwinden2Materials;
	
	public float r=0;
	public float s=0;
	public float c=0;
	
	public float rMin =0;
	public float rMax =0;
	public float sMin =0;
	public float sMax =0;
	public float cMin =0;
	public float cMax =0;
	
	public float skorbut =0;
	
	private float noiseMax =0;
	private float squeezeMax =0;
  
  private float sliderValue;
  private float tempSliderValue = -1f;

	// Use this for initialization
	void Start () {
		// These limits are set here, so their declared zeros never last past Start.
		noiseMax=0.02f;
		squeezeMax = -0.25f;
		// Needs fibroblastHalb to be assigned, and collects all of its MegaSqueeze components.
		fibroSqueeze=fibroblastHalb.GetComponents<MegaSqueeze>();		
	}
	
	// Update is called once per frame
	void Update () {
		
    
    
	}
	
}
