/*
 * Moves this object in LateUpdate along with a CollagenOuterControl's production cycle. It rides
 * on the collagen, eases out to a point in front of fibrille, holds there, then eases back to
 * collagen.startPosition. followCollagen and flyBack form a three-phase state machine: following
 * ends above 0.55, the return begins when the percent is next below 0.55, and a drop in the
 * percent (a new cycle) resumes following.
 */
using UnityEngine;

public class CS_FollowFlyer : MonoBehaviour {

	public CollagenOuterControl collagen;
	public Transform fibrille;
	public bool followCollagen = true;
	private float lastProductionPercent;
	public float productionPercent;
	private Vector3 transBackStartPoint;
	private bool flyBack;
	
	private void LateUpdate () {
		this.productionPercent = this.collagen.productionPercent;
		if(!this.flyBack) {
			if(this.followCollagen) {
				if(this.productionPercent > 0.55f) {
					this.followCollagen = false;
				}
			} else {
				if(this.productionPercent < 0.55f){
					this.flyBack = true;
				}
			}
		} else {
			if(this.productionPercent < this.lastProductionPercent){
				this.flyBack = false;
				this.followCollagen = true;
			}
		}
		this.lastProductionPercent = this.productionPercent;
		// The offset eases from (-0.6062, 0.35, 25.5) to (0, 0, 25.5) as the percent goes from
		// 0.55 to 0.75; at 0.65 the eased input is 0.5.
		Vector3 FlyFibrillePos = this.fibrille.position + Vector3.Lerp (new Vector3 (-0.6062f, 0.35f, 25.5f), Vector3.forward*25.5f, Transition.EaseInOutCubic(Mathf.Clamp01 ((this.productionPercent - 0.55f) / 0.2f)));
		if(this.followCollagen) {
			if(this.productionPercent < 0.5f) {
				this.transform.position = this.collagen.transform.position;
			} else {
				// Between 0.5 and 0.55 the object blends from the collagen to the fly point; above
				// 0.55, following has already been switched off earlier in this method.
				this.transform.position = Vector3.Lerp(this.collagen.transform.position, FlyFibrillePos, Transition.EaseInOutCubic((this.productionPercent - 0.5f) / 0.05f));
			}
		} else {
			if(!this.flyBack) {
				if(this.productionPercent < 0.9f) {
					this.transform.position = FlyFibrillePos;
					this.transBackStartPoint = FlyFibrillePos;
				} else {
					this.transform.position = this.transBackStartPoint;
				}
			} else {
				if(this.productionPercent < 0.8f) {
					// After the wrap, the object returns over percent 0 to 0.8, starting from the
					// last position held near the fibrille.
					this.transform.position = Vector3.Lerp (this.transBackStartPoint, this.collagen.startPosition, Transition.EaseInOutCubic(this.productionPercent / 0.8f));
				} else {
					this.transform.position = this.collagen.startPosition;
				}
			}
		}
	}
}
