using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIController, that creates Line-Textures and lets them scroll while filling the workspace, according to the systole-diastole cycle.
/// </summary>
public class HeartUIPhaseLines : HeartUIPhases
{

	// Use this for initialization
	void Start ()
	{
		this.defaultColor = new Color (0.75f, 0.75f, 0.75f, 0.75f);
		this.activeColor = new Color (0.75f, 0.75f, 0.75f, 0.75f);
		this.phases = HeartPhases.GetMainPhases ();
		this.images = this.CreateImages (this.phases);
        // Called before the first-frame delay has run out, so this does nothing here; the base
        // Update repaints once firstRepaintDelay reaches zero.
        RepaintTextures();
    }

    /// <summary>
    /// Keeps the sprites set on the prefab and only resets each image to its texture's pixel size,
    /// recording the size that later scaling is measured against.
    /// </summary>
    protected override void RepaintTextures(HeartPhase[] phases, Image[] images)
    {
        this.currentWidth = this.lastRepaintWidth = rectTransform.rect.width;
        this.currentHeight = this.lastRepaintHeight = rectTransform.rect.height;
        for (int i = 0; i < phases.Length; i++)
        {
            Image image = images[i];
            image.rectTransform.sizeDelta = new Vector2(image.sprite.texture.width, image.sprite.texture.height);
        }
    }

    protected override void Update()
    {
        base.Update();
        // Runs a second UpdateImages after the base one, so the lines move only once textures
        // exist.
        if (this.firstRepaintDelay == 0)
        {
            this.UpdateImages(this.phases, this.images, this.knob);
        }
    }
}
