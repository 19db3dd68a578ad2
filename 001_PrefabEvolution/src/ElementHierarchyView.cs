/*
 * Copies the active interaction element hierarchy into a public array every frame.
 */
using UnityEngine;

public class ElementHierarchyView : MonoBehaviour {
	
	public BookInteractionElement[] elements;
	
	void Start(){
		
	}
	
	void Update () {
		elements = BookInteractionElement.activeElementHierarchy.ToArray();
	}
}
