/*
 * Flies vitamineC along vitamineCSFlypline, then fades in a halo tint and a glow on the
 * chromosome's second material, and then starts dnaBallControl. Init(true) plays the flight from
 * the start, while Init(false) and FinishIntro jump straight to the end. Update rewrites both
 * materials from haloPercent on every frame, even when not animating.
 */
using UnityEngine;

public class CS_SingleChromosome : MonoBehaviour, CS_IStateControl {

	public Renderer chromosomeRenderer;

	public GameObject vitamineC;
	public Transform vitamineCHalo;
	public Spline vitamineCSFlypline;
	private float haloPercent;
	private float animPercent;
	public float animSpeed = 1f;
	private bool animate;
	public DNABallControl dnaBallControl;

	public float GetAnimPercent(){
		return this.animPercent;
	}

	public bool IsAnimating() {
		return animate;
	}

	public void Reset(){
		this.vitamineC.SetActive(false);
		if(this.dnaBallControl != null){
			this.dnaBallControl.Reset();
		}
		this.animate = false;
		this.animPercent = 0f;
		this.haloPercent = 0f;
		// Parks vitamineC at spline position 1, which is where the flight starts, because Update
		// samples the spline at 1 minus the eased percent.
		this.vitamineC.transform.position = this.vitamineCSFlypline.GetPositionOnSpline(1f);
	}

	public void Init(bool withIntro = false){
		this.vitamineC.SetActive(true);
		this.animate = true;
		this.animPercent = withIntro ? 0f : 1f;
		this.haloPercent = withIntro ? 0f : 1f;
		// Called at once so positions and materials match the new percents before the next frame.
		this.Update();
	}

	public void FinishIntro(){
		this.Init(false);
	}

	public void SwitchView(){

	}

	public void Update () {
		Material haloMaterial = this.vitamineCHalo.GetComponent<Renderer>().material;
		haloMaterial.SetColor("_TintColor", new Color(this.haloPercent, this.haloPercent, 0f));
		// Renderer.materials returns a copy of the array, so the edited array is assigned back.
		Material[] activeMaterial = this.chromosomeRenderer.materials;
		// Glow alpha is clamp(2h)·0.04, reaching its full 0.04 at a haloPercent of 0.5.
		activeMaterial[1].SetColor("_TintColor", new Color(1f, 1f, 0f, Mathf.Clamp01(this.haloPercent * 2f) * 0.04f));
		this.chromosomeRenderer.materials = activeMaterial;
		if(animate == true) {
			this.vitamineCHalo.LookAt (Camera.main.transform);
			// At animSpeed 1 this adds 0.25 per second, so the flight takes 4 seconds.
			this.animPercent = Mathf.Min(1f, this.animPercent + Time.deltaTime * 0.25f * this.animSpeed);
			this.vitamineC.transform.position = this.vitamineCSFlypline.GetPositionOnSpline(1f - Transition.Calc (2, 2, this.animPercent));
			this.vitamineC.transform.rotation = this.vitamineCSFlypline.GetOrientationOnSpline(1f - Transition.Calc (2, 2, this.animPercent));
			// After arrival the halo fills in 1 second, and dnaBallControl.Init(false) is called
			// on every later frame.
			if(this.animPercent == 1f) {
				this.haloPercent = Mathf.Min (1f, this.haloPercent + Time.deltaTime);
				if(this.dnaBallControl != null) {
					this.dnaBallControl.Init (false);
				}
			}
		}
	}
}
