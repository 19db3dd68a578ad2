/*
 * A context struct carrying bounds, offset, modifier set and GameObject, followed by modifier
 * enums. MegaModChannel holds one bit flag per channel, from 0x1 to 0x80, and All sets the low 15
 * bits.
 */
using UnityEngine;

public struct MegaModContext
{
	public MegaBox3 bbox;
	public Vector3 Offset;
	public MegaModifiers mod;
  public GameObject go;
}

/// <summary>
/// Flags are combined with |, so Verts | Normals is 0x11.
/// </summary>
public enum MegaModChannel
{
	None	  = 0x00000,
	Verts	  = 0x00001,
	UV		  = 0x00002,
	UV1		  = 0x00004,
	UV2		  = 0x00008,
	Normals	  = 0x00010,
	Tris	  = 0x00020,
	Col		  = 0x00040,
	Selection = 0x00080,
	All 	  = 0x07fff,
}

public enum MegaJobType
{
	Modifier,
	FaceNormalCalc,
	VertexNormalCalc,
	FaceTangentCalc,
	VertexTangentCalc,
}

public enum MegaNormType
{
	Normals,
	Vertices,
	Average
}

public enum MegaNormalMethod
{
	Unity,
	Mega,
}

public enum MegaFallOff
{
	Gauss,
	Linear,
	Point,
}

public enum MegaAxis
{
	X,
	Y,
	Z
}
