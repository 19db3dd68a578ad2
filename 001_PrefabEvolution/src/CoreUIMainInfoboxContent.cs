using UnityEngine;

/// <summary>
/// The main infobox: shows the language term last chosen (a marker, a slider title, an event
/// button) or the options menu.
/// </summary>
public class CoreUIMainInfoboxContent : MonoBehaviour {

	public static CoreUIMainInfoboxContent instance;

	private static CoreLanguageTerm _languageTerm;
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

	private bool _showingOptions;
	public bool showingOptions {
		get {
			return _showingOptions;
		}
	}

	public void ShowLanguageTermContent () {
		_showingOptions = false;
	}

	public void ShowOptionsContent () {
		_showingOptions = true;
	}

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}
}
