/*
 * Enum that chooses between the Tga and Jpg image formats.
 */
using UnityEngine;

public enum IMGFormat {
	Tga,
	Jpg
}
