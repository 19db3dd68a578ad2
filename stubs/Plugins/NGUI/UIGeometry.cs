// Stand-in for NGUI's UIGeometry: the vertices a widget would draw.
using System.Collections.Generic;
using UnityEngine;

public class UIGeometry
{
	public List<Vector3> verts = new List<Vector3>();
}
