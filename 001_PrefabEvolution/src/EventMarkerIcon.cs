/*
 * Single-member enum for the icon used on event markers.
 */
using UnityEngine;

public enum EventMarkerIcon {
	CAMERA
}
