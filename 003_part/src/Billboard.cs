/*
 * Holds one camera-facing quad's world position, rotation, size, rotation center and texture-tile
 * index.
 */
using UnityEngine;

[System.Serializable]
public class Billboard {
	public Vector3 pos;
	public float angle;
	public int angleIdx;
	public int billboardIndex;
	public float width;
	public float height;
	public float rotCenterX;
	public float rotCenterY;
}
