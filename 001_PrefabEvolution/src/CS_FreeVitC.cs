/*
 * Places one object inside a sphere using a normalized currentPosition. Multiplied by 360, its
 * components become Euler angles that turn the forward vector, and its z also sets the distance:
 * sphereRadius·lerp(z, 1, shellDensity). A shellDensity of 1 puts every object on the surface.
 * Each frame the object either continues a short self-working glide toward a nearby goal with the
 * halo shown, or may start one at random. In Sphere mode the object wobbles its position and
 * rotation.
 */
using System;
using UnityEngine;

public class CS_FreeVitC : MonoBehaviour {

	public float sphereRadius = 100f;
	public float shellDensity;
	public Transform freeVitCPrefab;
	public GameObject halo;
	private bool selfWorking;
	private float selfWorkingDuration;
	private float selfWorkingTime;
	public float selfWorkingPossibility;
	public float selfWorkingMaxDuration = 3f;
	public bool wobble = true;
	private Vector3 currentPosition;
	private Vector3 startPosition;
	private Vector3 goalPosition;
	private Vector3 currentEulerAnlges;
	public float scale = 1f;
	private float lastScale;
	public bool showHalo = true;

	public enum CreationType{
		Sphere
	}

	public CreationType creationType;

	private void Start () {
		this.currentPosition = this.GetRandomVector();
		this.currentEulerAnlges = this.GetRandomVector()*360f;
		this.halo.SetActive(false);
	}

	private Vector3 GetRandomVector() {
		return new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
	}
	
	private void Update () {
		if(this.selfWorking) {
			// MoveTowards lands exactly on the duration, so the equality check below ends the
			// glide.
			this.selfWorkingTime = Mathf.MoveTowards(this.selfWorkingTime, this.selfWorkingDuration, Time.deltaTime);
			this.currentPosition = Vector3.Lerp(this.startPosition, this.goalPosition, Transition.EaseInOutQuad(this.selfWorkingTime / this.selfWorkingDuration));
			this.halo.transform.LookAt(Camera.main.transform);
			if(this.selfWorkingTime == this.selfWorkingDuration) {
				this.selfWorking = false;
				this.halo.SetActive(false);
			}
		} else {
			// The chance per frame is p²·deltaTime; p=0.5 at 60 fps gives 0.25/60, roughly one
			// start every 4 seconds.
			if(UnityEngine.Random.value < this.selfWorkingPossibility * this.selfWorkingPossibility * Time.deltaTime) {
				this.selfWorking = true;
				this.selfWorkingTime = 0f;
				// The duration is 75–100% of selfWorkingMaxDuration.
				this.selfWorkingDuration = UnityEngine.Random.Range(.75f, 1f) * this.selfWorkingMaxDuration;
				this.startPosition = this.currentPosition;
				// Each axis of the goal moves by at most ±0.05 and is clamped into [0,1].
				this.goalPosition = new Vector3(Mathf.Clamp01(this.currentPosition.x+(UnityEngine.Random.value-.5f)*.1f), Mathf.Clamp01(this.currentPosition.y+(UnityEngine.Random.value-.5f)*.1f), Mathf.Clamp01(this.currentPosition.z+(UnityEngine.Random.value-.5f)*.1f));
				if(this.showHalo) {
					this.halo.SetActive(true);
				}
			}
		}
		switch(this.creationType) {
		case CreationType.Sphere:
			if(this.wobble) {
				this.currentPosition += new Vector3 (UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f) * .01f * Time.deltaTime;
				this.currentEulerAnlges += new Vector3 (UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f, UnityEngine.Random.value-.5f) * 200f * Time.deltaTime;
			}
			this.transform.localPosition = Vector3.zero + Quaternion.Euler(this.currentPosition*360f) * Vector3.forward * this.sphereRadius *  Mathf.Lerp(this.currentPosition.z,1f, this.shellDensity);
			this.transform.localEulerAngles = this.currentEulerAnlges;
			// Written only when the scale changes. lastScale starts at 0, so a scale of 1 is
			// applied on the first frame, while a scale of 0 is never written.
			if(this.lastScale != this.scale) {
				this.lastScale = this.scale;
				this.transform.localScale = Vector3.one * this.scale;
			}
			break;
		}
	}
}
