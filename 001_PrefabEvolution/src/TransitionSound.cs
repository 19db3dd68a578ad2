/*
 * Plays a transition curve as sound: OnAudioFilterRead steps a wrapping phase through the curve
 * set on the TransitionCreator of the same object and writes each value as a sample.
 */
using UnityEngine;

public class TransitionSound : MonoBehaviour {
	
	TransitionCreator transitionCreator;
	
	float position;
	
	public float waveLength = 200;
	
	void Awake () {
		transitionCreator = GetComponent<TransitionCreator>();
		if (GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
			
		}
	}
	
	public void OnAudioFilterRead(float[] data, int channels) {
		
		int type = transitionCreator.type;
		int ease = transitionCreator.ease;
		int multi = transitionCreator.multi;
		
		float customValue1 = 0f;
		float customValue2 = 0f;
		switch (type) {
			// elastic
			case 9:
				customValue1 = transitionCreator.elasticPeriod;
				customValue2 = transitionCreator.elasticAmplitude;
				break;
			// back
			case 10:
				customValue1 = transitionCreator.backOvershoot;
				break;
			// power
			case 12:
				customValue1 = transitionCreator.pow;
				Debug.Log(customValue1);
				break;
		}
		
		// A waveLength of 200 gives a phase step of 0.005, so one cycle spans 200 buffer entries,
		// interleaved across channels.
		float inc = (1.0f / waveLength);
		int i = 0;
		while (i < data.Length) {
 			
			position = (position + inc) % 1.0f;
 			
			// Maps a curve value of 0 to -1 and 1 to 1.
			data[i] = (Transition.Calc(type, ease, position, multi, new float[] { customValue1, customValue2}) * 2 - 1);


			i++;
 		}
	}
}
