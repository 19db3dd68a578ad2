/*
 * Pool entry: billboard, triangle index offset, barycentric weights, absolute death time.
 */
using UnityEngine;

[System.Serializable]
class ParticleStateX_BLI
{
	public Billboard billboard;
	public int triangleIdx;
	public Vector2 bary;
	public float elapsedTime;
	public float lifeTime;
}
