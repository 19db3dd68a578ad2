/*
 * Plays a looping pump cycle whose position lives in a slider, advanced while playing at half a
 * cycle per unscaled second. The position drives the shared heart animation percent, the engine
 * animation with a fixed shift, and a valve angle derived from heart phase boundaries, while drag
 * input rotates the heart and the engine. Moving the slider by hand stops playback.
 */
using UnityEngine;

public class PumpCycleControl : CoreSceneController
{
	public EngineAnimation engineAnimation;

	public CoreUISlider positionSlider;
	public CoreUIEventButton playPauseButton;

	public Transform heartRotator;

	public Transform valve;

	HeartPhase[] heartPhases;

	public float multi = 200;

	Vector2 currentRotation;

	Vector2 engineStartRotation;
	Vector2 heartStartRotation;

	float valveTransitionDuration = 0.1f;

	public float engineShift = 0.17f;

	bool playing = true;

	protected override void Start()
	{
		base.Start();

		heartStartRotation = heartRotator.eulerAngles;
		engineStartRotation = engineAnimation.transform.eulerAngles;

		heartPhases = HeartPhases.GetMainPhases();

		playPauseButton.callbackFunction = PlayPauseButtonCallback;
		playPauseButton.isActive = playing;

		positionSlider.valueChangedByUserCallbackFunction = PositionSliderCallback;
	}

	void PlayPauseButtonCallback()
	{
		playing = !playing;
		playPauseButton.isActive = playing;
	}

	void PositionSliderCallback()
	{
		playing = false;
		playPauseButton.isActive = playing;
	}

	void Update()
	{
		float percent = positionSlider.percentValue;

		if (playing)
		{
			// Unscaled time keeps Time.timeScale from changing the speed; 0.5 per second means two
			// seconds per cycle.
			percent = (percent + Time.unscaledDeltaTime * 0.5f) % 1f;

			positionSlider.percentValue = percent;
		}

		HeartAnimatorBase.globalAnimPercent = percent;
		HeartAnimatorBase.globalPlaySounds = false;

		// Adding 1000 keeps the sum positive before the modulo, so a negative shift still wraps
		// into [0,1); shift 0.17 at percent 0.9 gives 0.07.
		engineAnimation.percent = (engineShift + percent + 1000f) % 1f;

		float valveFactor = 0;

		// The valve is fully open at the cycle start and closes linearly by half of phase 0's end
		// (end 0.2 gives factor 0.5 at 0.05), stays closed until phase 4 starts, reopens linearly
		// until phase 5, then stays open; factor 1 means 90 degrees.
		if (percent < heartPhases[0].endPercent * 0.5f)
		{
			valveFactor = 1f - (percent / (heartPhases[0].endPercent * 0.5f));
		}
		else if (percent < heartPhases[4].startPercent)
		{
			valveFactor = 0f;
		}
		else if (percent < heartPhases[5].startPercent)
		{
			valveFactor = (percent - heartPhases[4].startPercent) / (heartPhases[5].startPercent - heartPhases[4].startPercent);
		}
		else
		{
			valveFactor = 1f;
		}

		valve.localEulerAngles = new Vector3(valve.localEulerAngles.x, valve.localEulerAngles.y, valveFactor * 90f);

		// Vertical drag feeds x and horizontal drag feeds y, scaled by multi; x is clamped to ±90
		// and y to ±60 degrees.
		currentRotation += new Vector2(CoreCamera.instance.cameraInputManager.rotateDelta.y, -CoreCamera.instance.cameraInputManager.rotateDelta.x) * multi;

		currentRotation = new Vector2(
			Mathf.Clamp(currentRotation.x, -90, 90),
			Mathf.Clamp(currentRotation.y, -60, 60));

		heartRotator.eulerAngles = heartStartRotation + currentRotation;
		// The engine mirrors the heart's x rotation.
		engineAnimation.transform.eulerAngles = engineStartRotation + new Vector2(-currentRotation.x, currentRotation.y);
	}
}
