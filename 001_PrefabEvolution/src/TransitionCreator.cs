using UnityEngine;

/// <summary>
/// Holds inspector values only: TransitionSound reads type, ease, multi and the elastic, back and
/// power parameters from it.
/// </summary>
public class TransitionCreator : MonoBehaviour {
	public bool simple = true;
	public int type;
	public float changeValue = 1f;
	public float duration = 1f;
	
	public int ease;
	public int multi;
	
	public float startValue;
	public bool useElasticParams;
	public float elasticAmplitude;
	public float elasticPeriod = 0.3f;
	
	public bool useBackParams;
	public float backOvershoot;
	
	public float pow;
}
