/*
 * Each frame pushes its fade settings to CoreCameraBackground.SetFade, after clamping fadePercent
 * to 0..1 and aspectRatio to at least 0.001. The first enable copies the background defaults, and
 * disabling resets the fade.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CoreCameraBackgroundFader : MonoBehaviour {
	public bool resetToDefaults;
	public Texture texture;
	public Color color;
	public bool autoAspect;
	public float aspectRatio;
	public CoreCameraBackground.FillMode fillMode;
	public Vector2 pivot=new Vector2(0.5f,0.5f);
	public float fadePercent;
	/// <summary>
	/// Serialized so the defaults are copied once per component and later inspector edits survive
	/// reloads.
	/// </summary>
	[HideInInspector,SerializeField]
	private bool gotValues;
	
	private void GetDefaultValues(){
		texture=CoreCameraBackground.defaultTexture;
		color=CoreCameraBackground.defaultColor;
		autoAspect=CoreCameraBackground.defaultAutoAspect;
		aspectRatio=CoreCameraBackground.defaultAspectRatio;
		fillMode=CoreCameraBackground.defaultFillMode;
	}

	private void OnEnable(){
		if(!gotValues){
			GetDefaultValues();
			gotValues=true;
		}
	}

	void OnDisable(){
		CoreCameraBackground.ResetFade();
	}

	void Update () {
		// Works as a one-shot inspector button, cleared on the next Update.
		if(resetToDefaults){
			resetToDefaults=false;
			GetDefaultValues();
		}
		fadePercent=Mathf.Clamp01(fadePercent);
		aspectRatio=Mathf.Max(0.001f,aspectRatio);
		CoreCameraBackground.SetFade(fadePercent,texture,color,fillMode,autoAspect,aspectRatio,pivot);
	}
}
