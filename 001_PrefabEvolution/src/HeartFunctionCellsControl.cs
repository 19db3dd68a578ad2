/*
 * Declares an empty subclass that only inherits CoreSceneController's behaviour.
 */
using UnityEngine;

public class HeartFunctionCellsControl : CoreSceneController
{
}
