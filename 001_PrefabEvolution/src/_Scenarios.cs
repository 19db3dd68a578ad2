/*
 * Static class of empty methods whose names list scenario topics; none of them contains any code.
 */
using UnityEngine;

public static class _Scenarios 
{

	public static void XML_Serialization()
	{
	}
	public static void ModuleCommunicaiton(){}
	public static void Transitions(){}
	public static void ScalingToRect(){}
	public static void NotifyDifferentObjects(){}
	public static void SceneManagement(){}
	public static void UIObject(){}
	public static void Infobox(){}

	
}
