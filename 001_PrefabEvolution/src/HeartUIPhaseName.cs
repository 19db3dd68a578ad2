using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIController, that controls the displayed texts (eg. "Vorhof Systole" - Atrial Systolic) according to the current systole-diastole cycle.
/// </summary>
public class HeartUIPhaseName : HeartUIPhases
{
    public CoreUITextSetter textSetter;
    CoreLanguageArticle article;

	// Use this for initialization
	void Start ()
	{
        // Paragraph order of this article must match the phase order, because activePhaseIndex
        // indexes it directly.
        this.article = CoreLanguageArticle.GetArticleById("heart_phase_names");
        this.defaultColor = this.activeColor = new Color(0.3f, 0.3f, 0.3f, 0.3f);
		this.phases = HeartPhases.GetMainPhases ();
		this.images = this.CreateImages (this.phases);
	}

    protected override void Update()
    {
        base.Update();
        // activePhaseIndex starts at 0, so the first phase's name shows until a phase reports
        // active.
        textSetter.text = article.paragraphs[this.activePhaseIndex].linkedText.currentTextContent;
    }
}
