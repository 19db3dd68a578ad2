/*
 * Holds a link's label and URL; setting the label forwards it to textSetter, which must be
 * assigned first, and a click opens the URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUILinkButton : MonoBehaviour {

	public CoreUITextSetter textSetter;
	
	public string url;
	private string _textToDisplay;
	public string textToDisplay
	{
		get { return _textToDisplay; }
		set
		{
			_textToDisplay = value;
			textSetter.SetNormalText(value);
		}
	}
	
	public void SetLink(string textToDisplay, string url)
	{
		this.textToDisplay = textToDisplay;
		this.url = url;
	}
	
	public void ButtonClick()
	{
		Application.OpenURL(url);
	}
}
