using UnityEngine;

/// <summary>
/// A collagen molecule outside the cell: it flies from its start pose to its place at the
/// fibril's build position by 0.4 of its cycle; at disappearPercent it is taken into the fibril,
/// hides and goes to endPosition for the next cycle, unless it is the special one that the camera
/// follows, which never fades out. A molecule not activated by vitamin C carries none and does not
/// join.
/// </summary>
public class CollagenOuterControl : MonoBehaviour {

	public Vector3 startPosition;
	public Vector3 startRotation;
	public Vector3 goalPosition;
	public Vector3 goalRotation;
	public Vector3 endPosition;
	public float disappearPercent = 0.5f;
	public float productionPercent;
	public bool iAmSpecial;
	public bool activatedByVitamineC = true;
	public GameObject[] vitCs;

	public Transform GetVitc2Transform () {
		return this.vitCs[1].transform;
	}

	public void Reset () {
		this.productionPercent = 0f;
		this.transform.position = this.startPosition;
		this.transform.eulerAngles = this.startRotation;
	}

	public void Init () {
		this.Reset();
		this.Update();
	}

	private void Update () {
		float p = this.productionPercent;
		bool visible = this.iAmSpecial || p < this.disappearPercent;
		if(!visible) {
			this.transform.position = this.endPosition;
		} else {
			float percent = this.activatedByVitamineC ? Transition.EaseInOutCubic(Mathf.Clamp01(p / 0.4f)) : 0f;
			this.transform.position = Vector3.Lerp(this.startPosition, this.goalPosition, percent);
			this.transform.rotation = Quaternion.Slerp(Quaternion.Euler(this.startRotation), Quaternion.Euler(this.goalRotation), percent);
		}
		foreach(GameObject vitC in this.vitCs) {
			vitC.SetActive(this.activatedByVitamineC);
		}
		foreach(Renderer r in this.GetComponentsInChildren<Renderer>()) {
			r.enabled = visible;
		}
	}
}
