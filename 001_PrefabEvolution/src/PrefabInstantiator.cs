/*
 * Clones a prefab, taken from objectToInstantiate or else loaded from objectPath, and can parent
 * it and set its position, rotation and scale. In play mode Start runs Execute when executeOnStart
 * is set. After cloning, it records the instance and can destroy its own GameObject or only this
 * component, so in that case it runs once. DestroyInstance removes the recorded instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabInstantiator : MonoBehaviour
{
	
	public string objectPath = string.Empty;
	public GameObject objectToInstantiate;
	public bool executeOnStart = true;
	public bool deleteMyGameObjectWhenDone = true;
	public bool deleteMeWhenDone = true;
	public bool setParent = true;
	public Transform parentTransform;
	public bool copyTransformValues = true;
	public Transform transformToCopyFrom;
	public bool usePrefabTransformValues = true;
	public Vector3 position = Vector3.zero;
	public Vector3 eulerAngles = Vector3.zero;
	public Vector3 scale = Vector3.one;
	
	public GameObject instantiatedObject;
	
	
	// Use this for initialization
	void Start ()
	{
		if(Application.isPlaying && executeOnStart)
		{
			Execute();
		}
	}
	
	public GameObject Execute()
	{
		return Execute<Transform>().gameObject;
	}
	
	public T Execute<T>()
	{
		GameObject gameObject = objectToInstantiate == null ? ResourceSupplier.LoadGameObject(objectPath) : objectToInstantiate;

		if(gameObject != null)
		{
			Transform t = Instantiate(gameObject.transform) as Transform;
			if(setParent)
			{
				// With no parentTransform, the clone becomes a sibling of this object.
				t.SetParent(parentTransform != null ? parentTransform : transform.parent);
			}
			if(copyTransformValues)
			{
				t.position = transformToCopyFrom.position;
				t.rotation = transformToCopyFrom.rotation;
				// When copying from the parent itself, local scale is set to one so the parent's
				// scale is not applied twice.
				if(transformToCopyFrom == parentTransform)
				{
                    t.localScale = Vector3.one;
				}
				else
				{
					t.localScale = transformToCopyFrom.localScale;
				}
			}
			else if(!usePrefabTransformValues)
			{
				t.position = position;
				t.rotation = Quaternion.Euler(eulerAngles);
				t.localScale = scale;
			}
			// In edit mode the instance is not recorded and nothing is destroyed, so
			// DestroyInstance does nothing there.
			if(Application.isPlaying)
			{
				instantiatedObject = t.gameObject;
				
				if(deleteMyGameObjectWhenDone)
				{
					Destroy(base.gameObject);
				}
				else if(deleteMeWhenDone)
				{
					Destroy(this);
				}
            }
			return t.GetComponent<T>();
		}
		Debug.LogError("Object with path \" " + objectPath + "\" not found in Resources");
		return default(T);
	}
	
	private void OnEnable()
	{
		if(this.transformToCopyFrom == null)
		{
			// Defaults the copy source to this object, so copyTransformValues places the clone
			// where the instantiator is.
			this.transformToCopyFrom = this.transform;
		}
	}
	
	public void DestroyInstance()
	{
		if(instantiatedObject != null)
		{
			Destroy(instantiatedObject);
		}
	}
}
