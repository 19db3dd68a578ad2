/*
 * Drives a Unity Camera from a CoreCameraValues state, in edit mode as well as play mode. Each
 * LateUpdate calls Evaluate, which either blends from a start snapshot toward the current
 * transition's goal values or feeds the input manager's deltas into the values. UpdateCamera then
 * evaluates the values and writes rotation, position, field of view and clip planes onto the
 * transform and Camera, and fires the registered callbacks. At most one transition is held at a
 * time. Assigning a transition snapshots the start values, and clearing it restores them. In edit
 * mode a stored snapshot lets inspector changes be reverted.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Camera)),RequireComponent(typeof(CoreCameraInputManager))]
[ExecuteInEditMode()]
public class CoreCamera: MonoBehaviour {
	public const string moduleName="CoreCamera";
	public const string moduleVersion="3.0";

	public static GameObject rootGameObject;
	/// <summary>
	/// Static singleton set by Awake, OnEnable and UpdateCamera; transitions, the object rotator
	/// and CreateScreenshot all reach the camera through it.
	/// </summary>
	public static CoreCamera instance;
	[SerializeField]
	private bool foldOutRestrictredModeLimits;
	[SerializeField]	
	private bool foldOutOrbitModeLimits;
	[SerializeField]	
	private bool foldOutFlyModeLimits;
	[SerializeField]	
	private bool foldOutScale;
	[SerializeField]	
	private bool foldOutExtras;
	[SerializeField]	
	private bool foldOutUnityValues;
	public CoreCameraInputManager cameraInputManager;
	[SerializeField]
	private CoreCameraValues values=new CoreCameraValues();
	[SerializeField]
	private CoreCameraValues storedValues;
	[SerializeField]
	private bool applyNeeded;
	[SerializeField]
	private bool storeValuesRequest;
	[SerializeField]
	private bool revertChangesRequest;

	public bool fullscreen=true;
	public bool showCameraInspector=false;
	public Rect screenRect;
	public Camera camera;
	/// <summary>
	/// Holds zero or one element; the currentTransition getter maps an empty array to null.
	/// </summary>
	private CoreCameraTransition[] _currentTransition=new CoreCameraTransition[0];
	/// <summary>
	/// The values as they were when the current transition was assigned; this is the lerp start and
	/// is restored when the transition is cleared.
	/// </summary>
	private CoreCameraValues transitionStartValues=null;
	private Color blendingColor=Color.clear;
	public CoreCameraColorBlend colorBlend;

	/// <summary>
	/// Invoked at the end of every UpdateCamera.
	/// </summary>
	public CoreCamera.CamreraUpdateCallbackFunction cameraUpdateCallbackFunctions;
	public delegate void CamreraUpdateCallbackFunction();

	/// <summary>
	///  returns null if none, start a transition by assigning a transition
	/// </summary>
	public CoreCameraTransition currentTransition{
		get{
			return _currentTransition.Length==1?_currentTransition[0]:null;
		}
		set{
			if(_currentTransition.Length==0){
				if(value!=null){
					transitionStartValues=values.CreateClone();
					_currentTransition=new CoreCameraTransition[]{value};
					UpdateCamera();
				}

			}else{
				CoreCameraTransition transition=_currentTransition[0];
				if(value==null){
					_currentTransition=new CoreCameraTransition[0];
					// Clearing a transition puts the camera back where it started, so an aborted
					// transition leaves no trace; Apply relies on this before adopting the goal
					// values.
					values=transitionStartValues.CreateClone();
					transitionStartValues=null;
					UpdateCamera();
					// The array was emptied first, so the Remove inside Reset sees no current
					// transition and does not re-enter this setter.
					transition.Reset();
					RemoveColorBlend();
				}else if(value!=transition){
					transitionStartValues=values.CreateClone();
					_currentTransition=new CoreCameraTransition[]{value};
					transition.Reset();
				}
				UpdateCamera();
			}
		}
	}

	public void RemoveTransition(){
		if(currentTransition!=null)currentTransition.Remove();
	}

	public void FinishTransition(){
		if(currentTransition!=null)currentTransition.Finish();
	}

	public void ApplyTransition(){
		if(currentTransition!=null)currentTransition.Apply();
	}
		

	public void SetValues(CoreCameraValues newValues){
		if(newValues==null)return;
		// Clearing any transition first restores its start values; StoreValues then snapshots them
		// for revert in edit mode.
		currentTransition=null;
		StoreValues();
		values=newValues.CreateClone();
		UpdateCamera();
	}

	public void SetValues(CoreCameraValues newValues,CoreCameraTransitionRules rules){
		if(newValues==null)return;
		// Starts from the live state and takes only the groups that the rules allow from
		// newValues.
		CoreCameraValues newCloneValues=GetValues();
		newCloneValues.AdoptValues(newValues,rules);
		SetValues(newCloneValues);
	}

	public CoreCameraValues GetValues(){
		// Pulls the Camera's current Unity values into values before cloning, so the result
		// reflects inspector edits made directly on the Camera.
		values.SetUnityValues(camera);
		return values.CreateClone();
	}

	public void RemoveColorBlend(){
		SetColorBlend(Color.clear);
	}

	public void SetColorBlend (Color color){
		blendingColor=color;
		if(colorBlend!=null)colorBlend.SetColor(color);
	}

	private void StoreValues (){
		// Snapshots are only kept in edit mode; in play mode the request flag is left set.
		if(Application.isPlaying)return;
		storeValuesRequest=false;
		if(applyNeeded)return;
		storedValues=values.CreateClone();
		applyNeeded=true;
	}
	
	private void RevertChanges (){
		revertChangesRequest=false;
		if(!applyNeeded)return;
		values=storedValues;
		applyNeeded=false;
		UpdateCamera();
	}

	/// <summary>
	/// Tags the object MainCamera and drops any pending edit-mode changes on load.
	/// </summary>
	void Awake(){
		instance=this;
		rootGameObject=gameObject;
		gameObject.tag="MainCamera";
		if(values==null)values=new CoreCameraValues();
		RevertChanges();
	}

	public void Evaluate(bool evaluateInput=false){
		if(currentTransition!=null&&currentTransition.goalValues!=null){
			// Start and goal get the same viewport before both are evaluated, so the blend
			// compares like with like.
			transitionStartValues.screenRect=fullscreen?new Rect(0,0,Screen.width,Screen.height):screenRect;
			currentTransition.goalValues.screenRect=fullscreen?new Rect(0,0,Screen.width,Screen.height):screenRect;
			transitionStartValues.Evaluate();//evaluates the startValues at first for this transition
			currentTransition.goalValues.Evaluate();//evaluates the goalValues second for this transition
			// This can finish the transition (Finish, then Apply, then Reset, then Remove), which
			// clears currentTransition, hence the re-check below.
			currentTransition.Evaluate();//issues time to transition based on their time.
			if(currentTransition!=null&&currentTransition.goalValues!=null){
				// The colour blend uses the linear percent, while the value blend uses the eased
				// transitionPercent.
				currentTransition.ApplyColorBlend(ref blendingColor,currentTransition.percent);
				SetColorBlend(blendingColor);
				CoreCameraValues lerpedValues=CoreCameraValues.Lerp(transitionStartValues,currentTransition.goalValues,currentTransition.transitionPercent,currentTransition.rules);
				// Input is applied to values first, and AdoptValues then overwrites only the
				// rule-enabled groups with the blended ones, so groups the rules exclude still
				// follow input during a transition.
				if(evaluateInput&&!values.ignoreCameraInputManager&&cameraInputManager!=null)values.EvaluateInput(cameraInputManager);
				values.AdoptValues(lerpedValues,currentTransition.rules);
			}
		}else{
			if(evaluateInput&&!values.ignoreCameraInputManager&&cameraInputManager!=null)values.EvaluateInput(cameraInputManager.rotateDelta,cameraInputManager.tiltDelta,cameraInputManager.dragDelta,cameraInputManager.zoomDelta,cameraInputManager.moveDelta,cameraInputManager.resetTiltRequest);
		}
		UpdateCamera();
	}

	void LateUpdate(){
		Evaluate(true);
	}

	public void UpdateCamera(){
		if(instance==null){
			instance=this;
			StaticInit();
		}
		if(storeValuesRequest)StoreValues();
		if(revertChangesRequest)RevertChanges();
		values.screenRect=fullscreen?new Rect(0,0,Screen.width,Screen.height):screenRect;
		
		values.Evaluate();
		transform.rotation=values.rotation;
		transform.position=values.position;
		// The colour blend is looked up lazily among the children, which OnEnable creates.
		if(colorBlend==null)colorBlend=transform.GetComponentInChildren<CoreCameraColorBlend>();
		colorBlend.Update();
		camera.fieldOfView=values.fieldOfView;
		camera.nearClipPlane=values.nearClipPlane;
		camera.farClipPlane=values.farClipPlane; 

		if(cameraUpdateCallbackFunctions!=null)cameraUpdateCallbackFunctions();
	}

	/// <summary>
	/// Resets the camera and its components to the default modes
	/// </summary>
	public void Reset(){
		currentTransition=null;
		RemoveColorBlend();
		values=new CoreCameraValues();
	}

	/// <summary>
	/// Initializes CoreCamera script.
	/// </summary>
	public static void StaticInit(){
		//this registers the current version of this module and creates a script initializer of source modules missed in the scene.
		CoreModuleManager.AddModuleVersion(moduleName,moduleVersion);

		//some initial settings for this component
		//create the singleton object for the Camera
		if(instance==null){
			CoreCamera script=CoreModuleManager.GetOrCreateRootGameObject<CoreCamera>(CoreCamera.moduleName);
			if(script!=null){
				//now get the component reference for this script
				instance=CoreModuleManager.GetOrCreateRootGameObject<CoreCamera>(CoreCamera.moduleName);
			}
		}

		if(instance!=null){
			instance.Init();
		}
	}

	private void Init(){
		OnEnable();
	}

	private void ResetTransform(Transform t){
		t.localPosition=Vector3.zero;
		t.localRotation=Quaternion.identity;
		t.localScale=Vector3.one;
	}

	private void OnEnable(){
		instance=this;
		camera=GetComponent<Camera>();
		// Keeps the background RGB but forces alpha to 1.
		camera.backgroundColor=new Color(GetComponent<Camera>().backgroundColor.r,camera.backgroundColor.g,camera.backgroundColor.b,1);
		
		if(cameraInputManager==null){
			cameraInputManager=gameObject.GetComponent<CoreCameraInputManager>();
		}
		if(cameraInputManager==null){
			cameraInputManager=gameObject.AddComponent<CoreCameraInputManager>();
		}
		if(gameObject.GetComponent<AudioListener>()==null){
			gameObject.AddComponent<AudioListener>();
		}

		// Each child prefab is instantiated only when no child of that name exists, so repeated
		// enables do not duplicate them; the background child keeps its prefab transform.
		if(transform.FindChild("CoreCameraInput")==null){ 
			GameObject inputGameObject = UnityEngine.Object.Instantiate(ResourceSupplier.LoadGameObject("CoreCameraInput")) as GameObject;
			inputGameObject.name="CoreCameraInput";
			inputGameObject.transform.parent=transform;
			ResetTransform(inputGameObject.transform);	
		}	
		
		if(transform.FindChild("CoreCameraBackground")==null){ 
			GameObject backgroundGameObject = UnityEngine.Object.Instantiate(ResourceSupplier.LoadGameObject("CoreCameraBackground")) as GameObject;
			backgroundGameObject.name="CoreCameraBackground";
			backgroundGameObject.transform.parent=transform;
		}
		
		if(transform.FindChild("CoreCameraLight")==null){
			GameObject lightGameObject = UnityEngine.Object.Instantiate(ResourceSupplier.LoadGameObject("CoreCameraLight")) as GameObject;
			lightGameObject.name="CoreCameraLight";
			lightGameObject.transform.parent=transform;
			ResetTransform(lightGameObject.transform);	
		}
		
		if(transform.FindChild("CoreCameraColorBlend")==null){
			GameObject colorBlendGameObject = UnityEngine.Object.Instantiate(ResourceSupplier.LoadGameObject("CoreCameraColorBlend")) as GameObject;
			colorBlendGameObject.name="CoreCameraColorBlend";
			colorBlendGameObject.transform.parent=transform;
			ResetTransform(colorBlendGameObject.transform);	
		}
	}

	
	/// <summary>
	/// With background plus cropping, it shoots once with the background, then again without it,
	/// and crops using both. Without the background, it hides the background object and crops a
	/// single shot if asked. With background and no cropping, it takes one plain shot. The
	/// background's previous active state is restored at the end.
	/// </summary>
	public static Texture2D CreateScreenshot (int width,int height,bool includeBackground,bool cropEmptySpace){
		//get if CoreCamera instance of main camera is available
		if(instance==null||instance.GetComponent<Camera>()==null){Debug.LogError("no CoreCamera instance found");return null;}
		GameObject backgroundGameObject=null;
		bool backgroundGameObjectIsActive=false;
		Texture2D transparentTexture=null;

		if(includeBackground&&cropEmptySpace){//first create Texture if we need to create it with background but crop it later
			transparentTexture=CameraSupplier.CreateScreenshot(width,height,instance.GetComponent<Camera>());
		}

		//for empty areas to be determined, create first only background texture without content 
		if(!includeBackground||cropEmptySpace)
			if(CoreCameraBackground.instance!=null){
				backgroundGameObject=CoreCameraBackground.instance.gameObject;
				backgroundGameObjectIsActive=backgroundGameObject.activeSelf;
				backgroundGameObject.SetActive(false);
			}

		//create the camera shot
		Texture2D screenshotTexture=CameraSupplier.CreateScreenshot(width,height,instance.GetComponent<Camera>());

		//if we need to crop empty space 
		if(cropEmptySpace){
			Texture2D transparentTexture2;
			if(transparentTexture!=null){
				transparentTexture2=TextureSupplier.CropEmptySpace(transparentTexture,screenshotTexture,0.1f);
				UnityEngine.Object.DestroyImmediate(transparentTexture);
			}else{
				transparentTexture2=TextureSupplier.CropEmptySpace(screenshotTexture,0.1f);
			}
			// Intermediate textures are destroyed immediately, so only the returned texture
			// remains.
			UnityEngine.Object.DestroyImmediate(screenshotTexture);
			screenshotTexture=transparentTexture2;
		}

		//reset the activation status of backgound gameobject
		if((!includeBackground||cropEmptySpace)&&backgroundGameObject!=null)backgroundGameObject.SetActive(backgroundGameObjectIsActive);

		return screenshotTexture;
	}

}
