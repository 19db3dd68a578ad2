// Stand-in for NGUI's UICenterOnChild: on Recenter, springs the parent scroll view so the child nearest the panel's centre sits in the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength;
	public float nextPageThreshold;

	protected UIScrollView mScrollView;

	public void Recenter()
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView == null || mScrollView.panel == null) return;
		Vector3[] corners = mScrollView.panel.worldCorners;
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - panelCenter).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		CenterOn(closest, panelCenter);
	}

	// The offset from the centre to the target, in the panel's space and along the directions the view moves, is sprung away.
	public virtual void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target == null || mScrollView == null || mScrollView.panel == null) return;
		Transform panelTrans = mScrollView.panel.cachedTransform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
		if (!mScrollView.canMoveHorizontally) offset.x = 0f;
		if (!mScrollView.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		mScrollView.currentMomentum = Vector3.zero;
		SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - offset, springStrength);
	}
}
