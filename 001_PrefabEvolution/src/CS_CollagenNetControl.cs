/*
 * Each frame, fixes the net material's cutoff and lowers its blend from 0.07 to 0.05 as the
 * micronutrient slider rises.
 */
using UnityEngine;

public class CS_CollagenNetControl : MonoBehaviour {

	public Renderer collagenNet;
	
	private void Update () {
		collagenNet.material.SetFloat("_Cutoff", 0.95f);
		collagenNet.material.SetFloat("_Blend", Mathf.Lerp(0.07f, 0.05f, MicronutrientSlider.instance.value));
	}
}
