/*
 * Wraps a Button and its Text. ButtonClick calls callFunction if one is set, and the interactable
 * setter mirrors onto the Button and dims the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUITextButton : MonoBehaviour {

	public System.Action callFunction;
	public CoreUITextSetter textSetter;
    public Button button;
    public Text text;

	private bool _interactable = true;

	public bool interactable {
		set {
			_interactable = value;
			button.interactable = value;
			text.color = value ? Color.white : new Color(1f, 1f, 1f, 0.15f);
		} get {
			return _interactable;
		}
	}
		
	public void ButtonClick()
    {
        if (callFunction != null)
            callFunction();
	}

    void Update()
    {
        // Caps best-fit sizing at fontSize every frame, so the text can shrink but never grows
        // past it.
        text.resizeTextMaxSize = text.fontSize;
    }
}
