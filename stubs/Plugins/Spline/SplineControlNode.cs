// Stand-in for the Spline package's SplineControlNode: marks a child of a Spline as one of its nodes.
using UnityEngine;

public class SplineControlNode : MonoBehaviour
{
}
