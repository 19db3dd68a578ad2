/*
 * Holds the text that CoreUIToolTipDisplay shows while this object is hovered.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUITooltip : MonoBehaviour {

	public string text;

}
