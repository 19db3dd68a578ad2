// The language editor's scene: under its canvas CoreLanguageEditor, whose panels and links come from
// the prefabs "CoreLanguageEditorPanel" and "CoreLanguageEditorPanelLink", and its menu with a button
// for each of the menu's jobs.
using UnityEngine;
using static SceneObjects;

public static class LanguageEditorObjects
{
	/// <summary>The language editor's scene: started with its name as the player's argument.</summary>
	public const string sceneName = "LanguageEditor";

	public static void Make()
	{
		GameObject canvas = new GameObject("LanguageEditor");
		canvas.SetActive(false);
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();

		CoreLanguageEditor editor = Child("Editor", canvas).AddComponent<CoreLanguageEditor>();
		editor.panelContent = Child("Panels", editor.gameObject).GetComponent<RectTransform>();
		editor.linkContainer = Child("Links", editor.gameObject).GetComponent<RectTransform>();
		editor.panelPrefab = Resources.Load<GameObject>("CoreLanguageEditorPanel");
		editor.linkPrefab = Resources.Load<GameObject>("CoreLanguageEditorPanelLink");

		CoreLanguageEditorMenu menu = Child("Menu", canvas).AddComponent<CoreLanguageEditorMenu>();
		menu.myRectTransform = menu.GetComponent<RectTransform>();
		Button("MenuButton", canvas).onClick.AddListener(menu.Open);
		Button("SearchButton", menu.gameObject).onClick.AddListener(menu.Search);
		Button("PackagesButton", menu.gameObject).onClick.AddListener(menu.ShowLoadedPackages);
		Button("ImportButton", menu.gameObject).onClick.AddListener(menu.ImportOldFile);
		Button("CloseAllButton", menu.gameObject).onClick.AddListener(menu.CloseAll);

		canvas.SetActive(true);
	}
}
