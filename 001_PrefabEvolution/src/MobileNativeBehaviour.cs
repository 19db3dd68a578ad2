/*
 * Keeps one scene-wide component that maps a button id string, passed to OnClickAlert, to one of
 * three optional callbacks. The instance property reuses an existing component or creates a new
 * GameObject carrying one.
 */
using UnityEngine;
using System;

public class MobileNativeBehaviour:MonoBehaviour {
public Action onClickButton1;
public Action onClickButton2;
public Action onClickButton3;

	static MobileNativeBehaviour _instance;


		// Singleton access
		public static MobileNativeBehaviour instance {
			get {
				if(_instance == null) {
					_instance = FindObjectOfType<MobileNativeBehaviour>();
					if(_instance == null) {
						// The new object is named after the MobileNative type.
						var go = new GameObject(typeof(MobileNative).Name);
						_instance = go.AddComponent<MobileNativeBehaviour>();
					}
				}
				
				return _instance;
			}
		}



	// ANDROID & IOS
	void OnClickAlert(string buttonName) {

		// Ids other than "1", "2" and "3", and unset callbacks, do nothing.
		switch (buttonName) {
		case "1":
			if (onClickButton1 != null)
				onClickButton1 ();
			break;
		case "2":
			if (onClickButton2 != null)
				onClickButton2 ();
			break;
		case "3":
			if (onClickButton3 != null)
				onClickButton3 ();
			break;
		}
	}
}
