/*
 * Adds one link button under this object's RectTransform when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUIAboutInfoboxContent : MonoBehaviour {

	public void Start () {		
		CoreUILayout.CreateLinkButton( "http://eu.sample-site.example/", "http://eu.sample-site.example/", transform as RectTransform);
	}
}
