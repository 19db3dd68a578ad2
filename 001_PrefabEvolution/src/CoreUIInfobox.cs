using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A box of the interface (prefab "CoreUIInfobox"): a title, a content container that holds one
/// content prefab, a button panel, and optional close, minimize and maximize buttons, a resizer and
/// a semi-transparent background that blocks everything behind the box.
/// </summary>
public class CoreUIInfobox : CoreUIObject {

	public CoreUITextSetter titleTextSetter;
	public RectTransform contentContainer;
	public RectTransform buttonPanel;
	public GameObject titleBar;
	public GameObject closeButton;
	public GameObject minimizeButton;
	public GameObject maximizeButton;
	public GameObject resizer;

	public bool minimized;
	public bool maximized;

	private GameObject privilegeBackground;
	private Vector2 relativeMin = Vector2.zero;
	private Vector2 relativeMax = Vector2.one;

	/// <summary>
	/// 1 when the box is fully shown, 0 when it is closed or hidden; in between while it opens,
	/// hides or closes. With ignoreHiding the hiding state does not count.
	/// </summary>
	public float GetVisibilityPercent (bool ignoreHiding) {
		float percent = isOpening ? canvasGroup.alpha : 1;
		if (!ignoreHiding) {
			percent *= 1 - hidingPercent;
		}
		return isClosing ? percent * (1 - closingPercent) : percent;
	}

	/// <summary>
	/// Switches the parts of the box on or off. Nothing drags a box, so draggable changes nothing.
	/// </summary>
	public void SetOptions (bool showPrivilegeBackground, bool draggable, bool resizable, bool showTitle, bool showMinimizeButton, bool showMaximizeButton, bool showCloseButton, bool showButtonPanel) {
		resizer.SetActive(resizable);
		titleBar.SetActive(showTitle);
		minimizeButton.SetActive(showMinimizeButton);
		maximizeButton.SetActive(showMaximizeButton);
		closeButton.SetActive(showCloseButton);
		buttonPanel.gameObject.SetActive(showButtonPanel);

		if (showPrivilegeBackground && privilegeBackground == null && CoreUILayout.coreUIPrivilegeBackground != null) {
			// The background lies right behind the box in the same container.
			privilegeBackground = CoreUISupplier.InstantiateObject(CoreUILayout.coreUIPrivilegeBackground, transform.parent, false);
			privilegeBackground.transform.SetSiblingIndex(transform.GetSiblingIndex());
		} else if (!showPrivilegeBackground && privilegeBackground != null) {
			Destroy(privilegeBackground);
		}
	}

	/// <summary>
	/// Places the box by fractions of its container, e.g. 0.2, 0.3, 0.8, 0.7 for a centred box of
	/// 60 by 40 percent.
	/// </summary>
	public void SetRelativePosition (float xMin, float yMin, float xMax, float yMax) {
		relativeMin = new Vector2(xMin, yMin);
		relativeMax = new Vector2(xMax, yMax);
		if (!maximized) {
			ApplyPosition(relativeMin, relativeMax);
		}
	}

	private void ApplyPosition (Vector2 min, Vector2 max) {
		OnEnable();
		rectTransform.anchorMin = min;
		rectTransform.anchorMax = max;
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.offsetMax = Vector2.zero;
	}

	public CoreUITextButton AddTextButton (string text, Action callFunction, bool isDefault = false) {
		CoreUITextButton button = CreateButton(callFunction, isDefault);
		button.textSetter.SetNormalText(text);
		return button;
	}

	public CoreUITextButton AddTermTextButton (string termID, string paragraphID, Action callFunction, bool isDefault = false, bool enabled = true) {
		CoreUITextButton button = CreateButton(callFunction, isDefault);
		button.textSetter.SetTermText(termID, paragraphID);
		button.interactable = enabled;
		return button;
	}

	/// <summary>
	/// The default button is the highlighted one.
	/// </summary>
	private CoreUITextButton CreateButton (Action callFunction, bool isDefault) {
		GameObject prefab = isDefault ? CoreUILayout.coreUITextButtonHighlighted : CoreUILayout.coreUITextButton;
		CoreUITextButton button = CoreUISupplier.InstantiateObject<CoreUITextButton>(prefab, buttonPanel, false);
		button.callFunction = callFunction;
		return button;
	}

	public void Minimize () {
		minimized = !minimized;
		contentContainer.gameObject.SetActive(!minimized);
	}

	public void Maximize () {
		maximized = !maximized;
		ApplyPosition(maximized ? Vector2.zero : relativeMin, maximized ? Vector2.one : relativeMax);
	}

	public override void Close () {
		if (privilegeBackground != null) {
			Destroy(privilegeBackground);
		}
		base.Close();
	}

	void Awake () {
		CoreUIInfoboxManager.infoboxes.Add(this);
	}

	protected override void OnDestroy () {
		CoreUIInfoboxManager.infoboxes.Remove(this);
		if (privilegeBackground != null) {
			Destroy(privilegeBackground);
		}
		base.OnDestroy();
	}
}
