using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// let this object run always to take a screenshot of each scene once and save it as thumbnail for each state.
public class CoreSceneThumbnailCreator : MonoBehaviour {

	public static CoreSceneThumbnailCreator instance;
	static int framesToWait = 0;

	public static void SetFramesToWait(int frameCount) {
		framesToWait = frameCount;
	}

	private void Awake() {
		instance = this;
		framesToWait = 0;
	}

	private void OnDestroy() {
		instance = null;
	}

	private void LateUpdate() {
		// This is a post-decrement. With framesToWait at 0 the first LateUpdate fails the test and
		// the second passes, so capture waits one full frame. SetFramesToWait(n) adds n more
		// frames.
		if(framesToWait-- < 0) {
			StartCoroutine(TakeScreenShot());
		}
	}

	IEnumerator TakeScreenShot() {
		yield return new WaitForEndOfFrame();

		CoreSceneManager.SaveThumbnail();

		// Only this component is removed, so each scene or state change adds a fresh one.
		Destroy(this);
	}
}
