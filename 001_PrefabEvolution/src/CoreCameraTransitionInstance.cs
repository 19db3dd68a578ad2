using UnityEngine;

/// <summary>
/// A camera transition set up on an object of the scene, so scene scripts can hold it in a field
/// and play or apply it on CoreCamera.
/// </summary>
public class CoreCameraTransitionInstance : MonoBehaviour {
	public CoreCameraTransition coreCameraTransition=new CoreCameraTransition();

	public bool isPlaying{
		get{return coreCameraTransition.isPlaying;}
	}

	public System.Action callBackActionWhenFinished{
		get{return coreCameraTransition.callBackActionWhenFinished;}
		set{coreCameraTransition.callBackActionWhenFinished=value;}
	}

	public void Play(){
		coreCameraTransition.Play();
	}

	public void Apply(){
		coreCameraTransition.Apply();
	}

	public void Remove(){
		coreCameraTransition.Remove();
	}
}
