/*
 * Keeps a tint image in front of the camera on CoreCamera.instance. Awake and OnDestroy register
 * and clear the static instance. Update moves the rect just past the near clip plane each frame,
 * and SetColor sets the tint.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Core camera color blend
/// </summary>
public class CoreCameraColorBlend : MonoBehaviour {

    // Class refereance and properties
    //  - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public static CoreCameraColorBlend instance;
    public Canvas canvas;
    public Image blendingImage;
	 
	// Cache
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -    	
	RectTransform rectTransform;
	
	// Init
	// - - - - - - - - - - - - - - - - - - - - - - - - - -  	
    void Awake() {
        instance = this;
    }
    
    // Destroy
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    void OnDestroy() {
        instance = null;
    }
     
    // Update loop
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public void Update() {
    	
		rectTransform = transform as RectTransform;

		// proceed canvas
		Camera camera = CoreCamera.instance.GetComponent<Camera>();
		
		// Dividing by 0.9999 puts the rect slightly beyond the near plane so it is not clipped: a
		// near plane of 0.3 gives about 0.30003.
		float realNearClipPlane = camera.nearClipPlane / 0.9999f;
		
		if(canvas.worldCamera != camera){
			canvas.worldCamera = camera;
		}
		
		rectTransform.localPosition = new Vector3(0, 0, realNearClipPlane);
		rectTransform.localScale = Vector3.one;
		rectTransform.anchoredPosition = Vector2.zero;
		rectTransform.sizeDelta = GeometrySupplier.GetWorldSizeToFillScreen(camera, realNearClipPlane);
		
    }
    
    // Set color
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public void SetColor(Color color) {
        // A fully transparent color disables the image instead of drawing it.
        blendingImage.enabled = color.a > 0;
        blendingImage.color = color;
    }
}
