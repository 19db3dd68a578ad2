/*
 * Registers itself as the static instance while it exists and plays one of seven camera
 * transitions when the matching top-row number key 0 to 6 is pressed. Each key is checked
 * separately, so several keys pressed in the same frame each play their transition.
 */
using UnityEngine;

public class TransitionStarter : MonoBehaviour
{
    public static TransitionStarter instance;
    public CoreCameraTransitionInstance t0;
    public CoreCameraTransitionInstance t1;
    public CoreCameraTransitionInstance t2;
    public CoreCameraTransitionInstance t3;
    public CoreCameraTransitionInstance t4;
    public CoreCameraTransitionInstance t5;
    public CoreCameraTransitionInstance t6;

    private void Awake()
    {
        TransitionStarter.instance = this;
    }

    private void OnDestroy()
    {
        // Clearing instance on destroy stops other code from reaching a destroyed component
        // through it.
        TransitionStarter.instance = null;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding the key plays the
        // transition once.
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            this.t0.coreCameraTransition.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            this.t1.coreCameraTransition.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            this.t2.coreCameraTransition.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            this.t3.coreCameraTransition.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            this.t4.coreCameraTransition.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            this.t5.coreCameraTransition.Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            this.t6.coreCameraTransition.Play();
        }
    }
}
