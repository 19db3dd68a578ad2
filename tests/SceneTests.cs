using System;
using UnityEngine;
using Xunit;

public class SceneTests : StandIn
{
	[Fact]
	public void GlobalStatesAndEventsReachEveryControllerAndSignalTheChange()
	{
		SceneObjects.Make("additiveSceneTest");
		RecordingController a = new GameObject("a").AddComponent<RecordingController>();
		RecordingController b = new GameObject("b").AddComponent<RecordingController>();
		int changes = 0;
		// The count must be exactly 1 after both the state and the event below, so triggering an
		// event alone does not signal a state change.
		Action onChange = () => changes++;
		CoreEventSystem.AddEventListener("CoreSceneEvent_sceneStateChange", onChange);
		try
		{
			CoreSceneController.SetGlobalState("DNA");
			CoreSceneController.TriggerGlobalEvent("CS_nextState");

			Assert.Equal("DNA", CoreSceneController.currentState);
			Assert.Equal(1, changes);
			foreach (RecordingController c in new[] { a, b })
			{
				Assert.Equal(new[] { "DNA" }, c.states);
				Assert.Equal(new[] { "CS_nextState" }, c.events);
			}

			// A destroyed controller is no longer reached.
			UnityEngine.Object.DestroyImmediate(b.gameObject);
			CoreSceneController.TriggerGlobalEvent("CS_previousState");
			// The count for a goes from 1 to 2, and the destroyed b must not stop the broadcast.
			Assert.Equal(2, a.events.Count);
		}
		finally
		{
			CoreEventSystem.RemoveEventListener("CoreSceneEvent_sceneStateChange", onChange, true);
		}
	}

	[Fact]
	public void SceneManagerFindsTheStartSceneAndLoadScenesOrStates()
	{
		Action<string> makeScene = name => SceneObjects.Make(name);
		StandInPlayer.sceneLoaded += makeScene;
		try
		{
			// Resets the private flag so the manager works out the current scene again for this
			// load.
			SetStatic(typeof(CoreSceneManager), "_currentSceneEstimated", false);
			StandInPlayer.LoadScene(CoreSceneData.startScene.sceneName);

			Assert.Same(CoreSceneData.startScene, CoreSceneManager.currentScene);
			Assert.Equal(CoreSceneManager.SceneType.NORMAL_SCENE, CoreSceneManager.currentSceneType);
			Assert.Equal("Start", CoreSceneController.currentState);
			// The start scene's right neighbour is the entry at column 1 of row 0 in the
			// sceneStructure grid.
			Assert.Same(CoreSceneManager.sceneStructure[0, 1], CoreSceneManager.currentScene.rightNeighbour);

			// The thumbnail of the state is taken after a frame and kept in PlayerPrefs.
			StandInPlayer.Frames(3);
			// The key is "thumbnailData_", then the scene name, "_" and the state name.
			Assert.True(PlayerPrefs.HasKey("thumbnailData_additiveSceneTest_Start"));

			// Another state of the same scene only changes the state.
			CoreSceneManager.LoadScene(CoreSceneManager.sceneStructure[0, 2]);
			StandInPlayer.Frame();
			Assert.Equal("DNA", CoreSceneController.currentState);
			Assert.Equal("additiveSceneTest", Application.loadedLevelName);

			// Another scene goes through the loading scene.
			CoreSceneLink other = new CoreSceneLink("otherScene", "Other", "First");
			CoreSceneManager.LoadScene(other);
			StandInPlayer.Frame();
			Assert.Equal("LoadingScene", Application.loadedLevelName);
			Assert.Equal(CoreSceneManager.SceneType.LOADING_SCENE, CoreSceneManager.currentSceneType);
			RunUntil(() => Application.loadedLevelName == "otherScene", 10);
			Assert.Same(other, CoreSceneManager.currentScene);
			Assert.Equal("First", CoreSceneController.currentState);
		}
		finally
		{
			StandInPlayer.sceneLoaded -= makeScene;
		}
	}

	[Fact]
	public void ThumbnailsAreKeptInPlayerPrefsAndReadBack()
	{
		// A separate link for the same scene and state reads the texture back, so the thumbnail
		// lives in PlayerPrefs and not in the instance.
		new CoreSceneLink("scene", "Scene", "state").SetThumbnail(new Texture2D(4, 2), true, false);
		Assert.True(PlayerPrefs.HasKey("thumbnailData_scene_state"));

		Texture2D read = new CoreSceneLink("scene", "Scene", "state").GetThumbnail();
		Assert.Equal(4, read.width);

		// A null texture deletes the key, and reading it back then gives null.
		new CoreSceneLink("scene", "Scene", "state").SetThumbnail(null, true, false);
		Assert.False(PlayerPrefs.HasKey("thumbnailData_scene_state"));
		Assert.Null(new CoreSceneLink("scene", "Scene", "state").GetThumbnail());
	}

	[Fact]
	public void MarkersAreDrawnOnlyInFrontOfTheMainCameraAndNotHidden()
	{
		GameObject cameraObject = new GameObject("camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		CoreMarker front = new GameObject("front").AddComponent<CoreMarker>();
		// The camera stands at the origin facing +z: front is ahead, behind is at z -10, outside
		// is far to the side, and hidden is ahead but flagged.
		front.transform.position = new Vector3(1, 0, 10);
		CoreMarker behind = new GameObject("behind").AddComponent<CoreMarker>();
		behind.transform.position = new Vector3(0, 0, -10);
		CoreMarker outside = new GameObject("outside").AddComponent<CoreMarker>();
		outside.transform.position = new Vector3(100, 0, 10);
		CoreMarker hidden = new GameObject("hidden").AddComponent<CoreMarker>();
		hidden.transform.position = new Vector3(0, 0, 10);
		hidden.hidden = true;

		StandInPlayer.Frame();
		Assert.True(front.drawMarker);
		// This passes for the depth of 10 and also for the straight distance √101 ≈ 10.05, which
		// rounds to 10.0.
		Assert.Equal(10f, front.distanceToCamera, 1);
		Assert.False(behind.drawMarker);
		Assert.False(outside.drawMarker);
		Assert.False(hidden.drawMarker);
		Assert.Contains(front, CoreMarker.markers);

		// Turning the camera around swaps them; NONE draws none.
		cameraObject.transform.rotation = Quaternion.Euler(0, 180, 0);
		StandInPlayer.Frame();
		Assert.False(front.drawMarker);
		Assert.True(behind.drawMarker);
		CoreMarker.displayType = CoreMarkerDisplayType.NONE;
		try
		{
			StandInPlayer.Frame();
			Assert.False(behind.drawMarker);
		}
		finally
		{
			CoreMarker.displayType = CoreMarkerDisplayType.ALL;
		}
	}

	[Fact]
	public void OldMarkersAreConvertedOnAwake()
	{
		GameObject go = new GameObject("old");
		// The object starts inactive so that CoreMarker's Awake runs on activation, after the old
		// marker's fields are set.
		go.SetActive(false);
		VertexControlledMarker old = go.AddComponent<VertexControlledMarker>();
		old.xmlID = "term_heart";
		old.vertexNumber = 7;
		CoreMarker marker = go.AddComponent<CoreMarker>();
		go.SetActive(true);

		Assert.True(marker.useTerm && marker.snapToVertex);
		Assert.Equal("term_heart", marker.termID);
		Assert.Equal(7, marker.vertexNumber);
		Assert.Null(go.GetComponent<Marker>());
	}

	[Fact]
	public void CameraTransitionsPlayToTheirGoalAndCallBack()
	{
		SceneObjects.Make("additiveSceneTest");
		// The collagen scene sets its camera in its first frame.
		StandInPlayer.Frame();
		CoreCameraTransitionInstance transition = new GameObject("transition").AddComponent<CoreCameraTransitionInstance>();
		// The goal copies the camera's current values, so only the zoom differs.
		CoreCameraValues goal = CoreCamera.instance.GetValues();
		goal.zoom = 25;
		transition.coreCameraTransition.goalValues = goal;
		int callbacks = 0;
		transition.callBackActionWhenFinished = () => callbacks++;

		transition.Play();
		Assert.True(transition.isPlaying);
		RunUntil(() => !transition.isPlaying, 120);

		Assert.Equal(1, callbacks);
		// The zoom of 25 ends up as the camera's distance from the goal centre.
		Assert.Equal(25f, Vector3.Distance(CoreCamera.instance.transform.position, goal.center), 3);
	}
}
