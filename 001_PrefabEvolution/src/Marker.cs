using UnityEngine;

/// <summary>
/// The older marker component; CoreMarker takes over its term id and removes it.
/// </summary>
public class Marker : MonoBehaviour
{
	public string xmlID;
}
