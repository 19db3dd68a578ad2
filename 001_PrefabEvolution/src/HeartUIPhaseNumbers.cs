using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIController, that displays Phase numbers (eg. "I", "IIa", "IIb", "III", "IVa", "IVb", "IVc") according to the current systole-diastole cycle.
/// </summary>
public class HeartUIPhaseNumbers : HeartUIPhases
{

    private string[] texts = new string[] { "I", "IIa", "IIb", "III", "IVa", "IVb", "IVc" };
    private Text duplicateText;
    
	// Use this for initialization
	void Start ()
	{
        this.defaultColor = new Color(0.3f, 0.3f, 0.3f, 0.3f);
        this.activeColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        this.phases = HeartPhases.GetMainPhases ();
		this.images = this.CreateImages (this.phases);
        // The bound stops before the extra image, and texts must hold at least as many entries as
        // there are main phases.
        for (int i = 0; i < this.images.Length - 1; i++) // the last image is the supplementary duplicate (images.Length = phases.Length + 1)
        {
            this.images[i].GetComponentInChildren<CoreUITextSetter>().text = texts[i];
        }
        // The extra image shows whichever phase wraps around the right edge, so its label is set
        // each frame instead.
        this.duplicateText = this.images[this.images.Length - 1].GetComponentInChildren<Text>();
    }

    protected override void Update()
    {
        base.Update();
        // phaseToDuplicateIndex stays 0 until UpdateImages has run, so the first label shows
        // during the start-up delay.
        this.duplicateText.text = texts[this.phaseToDuplicateIndex];
    }
}
