/*
 * Static scene navigator over a grid of scene links. StaticInit reads its configuration once by
 * reflection from a class named CoreSceneData and links each cell's grid neighbours and position.
 * On later calls it keeps matching the active scene to a link until one is estimated, then sets
 * the scene type and global state. LoadScene either switches state in place or stores sceneToLoad
 * and loads the loading scene or the target, and the next StaticInit resolves the new scene.
 * SaveThumbnail captures the screen into the current link.
 */
using UnityEngine;
using System;

public class CoreSceneManager {
	public const string moduleName = "CoreSceneManagement";
	public const string moduleVersion = "3.0";

	static CoreSceneLink _unknownScene;
	public static CoreSceneLink unknownScene {
		get {
			if(_unknownScene == null) {
				_unknownScene = new CoreSceneLink("unknown scene", "unknown scene");
			}
			return _unknownScene;
		}
	}

	static SceneType _currentSceneType = SceneType.UNKNOWN_SCENE;
	public static SceneType currentSceneType {
		get {
			return _currentSceneType;
		}
	}

	/// <summary>
	/// Static initializers run in textual order, so this getter call creates the unknown scene link
	/// before any other use.
	/// </summary>
	static CoreSceneLink _currentScene = unknownScene;
	public static CoreSceneLink currentScene {
		get {
			if(_currentScene == null) {
				_currentScene = unknownScene;
			}
			return _currentScene;
		}
	}

	static CoreSceneLink _homeScene;
	public static CoreSceneLink homeScene {
		get {
			return _homeScene;
		}
	}

	static CoreSceneLink _startScene;
	public static CoreSceneLink startScene {
		get {
			return _startScene;
		}
	}

	/// <summary>
	/// Indexed as [row, column]; null cells are gaps in the grid.
	/// </summary>
	public static CoreSceneLink[,] sceneStructure;
	
	/// <summary>
	/// Set by LoadScene before a level load and read by StaticInit, which prefers it over a name
	/// lookup so the requested state survives the reload.
	/// </summary>
	public static CoreSceneLink sceneToLoad;

	static bool initialized;

	static bool useLoadingScene;
	static bool useLoadingSceneWhenSwitchingStates;
	static string loadingSceneName;

	static bool _autoCreateThumbnails;
	public static bool autoCreateThumbnails {
		get {
			return _autoCreateThumbnails;
		}
	}

	static bool saveThumbnailsToPlayerPrefs;
	static bool saveThumbnailsToAssets;
	static bool thumbnailCropEmptySpace;
	static int thumbnailWidth;
	static int thumbnailHeight;

	/// <summary>
	/// Scans row by row and returns the first link whose name matches; a null stateName matches any
	/// state. With ("a","s1") at [0,0] and ("a","s2") at [1,0], a lookup for "a" returns [0,0].
	/// Requires StaticInit to have set sceneStructure.
	/// </summary>
	public static CoreSceneLink GetSceneLinkBySceneName(string sceneName, string stateName = null) {
		CoreSceneLink sceneLink;
		for(int i = 0; i < sceneStructure.GetLength(0); i++) {
			for(int j = 0; j < sceneStructure.GetLength(1); j++) {
				sceneLink = sceneStructure[i,j];
				if(sceneLink != null && sceneLink.sceneName == sceneName) {
					if(sceneLink.stateName == stateName || stateName == null) {
						return sceneLink;
					}
				}
			}
		}
		return null;
	}
		
	public enum SceneType {UNKNOWN_SCENE, LOADING_SCENE, NORMAL_SCENE};


	static bool _currentSceneEstimated = false;
	public static bool currentSceneEstimated {
		get {
			return _currentSceneEstimated;
		}
	}
	/// <summary>
	/// The configuration part runs once, guarded by initialized; the scene estimate repeats on each
	/// call until it succeeds.
	/// </summary>
	public static void StaticInit() {
		if(!initialized) {
			CoreModuleManager.AddModuleVersion(moduleName, moduleVersion);

			Type cls = ClassSupplier.GetClass("CoreSceneData");
			sceneStructure = ClassSupplier.GetStaticFieldOfClass(cls, "sceneStructure") as CoreSceneLink[,];
			_startScene = ClassSupplier.GetStaticFieldOfClass(cls, "startScene") as CoreSceneLink;
			_homeScene = ClassSupplier.GetStaticFieldOfClass(cls, "homeScene") as CoreSceneLink;

			loadingSceneName = ClassSupplier.GetStaticFieldOfClass(cls, "loadingSceneName") as string;
			// Unboxing casts throw if a field is missing or of another type.
			useLoadingScene = (bool)ClassSupplier.GetStaticFieldOfClass(cls, "useLoadingScene");
			useLoadingSceneWhenSwitchingStates = (bool)ClassSupplier.GetStaticFieldOfClass(cls, "useLoadingSceneWhenSwitchingStates");
			_autoCreateThumbnails = (bool)ClassSupplier.GetStaticFieldOfClass (cls, "autoCreateThumbnails");
			saveThumbnailsToPlayerPrefs = (bool)ClassSupplier.GetStaticFieldOfClass(cls, "saveThumbnailsToPlayerPrefs");
			saveThumbnailsToAssets = (bool)ClassSupplier.GetStaticFieldOfClass(cls, "saveThumbnailsToAssets");
			thumbnailCropEmptySpace = (bool)ClassSupplier.GetStaticFieldOfClass(cls, "thumbnailCropEmptySpace");
			thumbnailWidth = (int)ClassSupplier.GetStaticFieldOfClass(cls, "thumbnailWidth");
			thumbnailHeight = (int)ClassSupplier.GetStaticFieldOfClass(cls, "thumbnailHeight");


			CoreSceneLink sceneLink;
			CoreSceneLink lastSceneLink = null;
			CoreSceneLink lastSceneLinkVertical = null;

			// Horizontal pass: lastSceneLink resets per row and null cells are skipped, so links
			// bridge gaps. A row {A, null, B} gives A.rightNeighbour = B and B.leftNeighbour = A.
			// positionX is the column and positionY the row.
			for(int i = 0; i < sceneStructure.GetLength(0); i++) {
				lastSceneLink = null;
				for(int j = 0; j < sceneStructure.GetLength(1); j++) {
					sceneLink = sceneStructure[i,j];
					if(sceneLink != null){
						if(lastSceneLink != null) {
							lastSceneLink.rightNeighbour = sceneLink;
							sceneLink.leftNeighbour = lastSceneLink;
						}

						lastSceneLink = sceneLink;
						sceneLink.positionX = j;
						sceneLink.positionY = i;
					}
				}
			}
				
			// Vertical pass, column by column; in a column holding scene1 above scene1a,
			// scene1.bottomNeighbour becomes scene1a.
			for(int j = 0; j < sceneStructure.GetLength(1); j++) {
				lastSceneLinkVertical = null;
				for(int i = 0; i < sceneStructure.GetLength(0); i++) {
					sceneLink = sceneStructure[i,j];
					if(sceneLink != null){
						if(lastSceneLinkVertical != null) {
							lastSceneLinkVertical.bottomNeighbour = sceneLink;
							sceneLink.topNeighbour = lastSceneLinkVertical;
						}
						lastSceneLinkVertical = sceneLink;
					}
				}
			}

			initialized = true;
		}
			
		if(!_currentSceneEstimated) {
			string sceneName = SceneSupplier.currentScene;

			if(sceneName != loadingSceneName) {
				// sceneToLoad is used only if its name matches the active scene; otherwise the
				// lookup ignores state and returns the first link with that name.
				_currentScene = sceneToLoad != null && sceneToLoad.sceneName == sceneName ? sceneToLoad : GetSceneLinkBySceneName(sceneName);

				if(_currentScene == null) {
					_currentScene = unknownScene;
				}

				if(_currentScene == unknownScene) {
					_currentSceneType = SceneType.UNKNOWN_SCENE;
				}
				else {
					_currentSceneType = SceneType.NORMAL_SCENE;
					// In edit mode only the scene and its type are set, with no state broadcast or
					// thumbnail creator.
					if(Application.isPlaying) {
						CoreSceneController.SetGlobalState(_currentScene.stateName);

						if(autoCreateThumbnails && CoreSceneThumbnailCreator.instance == null) {
							CoreBase.instance.gameObject.AddComponent<CoreSceneThumbnailCreator>();
						}
						// do not save the thumbnail here. this would overwrite the last state if the scene is in this state for the first frame
					}
				}
				// Cleared in both the known and the unknown case, so a stale request cannot match
				// a later load.
				sceneToLoad = null;

				_currentSceneEstimated = true;
			}
			else {
				// While the loading scene is active _currentScene is left unchanged and the
				// estimate flag stays false, so a later call retries.
				_currentSceneType = SceneType.LOADING_SCENE;
			}
		}
	}

	public static void SaveThumbnail() {
		// Does nothing while the current scene is unknown.
		if(_currentScene != unknownScene) {
			Texture2D thumbnail = null;

			if(CoreCameraBridge.moduleInstalled) {
				thumbnail = CoreCameraBridge.CreateScreenshot(thumbnailWidth, thumbnailHeight, false, thumbnailCropEmptySpace);
			}
			else {
				Texture2D screenshot = CameraSupplier.CreateScreenshot(thumbnailWidth, thumbnailHeight, null);

				// If cropping is off or returns null, the raw screenshot becomes the thumbnail;
				// otherwise the raw screenshot is destroyed.
				if(thumbnailCropEmptySpace) {
					thumbnail = TextureSupplier.CropEmptySpace(screenshot, 0.1f);
				} 
				if(thumbnail != null) {
					GameObject.DestroyImmediate(screenshot);
				}
				else {
					thumbnail = screenshot;
				}
			}
			if(thumbnail != null) {
				_currentScene.SetThumbnail(thumbnail, saveThumbnailsToPlayerPrefs, saveThumbnailsToAssets);
			}
		}
	}

	public static void LoadScene(CoreSceneLink sceneToLoad) {
		// Cleared before either branch, so the next StaticInit call estimates the scene again.
		_currentSceneEstimated = false;
		
		// In-place switch: if the current link is scene1 in state "a" and the target is scene1 in
		// state "b", with useLoadingSceneWhenSwitchingStates false, no level loads and only
		// SetGlobalState("b") runs. A target with a null or empty state always reloads.
		if(_currentScene != unknownScene && _currentScene.sceneName == sceneToLoad.sceneName && !string.IsNullOrEmpty(sceneToLoad.stateName) && !useLoadingSceneWhenSwitchingStates) {
			_currentScene = sceneToLoad;

			CoreSceneController.SetGlobalState(sceneToLoad.stateName);

			if(autoCreateThumbnails && CoreSceneThumbnailCreator.instance == null) {
				CoreBase.instance.gameObject.AddComponent<CoreSceneThumbnailCreator>();
			}
		}
		else {
			CoreSceneManager.sceneToLoad = sceneToLoad;

			if(useLoadingScene) {
				Application.LoadLevel(loadingSceneName);
			}
			else {
				Application.LoadLevel(sceneToLoad.sceneName);
			}
		}
	}
}
