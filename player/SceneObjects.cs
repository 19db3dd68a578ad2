// The objects that every scene of the program holds, made as the scene would make them: the root
// "Core" with CoreBase, and under Core/Modules the camera rig that the camera module keeps in the
// scene (its helper children, saved there when the editor first ran CoreCamera). The loading scene
// also holds CoreLoadingScene.
using UnityEngine;
using UnityEngine.UI;

public static class SceneObjects
{
	public static GameObject Make(string sceneName)
	{
		GameObject core = new GameObject("Core");
		core.SetActive(false);
		core.AddComponent<CoreBase>();

		GameObject cameraObject = Child("CoreCamera", Child("Modules", core));
		Child("CoreCameraInput", cameraObject);

		GameObject background = Child("CoreCameraBackground", cameraObject);
		background.AddComponent<RectTransform>();
		CoreCameraBackground cameraBackground = background.AddComponent<CoreCameraBackground>();
		cameraBackground.canvas = background.AddComponent<Canvas>();
		cameraBackground.rawImage = Child("Image", background).AddComponent<RawImage>();
		cameraBackground.aspectRatioFitter = cameraBackground.rawImage.gameObject.AddComponent<AspectRatioFitter>();
		cameraBackground.fadeRawImage = Child("FadeImage", background).AddComponent<RawImage>();
		cameraBackground.fadeAspectRatioFitter = cameraBackground.fadeRawImage.gameObject.AddComponent<AspectRatioFitter>();

		GameObject light = Child("CoreCameraLight", cameraObject);
		light.AddComponent<Light>().type = LightType.Directional;
		light.AddComponent<CoreCameraLight>();

		GameObject colorBlend = Child("CoreCameraColorBlend", cameraObject);
		colorBlend.AddComponent<RectTransform>();
		CoreCameraColorBlend cameraColorBlend = colorBlend.AddComponent<CoreCameraColorBlend>();
		cameraColorBlend.canvas = colorBlend.AddComponent<Canvas>();
		cameraColorBlend.blendingImage = Child("Image", colorBlend).AddComponent<Image>();

		cameraObject.AddComponent<CoreCamera>();

		if (sceneName == CoreSceneData.loadingSceneName)
		{
			new GameObject("LoadingScene").AddComponent<CoreLoadingScene>();
		}
		core.SetActive(true);
		return core;
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
