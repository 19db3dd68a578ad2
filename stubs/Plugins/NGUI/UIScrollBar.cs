// Stand-in for NGUI's UIScrollBar: a slider that also holds the size of its bar, from 0 to 1.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] float share;

	public float barSize { get { return share; } set { share = Mathf.Clamp01(value); } }
}
