/*
 * Chooses a scene and loads it asynchronously the first time Update runs, sharing the load
 * progress through a static property.
 */
using UnityEngine;
using System.Collections;

public class CoreLoadingScene : MonoBehaviour {

	private bool oneFrameWaited;

	private static float _loadingProgress;
	public static float loadingProgress {
		get {
			return _loadingProgress;
		}
	}

	void Update () {
		if (!oneFrameWaited) {
			oneFrameWaited = true;

			// The fallback order is sceneToLoad, then startScene, then homeScene, then
			// sceneStructure[0,0]; the first non-null one is used.
			if (CoreSceneManager.sceneToLoad == null) {
				CoreSceneManager.sceneToLoad = CoreSceneManager.startScene;
			}
			if (CoreSceneManager.sceneToLoad == null) {
				CoreSceneManager.sceneToLoad = CoreSceneManager.homeScene;
			}
			if (CoreSceneManager.sceneToLoad == null) {
				if (CoreSceneManager.sceneStructure != null) {
					if (CoreSceneManager.sceneStructure.GetLength (0) > 0) {
						if (CoreSceneManager.sceneStructure.GetLength (1) > 0) {
							CoreSceneManager.sceneToLoad = CoreSceneManager.sceneStructure [0, 0];
						}
					}
				}
			}

			if (CoreSceneManager.sceneToLoad == null) {
				Debug.LogError ("No sceneToLoad specified in CoreSceneManager. Also no startScene, homeScene or sceneStructure specified in CoreSceneData. Nothing to load");
			} else {
				StartCoroutine(AsyncLevelLoading (CoreSceneManager.sceneToLoad.sceneName));
			}
		}
	}

	IEnumerator AsyncLevelLoading(string sceneName) {
		AsyncOperation async = Application.LoadLevelAsync (sceneName);
		
		// Progress is read once per frame while loading; the loop stops once isDone is true, with
		// no final read after that.
		while (!async.isDone) {
			_loadingProgress = async.progress;
			yield return null;
		}
	}
}
