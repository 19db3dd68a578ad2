// Stand-in for NGUI's UIDrawCall: only its Clipping kinds, which panels hold; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip, ConstrainButDontClip }
}
