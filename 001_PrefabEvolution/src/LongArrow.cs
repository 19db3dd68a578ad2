/*
 * Lays out an arrow's head, optional second head and tail along its local z axis every frame, also
 * in the editor. When both end points are set, the arrow spans the gap between them. Otherwise it
 * uses the fixed length, never shorter than one thickness.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LongArrow : MonoBehaviour {
	public bool					dualHeaded;
	public Transform			head;
	public Transform			head2;
	public Transform			tail;
	public float				length = 4;
	public float				thickness = 1;

	public Transform			startPoint;
	public Transform			endPoint;
	public float				distanceToStartPoint;
	public float				distanceToEndPoint;
	public float				pointToPointRotation;

	private Vector3				startPosition;
	private Vector3				endPosition;
	private float				estimatedLength;

	private void Update () {
		if (startPoint!=null && endPoint!=null) {
			// Each end is pulled toward the other by its distance setting, so the arrow stops
			// short of both targets.
			startPosition = startPoint.position+((endPoint.position-startPoint.position).normalized*distanceToStartPoint);
			endPosition = endPoint.position+((startPoint.position-endPoint.position).normalized*distanceToEndPoint);
			transform.position = (startPosition+endPosition)*.5f;
			estimatedLength = Mathf.Max(thickness,Vector3.Distance(startPosition,endPosition));
			transform.LookAt(endPoint);
			transform.Rotate(Vector3.forward,pointToPointRotation);
		} else {
			estimatedLength = Mathf.Max(thickness,length);
		}
		float thicknessHalf = thickness*.5f;
		head.localPosition = new Vector3(0,0,estimatedLength*.5f-thicknessHalf);
		head.localScale = 1000*thickness*Vector3.one;
		head2.localPosition = new Vector3(0,0,-head.localPosition.z);
		head2.localScale = head.localScale;
		head2.gameObject.SetActive(dualHeaded);
		// Example with length 4, thickness 1 and one head: the head sits at z 1.5, and the tail is
		// centred at z -0.5 with depth 4 - 1 + 0.1 = 3.1.
		tail.localPosition = new Vector3(0,0,dualHeaded?0:-thicknessHalf);
		tail.localScale = new Vector3(.72f*thickness,.2f*thickness,estimatedLength-(thickness*(dualHeaded?2:1))+.1f);
	}
}
