using UnityEngine;

/// <summary>
/// Fills the background with count free vitamin C, copies of freeVitCPrefab placed on a sphere
/// around this object; the share of them shown follows the micronutrient slider.
/// </summary>
public class VitaminCBackgroundControl : MonoBehaviour {

	public CS_FreeVitC freeVitCPrefab;
	public int count = 100;
	private CS_FreeVitC[] freeVitCs = new CS_FreeVitC[0];

	public void Reset(){
		for(int i = 0; i < this.freeVitCs.Length; i++){
			GameObject.DestroyImmediate(this.freeVitCs[i].gameObject);
		}
		this.freeVitCs = new CS_FreeVitC[0];
	}

	/// <summary>
	/// Stages init the background one after another without a reset between, so the vitamin C
	/// that are already there are kept.
	/// </summary>
	public void Init(){
		if(this.freeVitCs.Length > 0){
			return;
		}
		this.freeVitCs = new CS_FreeVitC[this.count];
		for(int i = 0; i < this.count; i++){
			this.freeVitCs[i] = (Instantiate(this.freeVitCPrefab.gameObject) as GameObject).GetComponent<CS_FreeVitC>();
			this.freeVitCs[i].transform.parent = this.transform;
		}
		this.Update();
	}

	private void Update(){
		// With 100 vitamin C and the slider at 0.3, the first 30 are shown.
		for(int i = 0; i < this.freeVitCs.Length; i++){
			this.freeVitCs[i].gameObject.SetActive(i < MicronutrientSlider.instance.value * this.freeVitCs.Length);
		}
	}
}
