/*
 * Enums for transition curve type, easing direction and ping-pong behavior.
 */
using UnityEngine;

public enum TransitionType {
	NONE,
	LINEAR,
	QUAD,
	CUBIC,
	QUART,
	QUINT,
	SINE,
	EXPO,
	CIRC,
	ELASTIC,
	BACK,
	BOUNCE,
	POW
}

public enum TransitionEase {
	OUT,
	IN,
	IN_OUT,
	OUT_IN
}

public enum TransitionPingPong {
	NONE,
	MIRROR,
	INVERS
}
