/*
 * Enums that pick a camera's position-limit shape and its orbit or fly type.
 */
using UnityEngine;

public enum CoreCameraPositionLimitType {
	SPHERE,
	BOX
}

public enum CoreCameraType {
	ORBIT_RESTRICTED,
	ORBIT_FREE,
	FLY_RESTRICTED,
	FLY_FREE
}
