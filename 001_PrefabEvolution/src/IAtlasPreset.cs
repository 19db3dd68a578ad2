/*
 * Interface for objects that supply an array of PBBaseParticleTexture presets.
 */
using UnityEngine;

public interface IAtlasPreset {
	PBBaseParticleTexture[] GetPreset();
}
