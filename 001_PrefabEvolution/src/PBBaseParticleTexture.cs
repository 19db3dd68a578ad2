using UnityEngine;

/// <summary>
/// One particle image: the part of the billboard material's texture (an atlas) it takes, in
/// texture coordinates.
/// </summary>
[System.Serializable]
public class PBBaseParticleTexture {
	public Rect uvRect = new Rect(0, 0, 1, 1);
}
