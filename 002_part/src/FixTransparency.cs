using UnityEngine;

//put this onto one of your static objects, then drag the objects
//which should be transparent into the array which automatically appears
//when attaching this script to a gameObject
[System.Serializable]
public class FixTransparency : MonoBehaviour
{
	public int renderQueue=4000;
	public GameObject[] objects;
	private int i;
				
	public virtual void Awake ()
	{
		
	}
	
	public virtual void Start ()
	{
		// Reading .material gives each renderer its own material instance, so the queue change
		// stays off the shared material; null slots are skipped.
		for(i=objects.Length-1;i>=0;i--)	if(objects[i] != null)	objects[i].GetComponent<Renderer>().material.renderQueue = renderQueue;
	}
}
