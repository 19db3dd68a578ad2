/*
 * Base for the book's 3D controls. Each instance adds itself to the shared static activeControls
 * list in Awake and removes itself in Kill, and Init applies a starting state through the
 * overridable SetStateImmediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class Book3DBaseControl : MonoBehaviour
{
    public static List<Book3DBaseControl> activeControls = new List<Book3DBaseControl>();

    public static bool aBookElementIsBeeingZoomed;
    public static object currentBookElementInFullscreen;
    public Rect current3DContainerRect;
    public bool isFullscreen;
    public bool isZooming;

    public virtual void Awake()
    {
        activeControls.Add(this);
    }

    public virtual void Init(string state)
    {
        SetStateImmediately(state);
    }

    public virtual void SetState(string state)
    {
    }

    public virtual void SetStateImmediately(string state)
    {
    }

    public virtual void SetEvent(string eventName)
    {
    }

    /// <summary>
    /// Subclasses that override Awake or Kill must call the base method, or the shared list will no
    /// longer match the live controls.
    /// </summary>
    public virtual void Kill()
    {
        activeControls.Remove(this);
    }
}
