// Stand-in for NGUI's UIProgressBar: holds a value from 0 to 1 and an alpha; nothing is drawn. A change
// of the value calls onChange (the calls that a prefab names).
using UnityEngine;
using UnityEngine.Events;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float current;
	[SerializeField] float opacity;

	public UnityEvent onChange = new UnityEvent();

	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == current) return;
			current = v;
			onChange.Invoke();
		}
	}
	public float alpha { get { return opacity; } set { opacity = Mathf.Clamp01(value); } }
}
