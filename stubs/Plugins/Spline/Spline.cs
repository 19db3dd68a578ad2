// Stand-in for the Spline package's Spline: a Catmull-Rom curve through its nodes' world positions, parameter 0..1 by arc length.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	// Empty: the children that carry a SplineControlNode (all children if none does), in child order.
	public Transform[] splineNodesTransform;
	public bool autoClose;

	const int Samples = 24;

	// The curve as last built; rebuilt when a node moves. Arrays are replaced, never written in place.
	Vector3[] points = new Vector3[0];
	Quaternion[] rotations = new Quaternion[0];
	bool closed;
	float[] lengths = { 0f };

	public float splineLength { get { Refresh(); return lengths[lengths.Length - 1]; } }

	public void UpdateSplineNodes()
	{
		Build(Nodes());
	}

	public Vector3 GetPositionOnSpline(float param)
	{
		Refresh();
		if (points.Length == 0) return transform.position;
		int seg; float u;
		Locate(param, out seg, out u);
		return Point(seg, u);
	}

	// Past either end of an open spline the position goes on straight along the end's tangent.
	public Vector3 GetPositionOnSplineWithOverflow(float param)
	{
		Refresh();
		if (closed || points.Length < 2 || (param >= 0f && param <= 1f)) return GetPositionOnSpline(param);
		float end = param < 0f ? 0f : 1f;
		return GetPositionOnSpline(end) + Tangent(end).normalized * ((param - end) * splineLength);
	}

	// Forward along the tangent, up from the nodes' up axes.
	public Quaternion GetOrientationOnSpline(float param)
	{
		Refresh();
		if (points.Length == 0) return transform.rotation;
		int seg; float u;
		Locate(param, out seg, out u);
		Quaternion nodes = Quaternion.Slerp(rotations[seg], rotations[(seg + 1) % rotations.Length], u);
		Vector3 tangent = Derivative(seg, u);
		return tangent.sqrMagnitude < 1e-12f ? nodes : Quaternion.LookRotation(tangent, nodes * Vector3.up);
	}

	Vector3 Tangent(float param)
	{
		int seg; float u;
		Locate(param, out seg, out u);
		return Derivative(seg, u);
	}

	List<Transform> Nodes()
	{
		List<Transform> nodes = new List<Transform>();
		if (splineNodesTransform != null && splineNodesTransform.Length > 0)
		{
			foreach (Transform t in splineNodesTransform) if (t != null) nodes.Add(t);
			return nodes;
		}
		foreach (Transform t in transform) if (t.GetComponent<SplineControlNode>() != null) nodes.Add(t);
		if (nodes.Count == 0) foreach (Transform t in transform) nodes.Add(t);
		return nodes;
	}

	void Refresh()
	{
		List<Transform> nodes = Nodes();
		bool same = nodes.Count == points.Length && autoClose == closed;
		for (int i = 0; same && i < nodes.Count; i++)
			same = nodes[i].position.Equals(points[i]) && nodes[i].rotation.Equals(rotations[i]);
		if (!same) Build(nodes);
	}

	void Build(List<Transform> nodes)
	{
		Vector3[] p = new Vector3[nodes.Count];
		Quaternion[] r = new Quaternion[nodes.Count];
		for (int i = 0; i < p.Length; i++) { p[i] = nodes[i].position; r[i] = nodes[i].rotation; }
		points = p;
		rotations = r;
		closed = autoClose;
		float[] l = new float[Segments * Samples + 1];
		for (int seg = 0, k = 1; seg < Segments; seg++)
		{
			Vector3 last = Point(seg, 0f);
			for (int s = 1; s <= Samples; s++, k++)
			{
				Vector3 next = Point(seg, (float)s / Samples);
				l[k] = l[k - 1] + Vector3.Distance(last, next);
				last = next;
			}
		}
		lengths = l;
	}

	int Segments { get { return points.Length < 2 ? 0 : closed ? points.Length : points.Length - 1; } }

	// Finds the segment and its local parameter u (0..1) at the fraction param of the length.
	void Locate(float param, out int seg, out float u)
	{
		param = closed ? param - Mathf.Floor(param) : Mathf.Clamp01(param);
		int segments = Segments;
		if (segments == 0) { seg = 0; u = 0f; return; }
		float total = lengths[lengths.Length - 1];
		float sample;
		if (total <= 0f) sample = param * segments * Samples;
		else
		{
			float d = param * total;
			int lo = 0, hi = lengths.Length - 2;
			while (lo < hi)
			{
				int mid = (lo + hi + 1) / 2;
				if (lengths[mid] <= d) lo = mid; else hi = mid - 1;
			}
			float span = lengths[lo + 1] - lengths[lo];
			sample = lo + (span > 0f ? Mathf.Clamp01((d - lengths[lo]) / span) : 0f);
		}
		seg = Math.Min((int)(sample / Samples), segments - 1);
		u = Mathf.Clamp01(sample / Samples - seg);
	}

	// Node i; an open spline's ends are mirrored so the curve leaves them straight towards their neighbours.
	Vector3 P(int i)
	{
		int n = points.Length;
		if (closed) return points[((i % n) + n) % n];
		if (i < 0) return 2f * points[0] - points[1];
		if (i >= n) return 2f * points[n - 1] - points[n - 2];
		return points[i];
	}

	// Uniform Catmull-Rom: p(u) = 0.5 (2 p1 + (p2 - p0) u + (2 p0 - 5 p1 + 4 p2 - p3) u^2 + (3 p1 - p0 - 3 p2 + p3) u^3).
	Vector3 Point(int seg, float u)
	{
		if (points.Length == 1) return points[0];
		Vector3 p0 = P(seg - 1), p1 = P(seg), p2 = P(seg + 1), p3 = P(seg + 2);
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	Vector3 Derivative(int seg, float u)
	{
		if (points.Length < 2) return Vector3.zero;
		Vector3 p0 = P(seg - 1), p1 = P(seg), p2 = P(seg + 1), p3 = P(seg + 2);
		return 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * u) + (3f * p1 - p0 - 3f * p2 + p3) * (3f * u * u));
	}
}
