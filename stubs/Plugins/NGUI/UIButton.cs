// Stand-in for NGUI's UIButton: enabled means the button's collider is on (the component itself when it has none).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}
}
