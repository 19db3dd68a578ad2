using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIController, for electric impulses and heart's sound (?).
/// </summary>
public class HeartUISoundPhases : HeartUIPhases
{

	// Use this for initialization
	void Start ()
	{
		// Uses the base behaviour unchanged, only with the sound phases.
		this.phases = HeartPhases.GetSoundPhases ();
		this.images = this.CreateImages (this.phases);
	}
}
