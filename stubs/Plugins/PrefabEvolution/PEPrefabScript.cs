// Stand-in for the PrefabEvolution package's base component: the editor data it holds and the hide switch.
using System.Collections.Generic;
using UnityEngine;

namespace PrefabEvolution
{
	public class PEPrefabScript : MonoBehaviour
	{
		public List<Object> Links = new List<Object>();
		public List<Object> Modifications = new List<Object>();

		/// <summary>Hides or shows the objects inside the prefab instance in the hierarchy.</summary>
		public void SetHideInternalObjects(bool hide)
		{
			foreach (Transform child in transform.GetComponentsInChildren<Transform>(true))
			{
				if (child != transform)
				{
					child.gameObject.hideFlags = hide ? HideFlags.HideInHierarchy : HideFlags.None;
				}
			}
		}
	}
}
