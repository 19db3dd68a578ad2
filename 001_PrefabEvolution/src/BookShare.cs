/*
 * Captures the screen once at the end of a frame and scales it to 720 pixels high, keeping the
 * aspect ratio. It then passes the image to the native share sheet and destroys its own object on
 * the next Update. Only one instance exists at a time, because a new one immediately destroys the
 * previous one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BookShare : MonoBehaviour {

	public static BookShare instance;
	
	public ShareType shareType;
	
	public enum ShareType{
		NONE,
		NATIVE_SHARE_SCREENSHOT
	}
	
	public static void CreateShare(ShareType shareType){
		GameObject go = new GameObject("ShareGO");
		
		BookShare comp = go.AddComponent<BookShare>();
		comp.shareType = shareType;
	}
	
	void Awake(){
		if(instance != null){
			GameObject.DestroyImmediate(instance.gameObject);
		}
		instance = this;
	}
	
	void OnDestroy(){
		if(screenshotTexture != null){
			Destroy(screenshotTexture);
			screenshotTexture = null;
		}
		instance = null;
	}
	
	// Use this for initialization
	void Start () {
		switch(shareType){
			case ShareType.NATIVE_SHARE_SCREENSHOT: 
				
				StartCoroutine(ShareScreenshot(" "));
				
				break;
		}
	}

    int sharedScreenshotHeight = 720;
    bool sharingFinished = false;
    Texture2D screenshotTexture;
	
	// Update is called once per frame
	void Update () {
		switch(shareType){
			case ShareType.NATIVE_SHARE_SCREENSHOT: 
				
				if(instance != null && sharingFinished){
					sharingFinished = false;
					Destroy(instance.gameObject);
				}
				
				break;
		}
	}

	IEnumerator ShareScreenshot(string text = null){
		// ReadPixels reads the back buffer, so it has to wait until the frame has been fully
		// rendered.
		yield return new WaitForEndOfFrame();
		
	    // Take a shot immediately
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenshotTexture = screenshot;
	    screenshot.ReadPixels (new Rect (0, 0, screenshot.width, screenshot.height), 0, 0, false);
		// Keeps the aspect ratio, so a 1920 x 1080 screen becomes round(1.778 * 720) = 1280 x 720.
		TextureScale.Bilinear(screenshot, Mathf.RoundToInt(Screen.width / (float) Screen.height * sharedScreenshotHeight), sharedScreenshotHeight);
		
		yield return 0;
		
		MobileNative.ShareImage(screenshot, text);
		
		sharingFinished = true;
	}
}
