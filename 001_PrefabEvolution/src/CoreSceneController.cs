/*
 * Keeps a static list of live controllers and broadcasts global scene states and named events to
 * each one. SetGlobalState stores the state, calls the virtual SetState with setImmediate false on
 * every registered controller, then dispatches a scene state change event. The first Start of any
 * controller seeds the global state from the scene manager's estimate and may add the thumbnail
 * creator. Subclasses react by overriding SetState and TriggerEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoreSceneController : MonoBehaviour {

	static List<CoreSceneController> activeControllers = new List<CoreSceneController>();
	static string _currentState;

	/// <summary>
	/// Static, so once cleared it stays false for later controllers and scene loads in the same
	/// run.
	/// </summary>
	static bool firstStart = true;

	public static string currentState {
		get {
			return _currentState;
		}
	}

	public GameObject linkedUIObject;



	protected virtual void Awake() {
		if(!activeControllers.Contains(this)) {
			activeControllers.Add(this);
		}
	}

	protected virtual void Start() {
		if(firstStart) {
			
			if(CoreSceneManager.currentSceneEstimated) {
				SetGlobalState(CoreSceneManager.currentScene.stateName);
			}
			else {
				// A null state is still broadcast, so controllers see a defined state even when
				// the scene is unknown.
				SetGlobalState(null);
			}

			if(CoreSceneManager.autoCreateThumbnails && CoreSceneThumbnailCreator.instance == null) {
				CoreBase.instance.gameObject.AddComponent<CoreSceneThumbnailCreator>();
			}

			firstStart = false;
		}
	}

	protected virtual void OnDestroy() {
		activeControllers.Remove(this);

		CoreCamera.instance.Reset();

		Destroy(gameObject);
		if(linkedUIObject != null) {
			Destroy(linkedUIObject);
		}
	}

	public static void SetGlobalState(string stateName) {
		Debug.LogFormat("<size=15><color=#ff9900>Setting Global State: " + stateName + "</color></size>");

		_currentState = stateName;

		for(int i = 0; i < activeControllers.Count; i++) {
			activeControllers[i].SetState(stateName, false);
		}

		CoreEventSystem.DispatchEvent(new CoreSceneEvent("CoreSceneEvent_sceneStateChange"));
	}

	public static void TriggerGlobalEvent(string eventName) {
		Debug.LogFormat("<size=15><color=#ff9900>Triggering Global Event: " + eventName + "</color></size>");

		for(int i = 0; i < activeControllers.Count; i++) {
			activeControllers[i].TriggerEvent(eventName);
		}
	}

	public virtual void SetState(string stateName, bool setImmediate) {

	}

	public virtual void TriggerEvent(string eventName) {
	}
}
