/*
 * Runs a three-level zoom between heart, cell and mitochondrion over three instantiated prefabs.
 * SetState either switches at once, applying a camera transition and toggling objects, or plays a
 * transition whose finish callback completes the switch and updates state. TriggerEvent maps zoom
 * in and zoom out onto the neighbouring level. Update blends cell alpha, the shared global
 * animation percent and damping while the mito transitions play, and maps the micronutrient slider
 * onto particle and lightning strength. The play state of controls is saved on entering mito and
 * restored on leaving it.
 */
using UnityEngine;
using System.Linq.Expressions;

public class HeartMuscleZoomControl : CoreSceneController
{
	public PrefabInstantiator heartInstantiator;
	public PrefabInstantiator cellInstantiator;
	public PrefabInstantiator mitoInstantiator;
	HeartAnimatorCut heartAnimatorCut;
	HeartMuscleCellWithParticlesControl cellControl;
	MitochondrionLightning mitochondrionLightning;

	/// <summary>
	/// Holds the controls' play state saved on entering mito, so it can be restored when leaving.
	/// </summary>
	bool isPlaying = true;

	public CoreCameraTransitionInstance transZoomToHeart;
	public CoreCameraTransitionInstance transZoomInHeart;
	public CoreCameraTransitionInstance transZoomFromCell;
	public CoreCameraTransitionInstance transZoomToCellFromHeart;
	public CoreCameraTransitionInstance transZoomToCellFromMito;
	public CoreCameraTransitionInstance transZoomToMito;

	public CoreCameraBackgroundSetter backgroundSetter;

	public HeartControlsBase controls;

	public MicronutrientSlider micronutrientSlider;

	CoreUISpeedSlider speedSlider;
	CoreUIEventButton playPauseButton;

	enum States
	{
		None,
		Heart,
		Cell,
		Mito
	}

	/// <summary>
	/// None until Start picks the heart; during an animated zoom it keeps the old level until the
	/// finish callback sets the new one.
	/// </summary>
	States state = States.None;

	protected override void Awake()
	{
		base.Awake();

		heartAnimatorCut = heartInstantiator.Execute<HeartAnimatorCut>();

		HeartAnimatorBase.globalPlaySounds = false;

		cellControl = cellInstantiator.Execute<HeartMuscleCellWithParticlesControl>();

		mitochondrionLightning = mitoInstantiator.Execute<MitochondrionLightning>();

		playPauseButton = controls.playPauseButton;
		speedSlider = controls.speedSlider;
	}

	protected override void Start()
	{
		base.Start();

		// The heart is forced only when nothing has set a level before Start.
		if (state == States.None)
		{
			SetState("HMZ_Heart", true);
		}
	}

	public override void SetState(string stateName, bool setImmediate)
	{
		// Leaving mito restores play state; this test relies on state still holding the level
		// being left.
		if (state == States.Mito && stateName != "HMZ_Mito")
		{
			controls.isPlaying = isPlaying;
		}

		switch (stateName)
		{
			case "HMZ_Heart":

				heartAnimatorCut.gameObject.SetActive(true);
				cellControl.gameObject.SetActive(false);
				mitochondrionLightning.gameObject.SetActive(false);

				backgroundSetter.enabled = false;

				micronutrientSlider.hidden = true;

				playPauseButton.hidden = false;
				speedSlider.hidden = false;

				// Coming from the cell without setImmediate, the camera first snaps to the
				// transZoomInHeart pose and then plays transZoomToHeart; the objects switch at
				// once either way.
				if (state != States.Cell || setImmediate)
				{
					transZoomToHeart.Apply();
				}
				else
				{
					transZoomInHeart.Apply();
					transZoomToHeart.Play();
					state = States.Heart;
				}

				state = States.Heart;
				break;
			case "HMZ_Cell":

				playPauseButton.hidden = false;
				speedSlider.hidden = false;

				// The immediate path also covers starting from None.
				if ((state != States.Heart && state != States.Mito) || setImmediate)
				{
					heartAnimatorCut.gameObject.SetActive(false);
					cellControl.gameObject.SetActive(true);
					mitochondrionLightning.gameObject.SetActive(false);

					transZoomToCellFromHeart.Apply();
					backgroundSetter.enabled = true;

					state = States.Cell;
					cellControl.alpha = 1f;

					micronutrientSlider.hidden = false;
				}
				else if (state == States.Heart)
				{
					// From the heart, the zoom has two parts: this one plays now and its callback
					// swaps the objects and plays the second; state stays Heart until then.
					transZoomInHeart.Play();
					transZoomInHeart.callBackActionWhenFinished = ZoomToCellFromHeartFirstPartFinish;
					cellControl.alpha = 1f;
				}
				else
				{
					// From mito, the mito object is hidden at once and state becomes Cell only in
					// the callback.
					mitochondrionLightning.gameObject.SetActive(false);

					transZoomToCellFromMito.Play();
					transZoomToCellFromMito.callBackActionWhenFinished = ZoomToCellFromMitoFinish;
				}
				break;
			case "HMZ_Mito":

				playPauseButton.hidden = true;
				speedSlider.hidden = true;

				// Saves the play state and pauses the controls, whose buttons are hidden at this
				// level.
				isPlaying = controls.isPlaying;
				controls.isPlaying = false;

				if (state != States.Cell || setImmediate)
				{
					heartAnimatorCut.gameObject.SetActive(false);
					cellControl.gameObject.SetActive(true);
					mitochondrionLightning.gameObject.SetActive(true);

					transZoomToMito.Apply();
					backgroundSetter.enabled = true;

					state = States.Mito;

					micronutrientSlider.hidden = false;

					cellControl.alpha = 0.25f;
				}
				else
				{
					// If the heart-to-cell zoom is still running, it is applied at once so the
					// mito zoom starts from the cell view.
					if (transZoomToCellFromHeart.isPlaying)
					{
						transZoomToCellFromHeart.Apply();
					}

					mitochondrionLightning.gameObject.SetActive(true);

					transZoomToMito.Play();
					transZoomToMito.callBackActionWhenFinished = ZoomToMitoFinish;
				}
				break;
		}
	}

	public override void TriggerEvent(string eventName)
	{
		switch (eventName)
		{
			// Only one level per event; other combinations, such as zoom in at mito or zoom out at
			// the heart, do nothing.
			case "HMZ_zoomIn":
				switch (state)
				{
					case States.Heart:
						SetState("HMZ_Cell", false);
						break;
					case States.Cell:
						SetState("HMZ_Mito", false);
						break;
				}
				break;
			case "HMZ_zoomOut":
				switch (state)
				{
					case States.Mito:
						SetState("HMZ_Cell", false);
						break;
					case States.Cell:
						SetState("HMZ_Heart", false);
						break;
				}
				break;
		}
	}

	void ZoomBackToHeartFirstPartFinish()
	{
		heartAnimatorCut.gameObject.SetActive(true);
		cellControl.gameObject.SetActive(false);
		backgroundSetter.enabled = false;

		transZoomInHeart.Apply();
		transZoomToHeart.Play();

		state = States.Heart;

		micronutrientSlider.hidden = true;
	}

	/// <summary>
	/// Second step of the heart-to-cell zoom, called when transZoomInHeart finishes.
	/// </summary>
	void ZoomToCellFromHeartFirstPartFinish()
	{
		heartAnimatorCut.gameObject.SetActive(false);
		cellControl.gameObject.SetActive(true);
		cellControl.alpha = 1f;
		backgroundSetter.enabled = true;

		transZoomFromCell.Apply();
		transZoomToCellFromHeart.Play();

		state = States.Cell;

		micronutrientSlider.hidden = false;
	}

	void ZoomToCellFromMitoFinish()
	{
		mitochondrionLightning.gameObject.gameObject.SetActive(false);

		cellControl.alpha = 1f;

		state = States.Cell;
	}

	void ZoomToMitoFinish()
	{
		state = States.Mito;
	}

	float animationPercent;

	void Update()
	{
		// Nothing to drive while no cell instance exists.
		if (cellControl == null)
		{
			return;
		}

		float speedMulti = 1f;

		if (transZoomToMito.isPlaying)
		{
			// Alpha falls from 1 to 0.25 and the global percent is pushed toward 1: percent 0.4 at
			// transition 0.5 gives 1-0.6*0.5=0.7; speedMulti drops to 0 with it.
			cellControl.alpha = Mathf.Lerp(1f, 0.25f, transZoomToMito.coreCameraTransition.transitionPercent);
			HeartAnimatorBase.globalAnimPercent = 1f - (1f - HeartAnimatorBase.globalAnimPercent) * (1f - transZoomToMito.coreCameraTransition.transitionPercent);
			speedMulti = 1f - transZoomToMito.coreCameraTransition.transitionPercent;
		}
		else if (transZoomToCellFromMito.isPlaying)
		{
			cellControl.alpha = Mathf.Lerp(0.25f, 1f, transZoomToCellFromMito.coreCameraTransition.transitionPercent);
			// On the way out, the animation resumes with a speed that grows with the transition
			// percent.
			HeartAnimatorBase.globalAnimPercent = (HeartAnimatorBase.globalAnimPercent + Time.deltaTime * transZoomToCellFromMito.coreCameraTransition.transitionPercent) % 1f;
			speedMulti = transZoomToCellFromMito.coreCameraTransition.transitionPercent;
		}
		else if (state == States.Mito)
		{
			// At the mito level the heart cycle is held at 0 and damping is scaled to 0.
			HeartAnimatorBase.globalAnimPercent = 0f;
			speedMulti = 0f;
		}

		// Slider 0 gives strength 0.1 and slider 1 gives 1; damping goes from 0.5 to 0 times
		// speedMulti, and particle count from 10 to 500, so slider 0.5 gives 255.
		cellControl.micronutrientParticleStrength = Mathf.Lerp(0.1f, 1f, MicronutrientSlider.instance.percentValue);
		cellControl.lightningStrength = Mathf.Lerp(0.1f, 1f, MicronutrientSlider.instance.percentValue);
		cellControl.animationDamping = Mathf.Lerp(0.5f, 0f, MicronutrientSlider.instance.percentValue) * speedMulti;

		mitochondrionLightning.particleCount = (int)Mathf.Lerp(10, 500, MicronutrientSlider.instance.percentValue);

		cellControl.animPercent = HeartAnimatorBase.globalAnimPercent;
	}
}
