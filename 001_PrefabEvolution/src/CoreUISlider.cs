/*
 * A slider widget whose Unity Slider holds a fraction from 0 to 1, which value scales by maxValue.
 * Writes from script through value or percentValue raise changingValueScriptBased during the
 * assignment, so SliderValueChanged skips the user callback but still invokes the general one.
 * Instances register in a static list from Awake to OnDestroy for lookup by id. Update fits the
 * slider area to the handle and narrows the layout width while hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class CoreUISlider : CoreUIWidget {
	
	private static List<CoreUISlider> allSlider = new List<CoreUISlider>();
	public static CoreUISlider GetSliderById(string id) {
		if (string.IsNullOrEmpty(id)) {
			return null;
		}
		foreach (CoreUISlider slider in allSlider) {
			if (slider.id == id) {
				return slider;
			}
		}
		return null;
	}
	
	public Slider slider;
	public RectTransform sliderArea;
	public RectTransform sliderHandle;
	
	public CoreUITextSetter titleTextSetter;
	public CoreUITextSetter minTextSetter;
	public CoreUITextSetter maxTextSetter;
	
	public bool treatValueChangesByScriptAsUserInput;
	
	public bool showTitle;
	public bool showMinText;
	public bool showMaxText;
	
	public GameObject defaultBackground;
	
	public Image customBackgroundImage;
	public Sprite _customBackground;
	
	public CoreUIButton titleButton;
	public bool sendTitleTermToMainInfoBox;
	
	private float handleSize;
	
	public float thumbOverflow;
	
	public float defaultValue;
	
	private LayoutElement layoutElement;
	
	public Sprite customBackground {
		get {
			return _customBackground;
		}
		set {
			_customBackground = value;
			// A non-null sprite shows the custom image and hides the default background; null does
			// the reverse.
			customBackgroundImage.gameObject.SetActive(value != null);
			defaultBackground.SetActive(value == null);
			customBackgroundImage.sprite = value;
		}
	}
	
	/// <summary>
	/// Restores defaultValue, then restarts the current input module by deactivating and
	/// reactivating it.
	/// </summary>
	public virtual void Reset () {
		value = defaultValue;
		QuickHackEventSystemInputModule();
	}
	
	void QuickHackEventSystemInputModule () {
		if (EventSystem.current != null && EventSystem.current.currentInputModule != null) {
			EventSystem.current.currentInputModule.DeactivateModule();
			EventSystem.current.currentInputModule.ActivateModule();
		}
	}
	
	protected virtual void Awake () {
		allSlider.Add(this);
		layoutElement = GetComponent<LayoutElement>();
	}
	
	protected override void OnDestroy () {
		allSlider.Remove(this);
		base.OnDestroy();
	}
	
	protected override void Start () {
		base.Start();
		QuickHackEventSystemInputModule();
		titleButton.callbackFunction = TitleButtonCallback;
	}
	
	[SerializeField]
	private float _value;
	public virtual float value {
		get {
			// With maxValue 10, a slider fraction of 0.3 reads as 3, and writing 5 sets the
			// fraction to 0.5.
			return slider != null ? slider.value * maxValue : 0;
		}
		set {
			if (slider != null) {
				// When treatValueChangesByScriptAsUserInput is set, the flag stays false, so
				// script writes also fire the user callback. The flag is cleared right after the
				// write.
				if (!treatValueChangesByScriptAsUserInput) {
					changingValueScriptBased = true;
				}
				slider.value = value / maxValue;
				changingValueScriptBased = false;
			}
		}
	}
	
	public virtual float percentValue {
		get {
			return slider != null ? slider.value : 0;
		}
		set {
			if (slider != null) {
				if (!treatValueChangesByScriptAsUserInput) {
					changingValueScriptBased = true;
				}
				slider.value = Mathf.Clamp01(value);
				changingValueScriptBased = false;
			}
		}
	}
	
	[SerializeField]
	private float _maxValue = 1;
	public virtual float maxValue {
		get {
			return _maxValue;
		}
		set {
			// Negative maxima are raised to 0.
			_maxValue = Mathf.Max(0, value);
		}
	}

	public bool changeWidthWhendHiding = true;
	public float flexibleWidth = 1;
	private void TitleButtonCallback () {
		if (sendTitleTermToMainInfoBox && titleTextSetter.useLanguageTerm) {
			CoreUIMainInfoboxContent.languageTerm = CoreLanguage.GetLanguageTerm(titleTextSetter.termID);
		}
	}
	
	public System.Action valueChangedCallbackFunction;
	public System.Action valueChangedByUserCallbackFunction;
	
	private bool changingValueScriptBased;
	
	public void SliderValueChanged () {
		if (!changingValueScriptBased && valueChangedByUserCallbackFunction != null) {
			valueChangedByUserCallbackFunction();
		}
		if (valueChangedCallbackFunction != null) {
			valueChangedCallbackFunction();
		}
	}
	
	protected override void Update () {
		base.Update();
		if (layoutElement != null) {
			// While hiding, the width shrinks with progress: hidingPercent 0.25 and flexibleWidth
			// 1 give 0.75.
			layoutElement.flexibleWidth = (changeWidthWhendHiding && isHiding ? 1 - hidingPercent : 1) * flexibleWidth;
		}
		handleSize = sliderHandle.rect.height;
		sliderArea.anchoredPosition = Vector2.zero;
		// The area is narrowed by the handle's height, which serves as its size, so the handle
		// stays inside the track. _value keeps the raw fraction, not the scaled value.
		sliderArea.sizeDelta = new Vector2(-handleSize, 0);
		_value = slider.value;
	}
}
