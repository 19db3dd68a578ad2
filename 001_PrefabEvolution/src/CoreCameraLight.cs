/*
 * Static facade over the one Light referenced by instance. Its properties read or write that
 * Light, or return fallbacks (white, enabled, intensity 1, no shadows, all layers) when no light
 * is enabled. Each Update reapplies the stored angles, in local space when bound to the camera and
 * in world space otherwise. It also publishes colour times intensity and the light's back
 * direction as global shader vectors.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CoreCameraLight:MonoBehaviour
{
	public static CoreCameraLight instance;
	/// <summary>
	/// -1 sets every bit, selecting all layers.
	/// </summary>
	public static LayerMask defaultCullingMask=-1;
	public static LightShadows defaultShadowType=LightShadows.None;
	public static float defaultIntensity=1.0f;
	public static Color defaultColor=new Color(1.0f,0.953125f,0.8392157f);
	public static Vector3 defaultRotation=new Vector3(50,-30,0);

	private static bool _boundToCamera=true;
	/// <summary>
	/// Static angles reapplied every Update; setting eulerAngles stores the value here even when no
	/// light exists.
	/// </summary>
	private static Vector3 _eulerAngles;

	private Color currentColor;
	private Vector4 combinedColor=new Vector4(0,0,0,1);
	private Vector4 lightDirection=new Vector4(0,0,0,1);

	[HideInInspector]
	public bool firstExecute=true;

	public static Color color{
		get{return instance!=null&&instance.GetComponent<Light>()!=null?instance.GetComponent<Light>().color:Color.white;}
		set{if(instance!=null&&instance.GetComponent<Light>()!=null)instance.GetComponent<Light>().color=value;}
	}

	public static bool lightEnabled{
		get{return instance!=null&&instance.GetComponent<Light>()!=null?instance.GetComponent<Light>().enabled:true;}
		set{if(instance!=null&&instance.GetComponent<Light>()!=null)	instance.GetComponent<Light>().enabled=value;	}
	}

	public static bool boundToCamera{
		get{return _boundToCamera;}
		set{
			if(_boundToCamera!=value){
				_boundToCamera=value;
				// Re-assigning the stored angles applies them again in the newly chosen space.
				eulerAngles=_eulerAngles;
			}
		}
	}

	public static Vector3 eulerAngles{
		get{return _eulerAngles;}
		set{
			_eulerAngles=value;
			if(instance!=null&&	instance.GetComponent<Light>()!=null){
				if(_boundToCamera){
					instance.transform.localEulerAngles=value;
				}else{
					instance.transform.eulerAngles=value;
				}	
			}

		}
	}
	public static float intensity{
		get{return instance!=null&&instance.GetComponent<Light>()!=null?instance.GetComponent<Light>().intensity:1;}
		set{if(instance!=null&&instance.GetComponent<Light>()!=null)	instance.GetComponent<Light>().intensity=value;
		}
	}

	public static LightShadows shadowType{
		get{return instance!=null&&instance.GetComponent<Light>()!=null?instance.GetComponent<Light>().shadows:LightShadows.None;}
		set{if(instance!=null&&instance.GetComponent<Light>()!=null)instance.GetComponent<Light>().shadows=value;
		}
	}

	public static LayerMask cullingMask{
		get{return instance!=null&&instance.GetComponent<Light>()!=null?instance.GetComponent<Light>().cullingMask:-1;}
		set{if(instance!=null&&instance.GetComponent<Light>()!=null)instance.GetComponent<Light>().cullingMask=value;
		}
	}


	public static void ResetToDefaults(){
		// Bound is set first, so the default rotation below is applied as a local rotation.
		boundToCamera=true;
		if(instance!=null){
			cullingMask=CoreCameraLight.defaultCullingMask;
			shadowType=CoreCameraLight.defaultShadowType;
			intensity=CoreCameraLight.defaultIntensity;
			eulerAngles=CoreCameraLight.defaultRotation;
			color=CoreCameraLight.defaultColor;
		}
		lightEnabled=true;
	}

	public void OnEnable(){
		instance=this;
		if(firstExecute){
			ResetToDefaults();
			firstExecute=false;
		}
		// Runs on every enable, so any custom angle is replaced by defaultRotation when the light
		// is re-enabled.
		_eulerAngles=defaultRotation;
	}

	public void OnDisable(){
		instance=null;
	}

	public void Update(){
		if(!_boundToCamera){
			transform.eulerAngles=_eulerAngles;
			// Unbound, the light keeps a fixed world direction while the camera turns and stays at
			// its parent's origin.
			transform.localPosition=Vector3.zero;
		}else{
			transform.localEulerAngles=_eulerAngles;
		}



		currentColor=GetComponent<Light>().color;
		// For example, colour (1, 0.5, 0) at intensity 2 gives (2, 1, 0, 1).
		combinedColor.x=currentColor.r*GetComponent<Light>().intensity;
		combinedColor.y=currentColor.g*GetComponent<Light>().intensity;
		combinedColor.z=currentColor.b*GetComponent<Light>().intensity;
		Shader.SetGlobalVector("_coreCameraLightColor",combinedColor);
		
		// The world-space opposite of the light's forward axis, with w set to 1.
		lightDirection=transform.TransformDirection(Vector3.back);
		lightDirection.w=1;
		Shader.SetGlobalVector("_coreCameraLightDirection",lightDirection);
	}
}
