/*
 * Lists, for one application, the scenes in which a term's content appears; scenes stays null
 * until the first AddScene or deserialization.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Xml;

public class CoreLanguageTermAppearance {

	[XmlAttribute("application")]
	public string application;
	
	[XmlElement("Scene")]
	public string[] scenes;

	public bool ContainsScene(string scene) {
		return scenes == null ? false : Array.IndexOf(scenes, scene) != -1;
	}

	public void AddScene(string scene) {
		if (!ContainsScene (scene)) {
			if(scenes == null) {
				scenes = new string[0];
			}
			// Grows the array by one and appends; the ContainsScene check keeps names unique.
			Array.Resize (ref scenes, scenes.Length + 1);
			scenes [scenes.Length - 1] = scene;
		}
	}

	public CoreLanguageTermAppearance CreateClone () {
		CoreLanguageTermAppearance clone = new CoreLanguageTermAppearance ();
		clone.application = application;
		// Copies element by element, so the clone's array is separate; a null scenes stays null.
		if (scenes != null) {
			int count = scenes.Length;
			clone.scenes = new string[count];
			for (int i = 0; i < count; i++) {
				clone.scenes [i] = scenes [i];
			}
		}
		return clone;
	}
}
