using UnityEngine;

/// <summary>
/// The heart scenes' play-pause button and speed slider: while playing, the shared heart cycle
/// percent runs on at the slider's speed.
/// </summary>
public class HeartControlsBase : MonoBehaviour
{
	public CoreUIEventButton playPauseButton;
	public CoreUISpeedSlider speedSlider;
	public bool isPlaying = true;

	void Start()
	{
		playPauseButton.callbackFunction = PlayPauseButtonCallback;
		playPauseButton.isActive = isPlaying;
	}

	void PlayPauseButtonCallback()
	{
		isPlaying = !isPlaying;
	}

	void Update()
	{
		// Scenes set isPlaying too, so the button follows it here.
		playPauseButton.isActive = isPlaying;
		if (isPlaying)
		{
			// At speed 1 a cycle takes 2 seconds, as in the pump cycle.
			HeartAnimatorBase.globalAnimPercent = (HeartAnimatorBase.globalAnimPercent + Time.deltaTime * 0.5f * speedSlider.value) % 1f;
		}
	}
}
