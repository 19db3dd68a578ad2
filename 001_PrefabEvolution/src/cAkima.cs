/*
 * Struct holding four float arrays for each of x and y, plus a point count.
 */
using UnityEngine;

public struct cAkima {
	public float[] xA;
	public float[] xB;
	public float[] xC;
	public float[] xD;
	public float[] yA;
	public float[] yB;
	public float[] yC;
	public float[] yD;
	public int _numPoints;
}
