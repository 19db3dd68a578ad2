/*
 * A button that fires a named global event, optionally points the main info box at a language
 * term, and then runs the base button action. UpdateContent draws the text, subtext, sprites and
 * colours from either the active or the normal set. It runs on Start and whenever isActive
 * actually changes. Instances register in a static list from Awake to OnDestroy so that
 * GetEventButtonById can find them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CoreUIEventButton : CoreUIButton {
	
	public string id;

	public string buttonText;
	public string eventName;
	
	public bool setMainInfoBoxTerm;
	public string termID;
	
	public bool subTextUseTermTitle = true;
	public string subTextTermID;
	public string subTextParagraphID;
	
	public float delay;
	
	public Sprite normalBackground;
	public Sprite activeBackground;
	public Sprite normalForeground;
	public Sprite activeForeground;
	
	public CoreUIWidget coreUIWidget;
	
	public Text buttonTextObject;
	public CoreUITextSetter subTextSetter;
	
	public Image backgroundImage;
	public Image foregroundImage;
	
	public Color normalBackgroundColor = Color.white;
	public Color activeBackgroundColor = Color.white;
	
	public Color normalForegroundColor = Color.white;
	public Color activeForegroundColor = Color.white;
	
	private bool _isActive;
	
	private static List<CoreUIEventButton> allEventButtons = new List<CoreUIEventButton>();
	/// <summary>
	/// Returns the first registered button whose id matches, or null when none does.
	/// </summary>
	public static CoreUIEventButton GetEventButtonById (string id) {
		foreach(CoreUIEventButton eventButton in allEventButtons) {
			if (eventButton.id == id) {
				return eventButton;
			}
		}
		return null;
	}
	
	public bool hidden {
		get {
			return coreUIWidget.hidden;
		}
		set {
			coreUIWidget.hidden = value;
		}
	}
	
	public bool isActive {
		get {
			return _isActive;
		}
		set {
			if (_isActive != value) {
				_isActive = value;
				UpdateContent();
			}
		}
	}
	
	void Awake () {
		allEventButtons.Add(this);
	}
	
	void OnDestroy () {
		allEventButtons.Remove(this);
	}
	
	// Use this for initialization
	void Start () {
		UpdateContent();
	}
	
	public void UpdateContent () {
		if (coreUIWidget != null) {
			// Passes delay on as the widget's hidingPreDelay.
			coreUIWidget.hidingPreDelay = delay;
		}
		if (buttonTextObject != null) {
			buttonTextObject.text = buttonText;
			buttonTextObject.color = _isActive ? activeForegroundColor : normalForegroundColor;
			// The label shows only when the current state has no foreground sprite, so text and
			// icon stand in for each other. The icon below is likewise disabled when its sprite is
			// null.
			buttonTextObject.gameObject.SetActive((_isActive && activeForeground == null) || (!_isActive && normalForeground == null));
		}
		if (subTextSetter != null) {
			if (subTextUseTermTitle) {
				subTextSetter.SetTermText(subTextTermID);
			}
			else {
				subTextSetter.SetTermText(subTextTermID, subTextParagraphID);
			}
			// The subtext stays hidden while subTextTermID is null or empty.
			subTextSetter.gameObject.SetActive(!string.IsNullOrEmpty(subTextTermID));
		}
		if (backgroundImage != null) {
			backgroundImage.sprite = _isActive ? activeBackground : normalBackground;
			backgroundImage.color = _isActive ? activeBackgroundColor : normalBackgroundColor;
		}
		if (foregroundImage != null) {
			foregroundImage.sprite = _isActive ? activeForeground : normalForeground;
			foregroundImage.color = _isActive ? activeForegroundColor : normalForegroundColor;
			foregroundImage.enabled = foregroundImage.sprite != null;
		}
	}
	
	public override void Execute () {
		// The event fires before the info box term is set and before base.Execute runs.
		CoreSceneController.TriggerGlobalEvent(eventName);
		
		if (setMainInfoBoxTerm) {
			CoreUIMainInfoboxContent.languageTerm = CoreLanguage.GetLanguageTerm(termID);
		}
		base.Execute();
	}
}
