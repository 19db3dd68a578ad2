// Stand-in for NGUI's UIRoot: the top of a UI, holding the height in UI units that the screen's height is shown as.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return Mathf.Max(2, manualHeight); } }
}
