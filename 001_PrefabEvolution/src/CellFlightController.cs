/*
 * Turns on scene-wide exponential fog with a fixed colour and density when the scene starts, and
 * does not restore the previous settings afterwards.
 */
using UnityEngine;

public class CellFlightController : CoreSceneController {
	override protected void Start () {
		base.Start();
		RenderSettings.fog = true;
		RenderSettings.fogColor = new Color(60f/255f,37f/255f,33f/255f,1);
		RenderSettings.fogDensity = 0.001f;
		RenderSettings.fogStartDistance = 500;
		RenderSettings.fogEndDistance = 1100;
		RenderSettings.fogMode = FogMode.Exponential;
	}
}
