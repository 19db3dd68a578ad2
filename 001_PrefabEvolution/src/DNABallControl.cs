using UnityEngine;

/// <summary>
/// The ball of DNA on a chromosome: hidden on Reset, shown on Init. Init is called every frame
/// once the vitamin C has arrived, so only the first call after a Reset starts it.
/// </summary>
public class DNABallControl : MonoBehaviour {

	public Transform ball;
	private Vector3 ballScale;
	private bool started;
	private float growPercent;

	private void Awake(){
		this.ballScale = this.ball.localScale;
	}

	public void Reset(){
		this.started = false;
		this.growPercent = 0f;
		this.ball.gameObject.SetActive(false);
	}

	public void Init(bool withIntro){
		if(this.started){
			return;
		}
		this.started = true;
		this.ball.gameObject.SetActive(true);
		// With intro the ball swells in over one second; without, it is there at full size at once.
		this.growPercent = withIntro ? 0f : 1f;
		this.Update();
	}

	private void Update(){
		if(this.started){
			this.growPercent = Mathf.Min(1f, this.growPercent + Time.deltaTime);
			this.ball.localScale = this.ballScale * Transition.EaseInOutCubic(this.growPercent);
		}
	}
}
