/*
 * Keeps one shared 3D scene for the book and switches it as content objects become current. Init
 * must run first: it renders the core camera into a screen-sized texture and rebuilds that texture
 * on each resolution change. SetContentObject compares the new object's scene name with the loaded
 * one. A different name unloads the old prefab and starts an asynchronous Resources load, while
 * the same name only sets the scene state on the existing controller. All state is in static
 * fields, so only one scene is loaded at a time.
 */
using UnityEngine;

public class Book3DSceneManager : MonoBehaviour {
    public static CoreSceneController actualBaseControl;
    public static ResourceRequest resourceRequest;
    public static GameObject actualLoadedPrefab;
    public static RenderTexture renderTexture;

    public static string actualSceneName;

    public static BookContentScene3D actualContentObject;

    public static void Init() {
        CreateRenderTexture();
        CoreEventSystem.AddEventListener("CoreScreenEvent_resolutionChange", ResolutionChange);
    }

    private static void CreateRenderTexture() {
        // The texture matches the screen in pixels and has a 24-bit depth buffer, so the camera's
        // output keeps depth testing.
        renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        renderTexture.format = RenderTextureFormat.ARGB32;
        CoreCamera.instance.GetComponent<Camera>().targetTexture = renderTexture;
        CoreCamera.instance.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
    }

    public static void TriggerGlobalEvent(string eventName) {
        CoreSceneController.TriggerGlobalEvent(eventName);
    }

    public static void ResolutionChange(CoreEvent c) {
        // The old texture's GPU memory is released before a new texture replaces it; the old
        // object is not reused.
        if (CoreCamera.instance.GetComponent<Camera>().targetTexture != null) {
            CoreCamera.instance.GetComponent<Camera>().targetTexture.Release();
        }

        CreateRenderTexture();
    }

    public static void SetContentObject(BookContentScene3D contentObject) {
        // Passing the current object again does nothing, so repeated calls neither reload the
        // scene nor reset its state.
        if (contentObject != actualContentObject) {
            if (actualContentObject != null) {
                actualContentObject.Set3DActive(false);
            }

            if (contentObject == null) {
                UnloadCurrentScene();
            } else if (contentObject.scene3DData.sceneName != actualSceneName) {
                UnloadCurrentScene();
                actualSceneName = contentObject.scene3DData.sceneName;
                BookLayout.SetDefaultRenderSettings();
                contentObject.resourceRequest = Resources.LoadAsync("scenePrefabs/" + actualSceneName);
            } else if (actualBaseControl != null) {
                actualBaseControl.SetState(contentObject.scene3DData.state, false);
            }

            actualContentObject = contentObject;

            // Only an object with no pending load request is activated at this point.
            if (actualContentObject != null && actualContentObject.resourceRequest == null) {
                actualContentObject.Set3DActive(true);
            }
        }
    }

    private static void UnloadCurrentScene() {
        if (actualBaseControl != null) {
            Destroy(actualBaseControl);
        }
        if (actualLoadedPrefab != null) {
            DestroyImmediate(actualLoadedPrefab, false);
        }
        BookLayout.SetDefaultRenderSettings();
        actualLoadedPrefab = null;
        actualBaseControl = null;
        // With the name empty, the next content object that has a nonempty scene name triggers a
        // fresh load.
        actualSceneName = string.Empty;
        CoreUIMainContainer.instance.fullscreen = true;
    }
}
