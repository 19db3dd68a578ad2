/*
 * Drives a heart muscle cell scene with three MegaMorph meshes. It fades them by swapping between
 * their cached original materials and transparent materials. Each frame it turns two strength
 * values into particle counts for a lightning effect and a spline particle system, and passes one
 * wrapped animation percent with damping limits to all three morphs.
 */
using UnityEngine;

public class HeartMuscleCellWithParticlesControl : MonoBehaviour
{
    /// <summary>
    /// 1 is opaque; any change calls SetTransparency(1 - alpha).
    /// </summary>
    public float alpha = 1.0f;		// for scene-transitions

    public float animPercent;
	public float lightningStrength;
	public float micronutrientParticleStrength;
	public float animationDamping;
	
	public MegaMorph gelbes_etwas;
    public MegaMorph muskel_Zelle_001;
    public MegaMorph musklestrang;

    public Material aterie_trans;
    public Material muskel_wand_trans;
    public Material retikulum_trans;
    public Material zelle_trans;

    private Material aterie;
    private Material muskel_wand;
    private Material retikulum;
    private Material zelle;

    /// <summary>
    /// True while the transparent materials are assigned, so the material swap happens only on the
    /// transition.
    /// </summary>
    private bool fadeMatrialsActive = false;

    public HeartMuscleCellLightning lightning;
	public PBSpline micronutrientParticles;

    private float lastAlpha = 0; 

	// Use this for initialization
    void Awake()
    {
		// The original materials are cached before any swap so SetTransparency can restore them.
		retikulum = gelbes_etwas.GetComponent<Renderer>().material;
		zelle = muskel_Zelle_001.GetComponent<Renderer>().materials[0];	
		aterie = muskel_Zelle_001.GetComponent<Renderer>().materials[1];		
		muskel_wand = musklestrang.GetComponent<Renderer>().material;
		
		// Starts fully transparent with lastAlpha 0; with the default alpha of 1, the first Update
		// differs and calls SetTransparency(0), which restores the originals.
		SetTransparency (1);
    }

    public void SetTransparency(float percent)
    {
        // A percent above 0 uses the transparent materials with colour alpha 1 - percent, e.g.
        // 0.25 gives 0.75; at 0 or below the originals return.
        if (percent > 0)
        {
            if (!fadeMatrialsActive)
            {
                fadeMatrialsActive = true;
                gelbes_etwas.GetComponent<Renderer>().material = retikulum_trans;
                muskel_Zelle_001.GetComponent<Renderer>().materials = new Material[] { zelle_trans, aterie_trans };
                musklestrang.GetComponent<Renderer>().material = muskel_wand_trans;
            }
            gelbes_etwas.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, 1 - percent));
            muskel_Zelle_001.GetComponent<Renderer>().materials[0].SetColor("_Color", new Color(1, 1, 1, 1 - percent));
            muskel_Zelle_001.GetComponent<Renderer>().materials[1].SetColor("_Color", new Color(1, 1, 1, 1 - percent));
            musklestrang.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, 1 - percent));
        }
        else
        {
            if (fadeMatrialsActive)
            {
                fadeMatrialsActive = false;
                gelbes_etwas.GetComponent<Renderer>().material = retikulum;
                muskel_Zelle_001.GetComponent<Renderer>().materials = new Material[] { zelle, aterie };
                musklestrang.GetComponent<Renderer>().material = muskel_wand;
            }
        }
        lastAlpha = 1 - percent; 
    }
	
	// Update is called once per frame
	void Update ()
	{
        if (alpha != lastAlpha)
        {
            this.SetTransparency(1 - alpha);
        }

        // controls:
        lightning.numSimultanousSpawns = (int)(lightningStrength * 1000);
		micronutrientParticles.particleCount = (int)(micronutrientParticleStrength * 1000);
		
		// Wraps into the range 0 to 1, e.g. 1.3 becomes 0.3; adding 1000 first turns -0.2 into 0.8
		// instead of a negative remainder.
		animPercent = (animPercent + 1000) % 1;
		SetAnim (gelbes_etwas);
		SetAnim (muskel_Zelle_001);
		SetAnim (musklestrang);
		
	}
	private void SetAnim(MegaMorph m){
		// mind the inversion! anim-values are damped with inverse scale
		m.SetAnimLimited (animPercent, Mathf.Lerp (.01f, 50, animationDamping), Mathf.Lerp(100, 50, animationDamping));	
	}
}
