using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CoreUI checkbox.
/// </summary>
public class CoreUICheckBox : MonoBehaviour {

	/// <summary>
	/// The button GameObject must have a Button component which is used to switch. The GameObject does not have to be a child of the CoreUICheckbutton GameObject.
	/// </summary>
	public Button button;
	/// <summary>
	/// The checked validation GameObject must have an Image component.
	/// </summary>
	public Image checkedImage;
	/// <summary>
	/// The unchecked validation GameObject must have an Image component.
	/// </summary>
	public Image uncheckedImage;

	/// <summary>
	/// Can be connected to other calculations / programmed code.
	/// </summary>
	public System.Action<bool> callbackFunction;

	private bool _checked = false;
	/// <summary>
	/// Gets or sets the value of the checkbox.
	/// </summary>
	public bool isChecked {
		get {
			return _checked;
		}
		set {
			_checked = value;
			// Needs button and both images assigned; setting the value with any of them null
			// throws.
			checkedImage.enabled = _checked;
			uncheckedImage.enabled = !_checked;
			// The visible image becomes the button's target graphic, so press and hover tinting
			// apply to the image that is shown.
			button.targetGraphic = _checked ? checkedImage : uncheckedImage;
		}
	}

	public bool switchable = true;

	/// <summary>
	/// If the interactable is set to false, the button is greyed.
	/// </summary>
	private bool _interactable = true;
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CoreUICheckBox"/> is interactable.
	/// </summary>
	/// <value><c>true</c> if interactable; otherwise, <c>false</c>.</value>
	public bool interactable {
		get {
			return _interactable;
		}
		set {
			_interactable = value;
			button.interactable = value;
			// Only the alpha changes, to 0.15 when disabled and 1 when enabled, so tint colours
			// set elsewhere are kept.
			checkedImage.color = new Color(checkedImage.color.r, checkedImage.color.g, checkedImage.color.b, value ? 1 : 0.15f);
			uncheckedImage.color = new Color(uncheckedImage.color.r, uncheckedImage.color.g, uncheckedImage.color.b, value ? 1 : 0.15f);
		}
	}

	void Start() {
		// initial update to set the correct state.
		isChecked = isChecked;
	}

	/// <summary>
	/// Button callback. Do not call.
	/// </summary>
	public void Switch() {
		// If not switchable, the click neither changes the value nor calls the callback.
		if (switchable) {
			isChecked = !isChecked;
			if (callbackFunction != null) {
				callbackFunction(_checked);
			}
		}
	}
}
