/*
 * Keeps a background image behind the scene for the camera on CoreCamera.instance. Static
 * properties forward to whichever component last ran OnEnable, and the fill settings are static,
 * so every instance shares them. The texture, fill mode, aspect ratio, auto aspect and pivot
 * setters each call UpdateRatio. UpdateRatio re-anchors the raw image and gives its fitter a
 * ratio. Update binds the canvas to that camera each frame, moves it to 99 percent of the far clip
 * plane and refreshes the ratio. SetFade drives a second raw image with its own fitter for
 * blending to another texture.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Core camera background
/// </summary>
[ExecuteInEditMode]
public class CoreCameraBackground : MonoBehaviour {
    
    // Class refeneces and properties
    //  - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public static CoreCameraBackground instance; 
    /// <summary>
    /// Applied by ResetToDefaults and ResetFade; OnEnable loads it from ResourceSupplier, and being
    /// static it is shared by every instance.
    /// </summary>
    public static Texture defaultTexture;
    public Canvas canvas;   
    public RawImage rawImage;
    public RawImage fadeRawImage;
    public AspectRatioFitter aspectRatioFitter;
    public AspectRatioFitter fadeAspectRatioFitter;
    /// <summary>
    /// Serialized, so the render-mode toggle in Update runs once per saved component rather than
    /// once per session.
    /// </summary>
    [SerializeField]
	private bool initialized;
    
    // ReadOnly
    // - - - - - - - - - - - - - - - - - - - -- - - - - - 
	RectTransform rectTransform;
	/// <summary>
	/// Not serialized, so a newly created or reloaded component starts with true and OnEnable
	/// applies the defaults once after that.
	/// </summary>
	private bool firstExecute = true;
    
    // Default settings
    // - - - - - - - - - - - - - - - - - - - -- - - - - -           
    public static bool defaultAutoAspect = true;
    public static float defaultAspectRatio = 3/2f;
    public static Color defaultColor = Color.white;
    public static FillMode defaultFillMode = FillMode.ENVELOPE;
    
    //  Fill mode
    // - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public enum FillMode {
        STRETCH,
        ENVELOPE
    }
    
    // Backgrounds settings
    // - - - - - - - - - - - - - - - - - - - -- - - - - - 
    private static FillMode _fillMode = FillMode.ENVELOPE;
    private static float _aspectRatio = 1;
    private static bool _autoAspect;
    /// <summary>
    /// Defaults to (0,0) and ResetToDefaults does not reset it, so anchors and pivot sit at the
    /// lower-left corner until a pivot is set.
    /// </summary>
    private static Vector2 _pivot;
    
    // Static getter / setter
    // - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public static bool backgroundEnabled{
    	// Reports false with no instance, true when there is no raw image to ask, and otherwise
    	// the raw image's enabled flag.
    	get{
    		if(instance == null){
    			return false;
    		}else{
    			if (instance.rawImage != null) {
    				return instance.rawImage.enabled;
    			} else {
    				return true;
    			}
    		}
    		
    	}
    	// Turns the main and fade images on or off together; does nothing without an instance.
    	set{
    		if(instance != null){
    			if(instance.rawImage != null){
    				instance.rawImage.enabled = value;
    			}
    			if (instance.fadeRawImage != null) {
    				instance.fadeRawImage.enabled = value;	
    			}
    		}
    	}
    }
    
    /// <summary>
    /// Get/set texture
    /// </summary>
    public static Texture texture {
    	
        get { return instance.rawImage != null ? instance.rawImage.texture : null; }
        
        // Changing the texture re-runs UpdateRatio so an auto-aspect fitter picks up the new width
        // and height.
        set {
        	if (instance.rawImage != null) {
        		instance.rawImage.texture = value;
        		instance.UpdateRatio();
        	}
        }
    }
    
    /// <summary>
    /// Get/set color
    /// </summary>
    public static Color color {
        get { return instance.rawImage != null ? instance.rawImage.color : Color.white; }
        set {
        	if (instance.rawImage != null) {
        		instance.rawImage.color = value;
        	}
        }
    }
    
    /// <summary>
    /// Get/set fill mode
    /// </summary>
    public static FillMode fillMode {
        get { return _fillMode; }
        set {
            _fillMode = value;
            if (instance != null) {
                instance.UpdateRatio();
            }
        }
    }
    
    /// <summary>
	/// Get/set aspect ratio
    /// </summary>
    public static float aspectRatio {
        get { return _aspectRatio; }
        set {
            _aspectRatio = value;
            instance.UpdateRatio();
        }
    }
    
    /// <summary>
    /// Get/set auto aspect (if texture size changes, the aspect ratio should be updated as well)
    /// </summary>
    public static bool autoAspect {
        get { return _autoAspect; }
        set {
            _autoAspect = value;
            instance.UpdateRatio();
        }
    }
    
    /// <summary>
    /// Get/set pivot of texture
    /// </summary>
    public static Vector2 pivot {
        get { return _pivot; }
        set {
            _pivot = value;
            instance.UpdateRatio();
        }
    }
    
    // Set fade -> this will blend from the background texture to a fade texture (e.g. used loading screens
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -        
    public static void SetFade(float percent, Texture fadeTexture, Color fadeColor, FillMode fadeFillMode, bool fadeAutoAspect, float fadeAspectRatio, Vector2 pivot) {

    	// Clamping first keeps the alpha product below within 0..1, e.g. 1.5 becomes 1.
    	percent = Mathf.Clamp01(percent);
    	
        if(instance == null) return;
        if (instance.fadeRawImage != null) {
            // At zero percent the fade object is deactivated rather than drawn fully transparent.
            instance.fadeRawImage.gameObject.SetActive(percent != 0);
            // Only alpha is scaled: a fade color alpha of 0.8 at 50 percent gives 0.4.
            instance.fadeRawImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, fadeColor.a * percent);
            instance.fadeRawImage.texture = fadeTexture;
            RectTransform r = instance.fadeRawImage.rectTransform;
            // Anchors and pivot are set to the same point, so the image is placed relative to that
            // point of its parent.
            r.anchorMax = pivot;
            r.anchorMin = pivot;
            r.pivot = pivot;
        }
        if (instance.fadeAspectRatioFitter != null) {
            if (fadeFillMode == FillMode.STRETCH) {
                // Screen aspect, floored at 0.001 so a zero-width screen never yields zero;
                // 1920x1080 gives about 1.78.
                instance.fadeAspectRatioFitter.aspectRatio = Mathf.Max(.001f, 1.0f * Screen.width / Screen.height); 
            } else {
                if (fadeAutoAspect) {
                    // Texture ratio, e.g. 1024x512 gives 2.
                    instance.fadeAspectRatioFitter.aspectRatio = 1.0f * fadeTexture.width / fadeTexture.height;
                } else {                
                    instance.fadeAspectRatioFitter.aspectRatio = fadeAspectRatio;
                }
            }
        }
    }
    
    // Reset settings (by editor)
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public static void ResetToDefaults() {
    	
        if (instance != null) {
            // Each property setter here runs UpdateRatio, so texture and ratio reach the fitter at
            // once.
            aspectRatio = defaultAspectRatio;
            texture = defaultTexture;
            color = defaultColor;
        }
        fillMode = defaultFillMode;
        backgroundEnabled = true;
    }
    
    // Reset fade
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public static void ResetFade() {
    	
        // Zero percent hides the fade image; the other arguments restore the default texture,
        // color and fit with a centred pivot.
        SetFade(0, defaultTexture, defaultColor, defaultFillMode, defaultAutoAspect, defaultAspectRatio, new Vector2(0.5f, 0.5f));
    }
    
    // Init
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    void OnEnable() {

        rectTransform = transform as RectTransform;
        instance = this;
        
        if (defaultTexture == null) {
            defaultTexture = ResourceSupplier.LoadTexture2D("CoreCameraBackgroundImage");
        }
        // The texture is reloaded here even if already set, then the defaults are pushed through
        // the property setters.
        if (firstExecute) {
            defaultTexture = ResourceSupplier.LoadTexture2D("CoreCameraBackgroundImage");
            ResetToDefaults();
            firstExecute = false;
        }
    }

    void OnDisable() {
    }
    
    // Update the fill ratio
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    void UpdateRatio() {

        // Anchors and pivot all take the static pivot, so the raw image is placed relative to that
        // point of its parent.
        RectTransform r = rawImage.rectTransform;
        r.anchorMax = pivot;
        r.anchorMin = pivot;
        r.pivot = pivot;
        if (aspectRatioFitter != null) {
            if (fillMode == FillMode.STRETCH) {
                aspectRatioFitter.aspectRatio = Mathf.Max(.001f, 1.0f * Screen.width / Screen.height);    
            } else {
                // Auto aspect follows the current texture, e.g. 2048x1024 gives 2; otherwise the
                // stored ratio is used.
                if (_autoAspect) {
                    aspectRatioFitter.aspectRatio = 1.0f * texture.width / texture.height;
                } else {
                    aspectRatioFitter.aspectRatio = _aspectRatio;
                }
            }
        }
    }
    
    // Update
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -         
    void Update() {
    	if (!initialized) {
    		// we need to force the canvas renderer to the stack on start so we can override the draw order
    		canvas.renderMode = RenderMode.ScreenSpaceCamera;
    		canvas.renderMode = RenderMode.WorldSpace;
    		canvas.renderMode = RenderMode.ScreenSpaceCamera;
    		initialized = true;
    	}
    	if (canvas != null && CoreCamera.instance != null) {
    		
    		// proceed canvas
			Camera camera = CoreCamera.instance.GetComponent<Camera>();
			
			if(canvas.worldCamera != camera){
				canvas.worldCamera = camera;
			}
			
			// 99 percent of the far plane keeps the background just inside the frustum: a far
			// plane of 1000 puts it at 990.
			float planeDistance = camera.farClipPlane * 0.99f;
			
    		switch (canvas.renderMode) {
				case RenderMode.ScreenSpaceCamera:
				
					
					
					if(canvas.worldCamera != camera){
						canvas.worldCamera = camera;
					}
					// In screen-space-camera mode Unity places the canvas itself at planeDistance
					// from the camera.
					if (canvas.planeDistance != planeDistance) {
						canvas.planeDistance = planeDistance;
					}
					break;
				case RenderMode.WorldSpace:
					
					
					if(canvas.worldCamera != camera){
						canvas.worldCamera = camera;
					}
					
					// In world space the rect is placed by hand at the plane distance along local
					// z and sized with GeometrySupplier.GetWorldSizeToFillScreen at that distance.
					rectTransform.localPosition = new Vector3(0, 0, planeDistance);
					rectTransform.localScale = Vector3.one;
					rectTransform.anchoredPosition = Vector2.zero;
					rectTransform.sizeDelta = GeometrySupplier.GetWorldSizeToFillScreen(camera, planeDistance);
					break;
			}
    	}
    	
        
        // Runs every frame, so screen resizes reach the fitter without a setter call.
        UpdateRatio();
    }
    
}
