using UnityEngine;

[ExecuteInEditMode]
public class GrowUV : MonoBehaviour {
	public SqzeezePreview preview;
	public Renderer uvRenderer;
	
	private Vector2 tempUV=Vector2.zero;	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(preview!=null && uvRenderer!=null) {
			// Writes the shared material, so every renderer using it is affected, also in edit
			// mode.
			tempUV.x = 40;
			// At progress 0 the vertical scale is 0, so the texture is stretched across the whole
			// height.
			tempUV.y = 40 * preview.progress;
			uvRenderer.sharedMaterial.mainTextureScale=tempUV;	
			uvRenderer.sharedMaterial.SetTextureScale("_BumpMap", tempUV);		
		}
	}
}
