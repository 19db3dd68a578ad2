using UnityEngine;

/// <summary>
/// One ribosome of the reticulum making alpha chains: three strands, copies of strandPrefab,
/// take turns building, getting their OH bridges on the drill spline and flying off; each steps
/// on to its next state when the production cycle wraps.
/// </summary>
public class TranslationFactoryControl : MonoBehaviour {

	public ACollControl strandPrefab;
	public Transform ribosome;
	public Spline drillSpline;
	public Transform markerBuildPosition;

	private ACollControl[] strands = new ACollControl[0];
	private float lastProductionPercent;

	/// <summary>
	/// The front part of the strand that flies off; null before Init.
	/// </summary>
	public Transform currentlyFlyingOutFrontTransform {
		get {
			ACollControl strand = this.GetStrand(ACollControl.ACollState.FLY);
			return strand != null ? strand.GetFlyOutTransform() : null;
		}
	}

	public void Reset(){
		for(int i = 0; i < this.strands.Length; i++){
			this.strands[i].Kill();
		}
		this.strands = new ACollControl[0];
		this.lastProductionPercent = 0f;
	}

	public void Init(){
		this.Reset();
		ACollControl.ACollState[] states = { ACollControl.ACollState.BUILD, ACollControl.ACollState.GET_HO, ACollControl.ACollState.FLY };
		this.strands = new ACollControl[states.Length];
		for(int i = 0; i < states.Length; i++){
			ACollControl strand = (Instantiate(this.strandPrefab.gameObject) as GameObject).GetComponent<ACollControl>();
			strand.transform.parent = this.transform;
			strand.ribosome = this.ribosome;
			strand.drillSpline = this.drillSpline;
			strand.markerBuildPosition = this.markerBuildPosition;
			// The strand enters its state in Start; state is set now as well so it is found by
			// its state before that.
			strand.stateRequest = states[i];
			strand.state = states[i];
			this.strands[i] = strand;
		}
	}

	public void Kill(){
		this.Reset();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// A drop in the percent means the cycle wrapped. The strands follow the percent; the speed
	/// that the caller passes is not needed for that.
	/// </summary>
	public void SetProductionPercent(float productionPercent, float speed){
		if(productionPercent < this.lastProductionPercent){
			for(int i = 0; i < this.strands.Length; i++){
				this.strands[i].NextState();
			}
		}
		this.lastProductionPercent = productionPercent;
		for(int i = 0; i < this.strands.Length; i++){
			this.strands[i].productionPercent = productionPercent;
		}
	}

	/// <summary>
	/// Bridges get their vitamin C from 0.6 of the building strand's cycle on and are done early in
	/// its GET_HO cycle, so the strand of interest is the building one from 0.6 and the one getting
	/// its OH bridges before.
	/// </summary>
	private ACollControl GetStrandOfInterest(){
		return this.GetStrand(this.lastProductionPercent >= 0.6f ? ACollControl.ACollState.BUILD : ACollControl.ACollState.GET_HO);
	}

	public Transform GetVitCOfInterest(){
		ACollControl strand = this.GetStrandOfInterest();
		return strand != null ? strand.GetVisibleVitC() : null;
	}

	public Transform GetOHBridgeOfInterest(){
		ACollControl strand = this.GetStrandOfInterest();
		return strand != null ? strand.GetVisibleOH() : null;
	}

	private ACollControl GetStrand(ACollControl.ACollState state){
		for(int i = 0; i < this.strands.Length; i++){
			if(this.strands[i].state == state){
				return this.strands[i];
			}
		}
		return null;
	}
}
