// The objects that every scene of the program holds, made as the scene would make them: the root
// "Core" with CoreBase, and under Core/Modules the camera rig that the camera module keeps in the
// scene (its helper children, saved there when the editor first ran CoreCamera) and CoreUI with its
// canvas (from the prefab "CoreUICanvas", saved there by CoreUI.RebuildObjectTree). The loading
// scene also holds CoreLoadingScene.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneObjects
{
	public static GameObject Make(string sceneName)
	{
		GameObject core = new GameObject("Core");
		core.SetActive(false);
		core.AddComponent<CoreBase>();

		GameObject modules = Child("Modules", core);
		GameObject cameraObject = Child("CoreCamera", modules);
		Child("CoreCameraInput", cameraObject);

		GameObject background = Child("CoreCameraBackground", cameraObject);
		background.AddComponent<RectTransform>();
		CoreCameraBackground cameraBackground = background.AddComponent<CoreCameraBackground>();
		cameraBackground.canvas = background.AddComponent<Canvas>();
		cameraBackground.rawImage = Child("Image", background).AddComponent<RawImage>();
		cameraBackground.aspectRatioFitter = cameraBackground.rawImage.gameObject.AddComponent<AspectRatioFitter>();
		cameraBackground.fadeRawImage = Child("FadeImage", background).AddComponent<RawImage>();
		cameraBackground.fadeAspectRatioFitter = cameraBackground.fadeRawImage.gameObject.AddComponent<AspectRatioFitter>();

		Child("CoreCameraLight", cameraObject);

		GameObject colorBlend = Child("CoreCameraColorBlend", cameraObject);
		colorBlend.AddComponent<RectTransform>();
		CoreCameraColorBlend cameraColorBlend = colorBlend.AddComponent<CoreCameraColorBlend>();
		cameraColorBlend.canvas = colorBlend.AddComponent<Canvas>();
		cameraColorBlend.blendingImage = Child("Image", colorBlend).AddComponent<Image>();

		cameraObject.AddComponent<CoreCamera>();

		GameObject ui = Child("CoreUI", modules);
		RectTransform canvas = Object.Instantiate(Resources.Load<GameObject>("CoreUICanvas"), ui.transform, false).GetComponent<RectTransform>();
		canvas.name = "CoreUICanvas";
		CoreUI coreUI = ui.AddComponent<CoreUI>();
		Serialize(coreUI, "actualVersion", CoreUI.moduleVersion);
		Serialize(coreUI, "canvasTransform", canvas);
		Serialize(coreUI, "mainContainer", canvas.Find("MainContainer"));
		Serialize(coreUI, "markerContainer", canvas.Find("MainContainer/MarkerContainer"));
		Serialize(coreUI, "contentContainer", canvas.Find("MainContainer/ContentContainer"));
		Serialize(coreUI, "infoboxContainer", canvas.Find("MainContainer/InfoboxContainer"));
		Serialize(coreUI, "navigatorTransform", canvas.Find("MainContainer/Navigator"));

		if (sceneName == CoreSceneData.loadingSceneName)
		{
			new GameObject("LoadingScene").AddComponent<CoreLoadingScene>();
		}
		core.SetActive(true);
		return core;
	}

	/// <summary>A serialized field's value, as the scene file holds it.</summary>
	static void Serialize(Object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
