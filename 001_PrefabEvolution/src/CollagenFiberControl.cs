using UnityEngine;

/// <summary>
/// A collagen fiber: its mesh is bent along fiberSpline by the bender, and the spline travels
/// along moveSpline over the production cycle. Cross-links need vitamin C, so with less of it the
/// fiber is thinner.
/// </summary>
public class CollagenFiberControl : MonoBehaviour {

	public Spline fiberSpline;
	public Spline moveSpline;
	public SplineBender bender;
	public float productionPercent;
	public float vitCPercent = 1f;

	private void Update () {
		// Copies of the fiber get their own spline, so the bender follows whichever one is set.
		this.bender.spline = this.fiberSpline;
		if(this.moveSpline != null) {
			this.fiberSpline.transform.position = this.moveSpline.GetPositionOnSpline(this.productionPercent);
		}
		// Without vitamin C the fiber is half as thick.
		this.bender.thickness = Mathf.Lerp(0.5f, 1f, this.vitCPercent);
	}
}
