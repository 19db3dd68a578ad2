using UnityEngine;

/// <summary>
/// Holds a spline node at basePosition and sways it around that point; the sway reaches
/// movementStrength units on each axis, so a strength of 0 holds the node still.
/// </summary>
public class DNATestSplineNodeMove : MonoBehaviour {

	public Vector3 basePosition;
	public float movementStrength;
	private Vector3 phase;
	private float time;

	private void Awake () {
		this.basePosition = this.transform.position;
		this.phase = new Vector3(Random.value, Random.value, Random.value) * Mathf.PI * 2f;
	}

	private void Update () {
		if(!CoreBasePrefs.applicationPaused) {
			this.time += Time.deltaTime;
		}
		// Each axis swings with its own period and phase, so the nodes of a spline wander apart.
		Vector3 sway = new Vector3(Mathf.Sin(this.time * 1.1f + this.phase.x), Mathf.Sin(this.time * 1.3f + this.phase.y), Mathf.Sin(this.time * 0.7f + this.phase.z));
		this.transform.position = this.basePosition + sway * this.movementStrength;
	}
}
