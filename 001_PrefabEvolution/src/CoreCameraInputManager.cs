/*
 * Gathers camera input deltas from two sources, user calls and override calls, and turns them into
 * one published value per channel each frame. The User and Override methods only add to private
 * accumulators and raise a per-frame flag; user methods ignore calls while the static lockAll is
 * set, and override methods do not. LateUpdate runs after every Update. For each channel it picks
 * the source its InputType selects, then either copies that accumulator into the exposed delta or
 * eases the old delta toward zero. It then discards the other source, applies the channel's lock
 * and clears every flag. Code reading the deltas in Update sees what the previous LateUpdate
 * settled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CoreCameraInputManager : MonoBehaviour {
	
    // Input types
    // - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public enum InputType {
        /// <summary>
        /// USER takes the User calls and OVERRIDE the Override calls for a channel; the other
        /// source's accumulation is dropped each frame.
        /// </summary>
        USER,
        OVERRIDE
    }
    
    // Input settings
    // - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public bool lockRotate;
    /// <summary>
    /// Each lock zeroes its channel's accumulators and published value after source selection, so a
    /// locked channel reports zero even with input.
    /// </summary>
    public bool lockMove;
    public bool lockDrag;
    public bool lockZoom;
    public bool lockTilt;
    public bool lockResetTilt;
    /// <summary>
    /// Zoom and tilt accumulators are plain floats; user and override are kept apart so the source
    /// can be chosen per channel.
    /// </summary>
    private float userZoomDelta = 0f;
    private float userTiltDelta = 0f;
    private float overrideZoomDelta = 0f;
    private float overrideTiltDelta = 0f;
    
    // if gotInfo, then the value will not be interpolated (beware framerate dependend)
    private bool gotUserRotateInfo;
    /// <summary>
    /// A flag marks that its source called in since the last LateUpdate; a raised flag publishes
    /// the accumulated value as is, and a lowered one eases out.
    /// </summary>
    private bool gotUserMoveInfo;
    private bool gotUserDragInfo;
    private bool gotUserZoomInfo;
    private bool gotUserTiltInfo;
    private bool gotUserResetTiltInfo;
    private bool gotOverrideRotateInfo;
    private bool gotOverrideMoveInfo;
    private bool gotOverrideDragInfo;
    private bool gotOverrideZoomInfo;
    private bool gotOverrideTiltInfo;
    private bool gotOverrideResetTiltInfo;

    // Zoom Ease out
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public bool zoomEaseOut = false;
    
    // Tilt Ease out
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public bool tiltEaseOut = false;

    // User input overrides
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public InputType rotateType;
    public InputType dragType;
    public InputType zoomType;
    public InputType tiltType;
    public InputType moveType;
    public InputType resetTiltType;
    
    // Exposed delta access
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    [SerializeField]
    private Vector2 _rotateDelta;
    /// <summary>
    /// Serialized so the published values show in the inspector; other code reads them through the
    /// getters below.
    /// </summary>
    [SerializeField]
    private Vector3 _moveDelta;
    [SerializeField]
    private Vector2 _dragDelta;
    [SerializeField]
    private float _zoomDelta;
    [SerializeField]
    private float _tiltDelta;
    [SerializeField]
    private bool _resetTiltRequest;
    
    // Inputs
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public Vector2 rotateDelta {
        get {return _rotateDelta;}
    }
    public Vector3 moveDelta {
        get {return _moveDelta;}
    }
    public Vector2 dragDelta {
        get {return _dragDelta;}
    }
    public float zoomDelta {
        get {return _zoomDelta;}
    }
    public float tiltDelta {
        get {return _tiltDelta;}
    }
    /// <summary>
    /// Follows the selected source's reset flag in each LateUpdate and is never eased.
    /// </summary>
    public bool resetTiltRequest {
        get {return _resetTiltRequest;}
    }
    
    // user input
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    private Vector2 userRotateDelta = Vector2.zero;
    /// <summary>
    /// Vector2.zero converts implicitly, leaving z at zero.
    /// </summary>
    private Vector3 userMoveDelta = Vector2.zero;
    private Vector2 userDragDelta = Vector2.zero;

    // override input
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    private Vector2 overrideRotateDelta = Vector2.zero;
    private Vector3 overrideMoveDelta = Vector2.zero;
    private Vector2 overrideDragDelta = Vector2.zero;
    
    // settings
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public bool rotateEaseOut = true;
    public bool moveEaseOut = true;
    public bool dragEaseOut = true;
    
    /// <summary>
    /// Ease-out speeds are per second: the per-frame factor is 1 minus speed times unscaled delta
    /// time.
    /// </summary>
    public float rotateEaseOutSpeed = 10f;
    public float moveEaseOutSpeed = 10f;
    public float dragEaseOutSpeed = 10f;
    public float zoomEaseOutSpeed = 10f;
    public float tiltEaseOutSpeed = 10f;
	
	// convenience methods
	// - - - - - - - - - - - - - - - - - - - - - - - - - - -	
	public void SetAllTypes(InputType type) {
        // Switches every channel, including reset tilt, to one source in one call.
        rotateType = type;
        dragType = type;
        zoomType = type;
        tiltType = type;
        moveType = type;
        resetTiltType = type;
	}    
    
    // user controls
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    static bool _lockAll = false;
    /// <summary>
    /// Recomputed in each LateUpdate before source selection.
    /// </summary>
    bool _isEasingRotation = false;
    
    /// <summary>
    /// Static, so it locks user input on every instance at once; it also stops either source from
    /// being published.
    /// </summary>
    public static bool lockAll {
    	get { return _lockAll; }
    	set { _lockAll = value; }
    }
    
   	public bool isEasingRotation {
   		get { return _isEasingRotation; }
   	}
    
    public void UserRotateHorizontal(float value) {
        if (lockAll) {
            return;
        }
        // Calls in one frame add up: calls of 3 and 2 publish 5 in the next LateUpdate.
        userRotateDelta.x += value;
        gotUserRotateInfo = true;
    }
    
    /// <summary>
    /// Horizontal and vertical calls share one flag, so either alone publishes the whole
    /// accumulated vector.
    /// </summary>
    public void UserRotateVertical(float value) {
        if (lockAll) {
            return;
        }
        userRotateDelta.y += value;
        gotUserRotateInfo = true;
    }
    
    public void UserMoveHorizontal(float value) {
        if (lockAll) {
            return;
        }
        userMoveDelta.x += value;
        gotUserMoveInfo = true;
    }
    
    public void UserMoveVertical(float value) {
        if (lockAll) {
            return;
        }
        userMoveDelta.y += value;
        gotUserMoveInfo = true;
    }
    
    /// <summary>
	/// Not available, prepared for forward/backward movement
    /// </summary>
    public void UserMoveForward(float value) {
        if (lockAll) {
            return;
        }
        userMoveDelta.z += value;
        gotUserMoveInfo = true;
    }
    
    public void UserDragHorizontal(float value) {
        if (lockAll) {
            return;
        }
        userDragDelta.x += value;
        gotUserDragInfo = true;
    }
    
    public void UserDragVertical(float value) {
        if (lockAll) {
            return;
        }
        userDragDelta.y += value;
        gotUserDragInfo = true;
    }   
    
    /// <summary>
    /// Zoom amounts are summed the same way; any call also cancels user rotation in that frame's
    /// LateUpdate.
    /// </summary>
    public void UserZoom(float value) {
        if (lockAll) {
            return;
        }
        userZoomDelta += value;
        gotUserZoomInfo = true;
    }
    
    public void UserTilt(float value) {
        if (lockAll) {
            return;
        }
        userTiltDelta += value;
        gotUserTiltInfo = true;
    }
    
    public void UserResetTilt() {
        if (lockAll) {
            return;
        }
        gotUserResetTiltInfo = true;
    }   
    
    // overrides
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public void OverrideRotateHorizontal(float value) {
        // Override calls skip the lockAll check and accumulate even while it is set.
        overrideRotateDelta.x += value;
        gotOverrideRotateInfo = true;
    }
    
    public void OverrideRotateVertical(float value) {
        overrideRotateDelta.y += value;
        gotOverrideRotateInfo = true;
    }
    
    public void OverrideMoveHorizontal(float value) {
        overrideMoveDelta.x += value;
        gotOverrideMoveInfo = true;
    }
    
    public void OverrideMoveVertical(float value) {
        overrideMoveDelta.y += value;
        gotOverrideMoveInfo = true;
    }
    
    /// <summary>
	/// Not available, prepared for forward/backward movement
    /// </summary>
    public void OverrideMoveForward(float value) {
        overrideMoveDelta.z += value;
        gotOverrideMoveInfo = true;
    }
    
    public void OverrideDragHorizontal(float value) {
        overrideDragDelta.x += value;
        gotOverrideDragInfo = true;
    }
    
    public void OverrideDragVertical(float value) {
        overrideDragDelta.y += value;
        gotOverrideDragInfo = true;
    } 
    
    public void OverrideZoom(float value) {
        overrideZoomDelta += value;
        gotOverrideZoomInfo = true;
    }
    
    public void OverrideTilt(float value) {
        overrideTiltDelta += value;
        gotOverrideTiltInfo = true;
    }
    
    public void OverrideResetTilt() {
        // Only raises the flag; no value is accumulated for a reset.
        gotOverrideResetTiltInfo = true;
    }   
    
    // hardware inputs
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -     
    public void LateUpdate() {

        // Drag, zoom or tilt from the user this frame cancels user rotation, so those gestures are
        // not also read as a rotate.
        if (gotUserDragInfo || gotUserZoomInfo || gotUserTiltInfo) {
            gotUserRotateInfo = false;
            userRotateDelta = Vector2.zero;
        }
        
        // Unscaled time keeps easing running when Time.timeScale is zero or changed.
        float deltaTime = Time.unscaledDeltaTime;
        
        // Precedence groups this as (no user and no override rotate info) or lockAll, so it
        // reports easing whenever no rotation was fed this frame.
        _isEasingRotation = !gotUserRotateInfo && !gotOverrideRotateInfo || lockAll;
        
        switch (rotateType) {
            case InputType.USER:
                // Publishes this frame's sum and clears the accumulator so it is not published
                // twice.
                if (gotUserRotateInfo && !lockAll) {
                    _rotateDelta = userRotateDelta;
                    userRotateDelta = Vector2.zero;
                } else {
                    // With ease out, speed 10 at 0.016 s scales the delta by 0.84 each frame;
                    // without it the factor is 0 and the delta stops at once.
                    _rotateDelta *= rotateEaseOut ? 1 - rotateEaseOutSpeed * deltaTime : 0;
                }
                // The unused source is cleared so a later switch of rotateType does not release
                // input gathered in the meantime.
                overrideRotateDelta = Vector2.zero;
                break;
            case InputType.OVERRIDE:
                if (gotOverrideRotateInfo && !lockAll) {
                    _rotateDelta = overrideRotateDelta;
                    overrideRotateDelta = Vector2.zero;
                } else {
                    _rotateDelta *= rotateEaseOut ? 1 - rotateEaseOutSpeed * deltaTime : 0;
                }
                userRotateDelta = Vector2.zero;
                break;
        }
        // The lock runs after the switch, so it overrides whatever was just published.
        if (lockRotate) {
            userRotateDelta = Vector2.zero;
            overrideRotateDelta = Vector2.zero;
            _rotateDelta = Vector2.zero;
        }

        
        // Same selection and easing as rotation, on all three axes.
        switch (moveType) {
            case InputType.USER:
                if (gotUserMoveInfo && !lockAll) {
                    _moveDelta = userMoveDelta;
                    userMoveDelta = Vector3.zero;
                } else {
                    _moveDelta *= moveEaseOut ? 1 - moveEaseOutSpeed * deltaTime : 0;
                }
                overrideMoveDelta = Vector3.zero;
                break;
            case InputType.OVERRIDE:
                if (gotOverrideMoveInfo && !lockAll) {
                    _moveDelta = overrideMoveDelta;
                    overrideMoveDelta = Vector3.zero;
                } else {
                    _moveDelta *= moveEaseOut ? 1 - moveEaseOutSpeed * deltaTime : 0;
                }
                userMoveDelta = Vector3.zero;
                break;
        }
        if (lockMove) {
            userMoveDelta = Vector3.zero;
            overrideMoveDelta = Vector3.zero;
            // Vector2.zero converts to a Vector3 zero.
            _moveDelta = Vector2.zero;
        }
        
        
        // Drag uses the same selection; user drag input also cleared user rotation at the top of
        // this method.
        switch (dragType) {
            case InputType.USER:
                if (gotUserDragInfo && !lockAll) {
                    _dragDelta = userDragDelta;
                    userDragDelta = Vector2.zero;
                } else {
                    _dragDelta *= dragEaseOut ? 1 - dragEaseOutSpeed * deltaTime : 0;
                }
                overrideDragDelta = Vector2.zero;
                break;
            case InputType.OVERRIDE:
                if (gotOverrideDragInfo && !lockAll) {
                    _dragDelta = overrideDragDelta;
                    overrideDragDelta = Vector2.zero;
                } else {
                    _dragDelta *= dragEaseOut ? 1 - dragEaseOutSpeed * deltaTime : 0;
                }
                userDragDelta = Vector2.zero;
                break;
        }
        if (lockDrag) {
            userDragDelta = Vector2.zero;
            overrideDragDelta = Vector2.zero;
            _dragDelta = Vector2.zero;
        }
        
        switch (zoomType) {
            case InputType.USER:
                if (gotUserZoomInfo && !lockAll) {
                    _zoomDelta = userZoomDelta;
                    userZoomDelta = 0f;
                } else {
                    // zoomEaseOut defaults to false, unlike rotate, move and drag, so zoom stops
                    // the frame after input ends unless it is enabled.
                    _zoomDelta *= zoomEaseOut ? 1 - zoomEaseOutSpeed * deltaTime : 0;
                }
                overrideZoomDelta = 0f;
                break;
            case InputType.OVERRIDE:
                if (gotOverrideZoomInfo && !lockAll) {
                    _zoomDelta = overrideZoomDelta;
                    overrideZoomDelta = 0f;
                } else {
                    _zoomDelta *= zoomEaseOut ? 1 - zoomEaseOutSpeed * deltaTime : 0;
                }
                userZoomDelta = 0f;
                break;
        }
        if (lockZoom) {
            userZoomDelta = 0f;
            overrideZoomDelta = 0f;
            _zoomDelta = 0f;
        }
        
        // Tilt works like zoom, and tiltEaseOut also defaults to false.
        switch (tiltType) {
            case InputType.USER:
                if (gotUserTiltInfo && !lockAll) {
                    _tiltDelta = userTiltDelta;
                    userTiltDelta = 0f;
                } else {
                    _tiltDelta *= tiltEaseOut ? 1 - tiltEaseOutSpeed * deltaTime : 0;
                }
                overrideTiltDelta = 0f;
                break;
            case InputType.OVERRIDE:
                if (gotOverrideTiltInfo && !lockAll) {
                    _tiltDelta = overrideTiltDelta;
                    overrideTiltDelta = 0f;
                } else {
                    _tiltDelta *= tiltEaseOut ? 1 - tiltEaseOutSpeed * deltaTime : 0;
                }
                userTiltDelta = 0f;
                break;
        }
        if (lockTilt) {
            userTiltDelta = 0f;
            overrideTiltDelta = 0f;
            _tiltDelta = 0f;
        }
        
        if (!lockAll) {
            // Reset tilt is a one-frame pulse taken straight from the selected source's flag, with
            // no accumulator or easing.
            switch (resetTiltType) {
                case InputType.USER:
                    _resetTiltRequest = gotUserResetTiltInfo;
                    break;
                case InputType.OVERRIDE:
                    _resetTiltRequest = gotOverrideResetTiltInfo;
                    break;
            }
        }
        // Applied after selection, so a locked reset is never reported.
        if (lockResetTilt) {
            _resetTiltRequest = false;
        }
        
        // Resetting -> this is important in order to not use deltaValues when lock is enabled
        
        gotUserRotateInfo = false;
        // Accumulators are left alone and only the flags drop, so a source that stays silent next
        // frame is eased rather than republished.
        gotUserMoveInfo = false;
        gotUserDragInfo = false;
        gotUserZoomInfo = false;
        gotUserTiltInfo = false;
        gotUserResetTiltInfo = false;
        gotOverrideRotateInfo = false;
        gotOverrideMoveInfo = false;
        gotOverrideDragInfo = false;
        gotOverrideZoomInfo = false;
        gotOverrideTiltInfo = false;
        gotOverrideResetTiltInfo = false;
    }
}
