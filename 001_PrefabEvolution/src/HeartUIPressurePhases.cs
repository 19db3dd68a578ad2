using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIController, like {@link HeartUIPhaseLines}, but shows blood pressure-phases instead of systole-diastole-phases and adds an Aorta-texture with its own UI-line.
/// </summary>
public class HeartUIPressurePhases : HeartUIPhases
{
	public RectTransform textAorta;
	public RectTransform textInzisur;
	public RectTransform textHerzkammer;
	private HeartPhase[] aortaPhases;
    private UnityEngine.UI.Image[] aortaImages;
	public RectTransform aortaKnob;
	
	// Use this for initialization
	void Start ()
	{			
		this.phases = HeartPhases.GetMainPressurePhases ();
		this.images = this.CreateImages (this.phases);
		this.aortaPhases = HeartPhases.GetAortaPressurePhases ();
		this.aortaImages = this.CreateImages (this.aortaPhases);
    }

    /// <summary>
    /// Also repaints the aorta images, drawn as a second set of images at the same size.
    /// </summary>
    protected override void RepaintTextures()
    {
        base.RepaintTextures();
        this.RepaintTextures(this.aortaPhases, this.aortaImages);
    }

    // Update is called once per frame
    protected override void Update ()
	{
        base.Update();
        if (this.firstRepaintDelay == 0)
        {
            // Running the aorta phases through UpdateImages also changes activePhaseIndex and
            // phaseToDuplicate to aorta values.
            this.UpdateImages(this.aortaPhases, this.aortaImages, this.aortaKnob);
        }
        // Labels
        float percent = HeartAnimatorBase.globalAnimPercent % 1;
		// Labels are placed at fixed fractions of the cycle and scroll with shiftPercent, wrapping
		// like the phase images.
		this.textAorta.anchoredPosition = new Vector2 ((shiftPercent + .73f) % 1 * this.currentWidth, 0);
		this.textInzisur.anchoredPosition = new Vector2 ((shiftPercent + .26f) % 1 * this.currentWidth, 0);
		this.textHerzkammer.anchoredPosition = new Vector2 ((shiftPercent + .17f) % 1 * this.currentWidth, 0);		
		// Sets aortaKnob again after UpdateImages, so the aorta pressure curve decides the final
		// knob height.
		this.aortaKnob.anchoredPosition = new Vector2(this.globalShiftedPercent * this.currentWidth, HeartPhases.GetAortaPressureCurve(percent) * this.currentHeight);
    }
}
