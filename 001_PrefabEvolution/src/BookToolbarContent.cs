/*
 * Base toolbar panel that shows and hides by toggling its GameObject.
 */
using UnityEngine;

public class BookToolbarContent : MonoBehaviour {

	public virtual void Show() {
		gameObject.SetActive(true);
	}
	
	public virtual void Hide() {
		gameObject.SetActive(false);
	}

}
