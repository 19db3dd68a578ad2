using UnityEngine;

/// <summary>
/// The ball of DNA on a chromosome: hidden on Reset, shown at its own size on Init (its one caller
/// asks for no intro). Init is called every frame once the vitamin C has arrived.
/// </summary>
public class DNABallControl : MonoBehaviour {

	public Transform ball;

	public void Reset(){
		this.ball.gameObject.SetActive(false);
	}

	public void Init(bool withIntro){
		this.ball.gameObject.SetActive(true);
	}
}
