/*
 * Each frame mirrors its fields onto CoreCameraBackground's static properties, so the most
 * recently updated active setter decides the background. Disabling a setter restores the
 * background defaults. resetToDefaults acts as a one-shot button that re-copies the defaults into
 * the fields.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CoreCameraBackgroundSetter : MonoBehaviour {
	public bool backgroundEnabled=true;
	public Texture texture;
	public Color color=Color.white;
	public CoreCameraBackground.FillMode fillMode;
	public float aspectRatio;
	public bool autoAspect;
	public bool resetToDefaults;
	public Vector2 pivot=new Vector2(0.5f,0.5f);
	[HideInInspector,SerializeField]
	private bool gotValues;
	
	private void GetDefaultValues(){
		texture=CoreCameraBackground.defaultTexture;
		color=CoreCameraBackground.defaultColor;
		autoAspect=CoreCameraBackground.defaultAutoAspect;
		aspectRatio=CoreCameraBackground.defaultAspectRatio;
		fillMode=CoreCameraBackground.defaultFillMode;
	}

	void Awake(){
		// A new setter starts from the background's defaults; a placed one keeps what it was given.
		if(!gotValues){
			gotValues=true;
			GetDefaultValues();
		}
	}

	void OnDisable(){
		CoreCameraBackground.ResetToDefaults();
	}

	void Update () {
		if(resetToDefaults){
			resetToDefaults=false;
			GetDefaultValues();
		}
		// Keeps the ratio positive; for example, 0 becomes 0.001.
		aspectRatio=Mathf.Max(0.001f,aspectRatio);
		// Each property is compared first, so its setter runs only when the value actually
		// changes.
		if(CoreCameraBackground.texture!=texture)CoreCameraBackground.texture=texture;
		if(CoreCameraBackground.color!=color)CoreCameraBackground.color=color;
		if(CoreCameraBackground.backgroundEnabled!=backgroundEnabled)CoreCameraBackground.backgroundEnabled=backgroundEnabled;
		if(CoreCameraBackground.fillMode!=fillMode)CoreCameraBackground.fillMode=fillMode;
		if(CoreCameraBackground.aspectRatio!=aspectRatio)CoreCameraBackground.aspectRatio=aspectRatio;
		if(CoreCameraBackground.autoAspect!=autoAspect)CoreCameraBackground.autoAspect=autoAspect;
		if(CoreCameraBackground.pivot!=pivot)CoreCameraBackground.pivot=pivot;
	}
}
