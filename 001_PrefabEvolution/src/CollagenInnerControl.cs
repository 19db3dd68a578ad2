using UnityEngine;

/// <summary>
/// A collagen molecule inside the cell: hidden while its productionPercent is below zero, it
/// floats at floatingPosition, slowly turning, until 0.8 of its cycle and then leaves the cell
/// along flyOutSpline to the point where the outer collagen starts.
/// </summary>
public class CollagenInnerControl : MonoBehaviour {

	public Vector3 floatingPosition;
	public Vector3 floatingRotation;
	public float productionPercent;
	public Spline flyOutSpline;

	private void Update () {
		float p = this.productionPercent;
		foreach(Renderer r in this.GetComponentsInChildren<Renderer>()) {
			r.enabled = p >= 0f;
		}
		if(p < 0.8f) {
			this.transform.position = this.floatingPosition;
			this.transform.eulerAngles = this.floatingRotation + Vector3.up * Mathf.Max(0f, p) * 90f;
		} else {
			// 0.96 is where the outer collagen takes over on the spline.
			float percent = Transition.EaseInOutCubic((p - 0.8f) / 0.2f);
			this.transform.position = Vector3.Lerp(this.floatingPosition, this.flyOutSpline.GetPositionOnSpline(percent * 0.96f), Mathf.Clamp01(percent * 5f));
			this.transform.rotation = this.flyOutSpline.GetOrientationOnSpline(percent * 0.96f);
		}
	}
}
