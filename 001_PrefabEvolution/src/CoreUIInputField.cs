/*
 * An input field that, while Ctrl+V is held down, replaces the incoming text with the clipboard
 * contents and then appends it character by character.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUIInputField : InputField {

	protected override void Append(string input) {
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			if (Input.GetKeyDown(KeyCode.V)) {
				TextEditor editor = new TextEditor();
				editor.multiline = this.multiLine;
				editor.Paste();
				
				input = editor.content.text;
			}
		}
		
		// When a touchscreen keyboard is supported, nothing is appended here, pasted text
		// included.
		if (TouchScreenKeyboard.isSupported) {
			return;
		}
		
		for (int i = 0, imax = input.Length; i < imax; ++i) {
			char c = input[i];
			Append(c);
		}
	}
}
