// Stand-in for the PrefabEvolution package's base component: the editor data it holds; hiding its inner objects is an editor matter.
using System.Collections.Generic;
using UnityEngine;

namespace PrefabEvolution
{
	public class PEPrefabScript : MonoBehaviour
	{
		public List<Object> Links = new List<Object>();
		public List<Object> Modifications = new List<Object>();

		/// <summary>The editor's context menu hides or shows the prefab's inner objects; no hierarchy is shown here.</summary>
		public void SetHideInternalObjects(bool hide) { }
	}
}
