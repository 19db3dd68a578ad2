/*
 * Empty MonoBehaviour: Start and Update contain no code.
 */
using UnityEngine;

public class CoreModuleRegistrar :MonoBehaviour
{
	#region monobehaviour

	void Start ()
	{
		
	}
	
	void Update ()
	{
	
	}
	#endregion
}
