using UnityEngine;

public class SplineNodeMorph : MonoBehaviour
{
	private Vector3 localStartPosition;
	public Vector3 localMorphDestination;
	public MegaMorph megaMorph;
	public int channel;
	
	// Use this for initialization
	void Start ()
	{
		localStartPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The divide by 100 turns the channel percent into a 0–1 factor for a straight line
		// between start and destination.
		float p = megaMorph.GetPercent (channel) / 100;		
		transform.localPosition = localStartPosition * (1 - p) + localMorphDestination * p; 
	}
}
