// Stand-in for NGUI's UIProgressBar: holds a value from 0 to 1 and an alpha; nothing is drawn. A change
// of the value calls onChange (the calls that a prefab names).
using UnityEngine;
using UnityEngine.Events;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	[SerializeField] float mAlpha = 1f;

	public UnityEvent onChange = new UnityEvent();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			onChange.Invoke();
		}
	}
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
