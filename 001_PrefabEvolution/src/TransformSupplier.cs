using UnityEngine;
using UnityEngine.UI;

// Useful extensions for Unity.
public static class TransformSupplier {
	/// <summary>
	/// Gets the or create child.
	/// </summary>
	/// <returns>The or create child.</returns>
	/// <param name="childName">Child name.</param>
	/// <param name="parentGameObject">Parent game object.</param>
	public static GameObject GetOrCreateChild(string childName, GameObject parentGameObject) {
		return GetOrCreateChild (childName, parentGameObject.transform).gameObject;
	}
	
	public static Transform GetOrCreateChild(string childName, Transform parentTransform) {
		// Find checks direct children by name, and a name containing '/' is read as a path.
		Transform t = parentTransform.Find(childName);

		if(t == null) {
			t = new GameObject(childName).transform;
			t.SetParent(parentTransform);
		}

		return t;
	}

	public static void DestroyAllChildren(this Transform t) {
		bool isPlaying = Application.isPlaying;
		// Destroy only takes effect at the end of the frame, so detaching the child first is what
		// drops childCount and lets this loop end.
		while(t.childCount > 0) {
			Transform child = t.GetChild(0);
			if(isPlaying) {
				child.SetParent(null);
				GameObject.Destroy(child.gameObject);
			}
			else {
				// Outside play mode the object is removed at once, which also lowers childCount.
				GameObject.DestroyImmediate(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Transform the transform to the specified parent.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="newParent">New parent.</param>
	/// <param name="resetPosition">If set to <c>true</c> reset position.</param>
	public static void SetParentAndReset(this Transform transform, Transform newParent, bool resetPosition = true, bool resetRotation = true, bool resetScale = true) {
		// SetParent keeps the world pose, so the local values are reset only after reparenting.
		transform.SetParent(newParent);
		if(resetPosition) {
			transform.localPosition = Vector3.zero;
		}
		if(resetRotation) {
			transform.localRotation = Quaternion.identity;
		}
		if(resetScale) {
			transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Gets the childs of the transform.
	/// </summary>
	/// <returns>The childs.</returns>
	/// <param name="transform">Transform.</param>
	public static Transform[] GetChilds(this Transform transform) {
		// This is a snapshot, so later reparenting does not change the array.
		Transform[] childs = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++) {
			childs[i] = transform.GetChild(i);
		}
		return childs;
	}

	/// <summary>
	/// Instantiate and set parent.
	/// </summary>
	/// <returns>The and set parent.</returns>
	/// <param name="transform">Transform.</param>
	/// <param name="setChildActive">If set to <c>true</c> set child active.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T InstantiateAndSetParent<T>(Transform transform, bool setChildActive = false) {
		Transform inst = GameObject.Instantiate(transform) as Transform;
		// The clone starts at the scene root, and reparenting it keeps its world pose. Copying
		// localScale afterwards makes it match the original's local scale under the same parent.
		inst.SetParent(transform.parent);
		inst.localScale = transform.localScale;
		if(setChildActive) {
			inst.gameObject.SetActive(true);
		}
		// Returns whatever GetComponent gives when the clone has no T.
		return inst.GetComponent<T>();
	}

	/// <summary>
	/// Instantiate and set parent.
	/// </summary>
	/// <returns>The and set parent.</returns>
	/// <param name="gameObject">Game object.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T InstantiateAndSetParent<T>(GameObject gameObject) {
		return InstantiateAndSetParent<T>(gameObject.transform);
	}
}
