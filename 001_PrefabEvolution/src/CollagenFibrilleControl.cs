using UnityEngine;

/// <summary>
/// A collagen fibril: it shows at 0.25 of its cycle and flies from startPosition to its place in
/// the fiber at goalPosition by 0.5; at disappearPercent it is taken into the fiber, hides and
/// goes to endPosition for the next cycle. A fibril not activated by vitamin C does not join and
/// stays at its start; with less vitamin C fibrils are thinner.
/// </summary>
public class CollagenFibrilleControl : MonoBehaviour {

	public Vector3 startPosition;
	public Vector3 goalPosition;
	public Vector3 endPosition;
	public float disappearPercent = 0.75f;
	public float productionPercent;
	public float vitCPercent = 1f;
	public bool activatedByVitamineC = true;
	private Vector3 scale;

	private void Awake () {
		this.scale = this.transform.localScale;
	}

	public void Reset () {
		this.productionPercent = 0f;
		this.transform.position = this.startPosition;
	}

	public void Init () {
		this.Reset();
		this.Update();
	}

	private void Update () {
		float p = this.productionPercent;
		bool visible = p >= 0.25f && p < this.disappearPercent;
		if(p >= this.disappearPercent) {
			this.transform.position = this.endPosition;
		} else if(this.activatedByVitamineC) {
			this.transform.position = Vector3.Lerp(this.startPosition, this.goalPosition, Transition.EaseInOutCubic(Mathf.Clamp01((p - 0.25f) / 0.25f)));
		} else {
			this.transform.position = this.startPosition;
		}
		foreach(Renderer r in this.GetComponentsInChildren<Renderer>()) {
			r.enabled = visible;
		}
		// Without vitamin C the fibril is half as thick.
		float thickness = Mathf.Lerp(0.5f, 1f, this.vitCPercent);
		this.transform.localScale = new Vector3(this.scale.x * thickness, this.scale.y * thickness, this.scale.z);
	}
}
