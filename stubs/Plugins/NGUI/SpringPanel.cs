// Stand-in for NGUI's SpringPanel: eases a panel's position toward a target each frame, moving its clip offset the other way so the visible region stays put.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f * 0.01f)
		{
			after = target;
			enabled = false;
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(after - before);
		else
		{
			t.localPosition = after;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		}
	}
}
