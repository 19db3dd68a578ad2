using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main infobox at the side of the screen: shows the language term last chosen (a marker, a
/// slider title, an event button, the navigator) paragraph by paragraph, or the options menu; its
/// button panel holds the main panel (reset, play/pause, fast-forward, markers, scene selection,
/// settings).
/// </summary>
public class CoreUIMainInfoboxContent : CoreUIInfoboxContent {

	public static CoreUIMainInfoboxContent instance;

	private static CoreLanguageTerm _languageTerm;
	/// <summary>
	/// Setting a term shows it in the main infobox.
	/// </summary>
	public static CoreLanguageTerm languageTerm {
		get {
			return _languageTerm;
		}
		set {
			_languageTerm = value;
			if (instance != null) {
				instance.ShowLanguageTermContent();
			}
		}
	}

	private GameObject languageTermContent;
	private GameObject optionsMenuContent;

	private bool _showingOptions;
	public bool showingOptions {
		get {
			return _showingOptions;
		}
	}

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	public void Start () {
		Init();

		infobox.gameObject.name = "MainInfobox";
		infobox.SetOptions(false, false, false, true, false, false, false, true);
		infobox.SetRelativePosition(0.7f, 0f, 1f, 1f);

		CoreUISupplier.InstantiateObject<CoreUIMainInfoboxPanelContent>(CoreUILayout.coreUIMainInfoboxPanelContent, infobox.buttonPanel, true);
		languageTermContent = CoreUISupplier.InstantiateObject(CoreUILayout.coreUILanguageTermContent, transform, true);
		optionsMenuContent = CoreUISupplier.InstantiateObject(CoreUILayout.coreUIOptionsMenuContent, transform, true);

		if (_showingOptions) {
			ShowOptionsContent();
		} else {
			ShowLanguageTermContent();
		}
	}

	/// <summary>
	/// Shows the chosen term, in the current language: its title in the box's title, each
	/// paragraph of its content for the current scene in the prefab of the paragraph's type.
	/// </summary>
	public void ShowLanguageTermContent () {
		_showingOptions = false;
		if (languageTermContent == null) {
			return;
		}
		optionsMenuContent.SetActive(false);
		languageTermContent.SetActive(true);

		foreach (Transform child in TransformSupplier.GetChilds(languageTermContent.transform)) {
			Destroy(child.gameObject);
		}
		if (_languageTerm == null || _languageTerm == CoreLanguageTerm.emptyTerm) {
			infobox.titleTextSetter.SetNormalText(string.Empty);
			return;
		}
		_languageTerm = CoreLanguage.GetLanguageTerm(_languageTerm.name);
		infobox.titleTextSetter.SetNormalText(_languageTerm.title);

		RectTransform container = languageTermContent.transform as RectTransform;
		CoreLanguageParagraphOld[] paragraphs = _languageTerm.sceneRelatedContent.paragraphs;
		for (int i = 0; i < paragraphs.Length; i++) {
			switch (paragraphs[i].type) {
				case CoreLanguageParagraphType.PICTURE:
					RawImage picture = CoreUISupplier.InstantiateObject<RawImage>(CoreUILayout.coreUITermPicture, container, false);
					picture.texture = _languageTerm.GetParagraphPicture(i);
					break;
				case CoreLanguageParagraphType.WEB_LINK:
					CoreUILayout.CreateLinkButton(_languageTerm.GetParagraphText(i), _languageTerm.GetParagraphUrl(i), container);
					break;
				default:
					GameObject prefab = paragraphs[i].type == CoreLanguageParagraphType.HEADLINE ? CoreUILayout.coreUITermHeadline
						: paragraphs[i].type == CoreLanguageParagraphType.LIST_ELEMENT ? CoreUILayout.coreUITermListElement
						: CoreUILayout.coreUITermText;
					CoreUISupplier.InstantiateObject<CoreUITextSetter>(prefab, container, false).SetNormalText(_languageTerm.GetParagraphText(i));
					break;
			}
		}
	}

	/// <summary>
	/// Shows the options menu from its root.
	/// </summary>
	public void ShowOptionsContent () {
		_showingOptions = true;
		if (optionsMenuContent == null) {
			return;
		}
		CoreUIOptionsMenu.currentOptionsEntry = CoreUIOptionsMenu.root;
		languageTermContent.SetActive(false);
		optionsMenuContent.SetActive(true);
		infobox.titleTextSetter.SetTermText("core_options");
	}
}
