/*
 * Enums that grade debug messages by kind and by importance, from NONE to EXTREME.
 */
using UnityEngine;
using UnityEngine.UI;

public enum DebugType {
	NEUTRAL,
	INFO,
	WARNING,
	ERROR,
	TRY,
	SUCCESS,
	FAIL
}

public enum DebugImportance {
	NONE,
	LOW,
	MEDIUM,
	HIGH,
	EXTREME
}
