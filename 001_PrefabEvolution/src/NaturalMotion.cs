/*
 * Makes a transform drift slowly around its base pose, moving on three axes that each keep their
 * own timer. Each axis picks a random goal in [-1, 1] and a random duration, then eases from its
 * current value to that goal. The rotation follows the motion, and it goes to this object or to
 * targetTransform.
 */
using System;

using UnityEngine;

public class NaturalMotion : MonoBehaviour
{
    public Transform targetTransform;
    public bool useTimeScale;
    /// <summary>
    /// Current offset per axis in [-1, 1], used as the start of the next segment so motion stays
    /// continuous.
    /// </summary>
    private Vector3 naturalMotionPosition;
    private Vector3 naturalMotionRotation;
    public Vector3 basePosition;
    public Vector3 baseEulerAngles;
    private Vector3 goal = Vector3.zero;
    private Vector3 start = Vector3.zero;
    /// <summary>
    /// Duration and actualTime start at zero, so on the first Update every axis passes its check
    /// and picks its first goal.
    /// </summary>
    private Vector3 duration = Vector3.zero;
    private Vector3 actualTime = Vector3.zero;
    public bool applyToSelf = true;
    public float minChangeDuration = 2f;
    public float maxChangeDuration = 3f;
    public Vector3 radius = Vector3.one;
    public Vector3 rotationStrength = Vector3.one * 10f;

    public void Start()
    {
        this.basePosition = base.transform.localPosition;
        this.baseEulerAngles = base.transform.localEulerAngles;
    }

    public void Update()
    {
        // With useTimeScale true the motion follows scaled time; otherwise it runs on unscaled
        // time.
        this.actualTime += (this.useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime) * Vector3.one;
        if (this.actualTime.x >= this.duration.x)
        {
            this.actualTime.x = 0f;
            this.duration.x = UnityEngine.Random.Range(this.minChangeDuration, this.maxChangeDuration);
            this.start.x = this.naturalMotionPosition.x;
            this.goal.x = UnityEngine.Random.Range(-1f, 1f);
        }
        if (this.actualTime.y >= this.duration.y)
        {
            this.actualTime.y = 0f;
            this.duration.y = UnityEngine.Random.Range(this.minChangeDuration, this.maxChangeDuration);
            this.start.y = this.naturalMotionPosition.y;
            this.goal.y = UnityEngine.Random.Range(-1f, 1f);
        }
        if (this.actualTime.z >= this.duration.z)
        {
            this.actualTime.z = 0f;
            this.duration.z = UnityEngine.Random.Range(this.minChangeDuration, this.maxChangeDuration);
            this.start.z = this.naturalMotionPosition.z;
            this.goal.z = UnityEngine.Random.Range(-1f, 1f);
        }
        // The progress ratio actualTime / duration eases each axis from start to goal.
        this.naturalMotionPosition.x = Mathf.Lerp(this.start.x, this.goal.x, Transition.Calc(2, 2, this.actualTime.x / this.duration.x));
        this.naturalMotionPosition.y = Mathf.Lerp(this.start.y, this.goal.y, Transition.Calc(2, 2, this.actualTime.y / this.duration.y));
        this.naturalMotionPosition.z = Mathf.Lerp(this.start.z, this.goal.z, Transition.Calc(2, 2, this.actualTime.z / this.duration.z));
        // The axes cross over: X rotation comes from z motion, Y from y, and Z from x, and Z alone
        // uses a positive strength. The sign is -1 when start is below goal, so start.x -0.5 to
        // goal.x 0.5 with strength 10 gives the Calc value times -10 before the positive factor.
        this.naturalMotionRotation = new Vector3(Transition.Calc(2, 2, this.actualTime.z / this.duration.z, 1) * (this.start.z < this.goal.z ? -1f : 1f) * Mathf.Abs(this.start.z - this.goal.z) * -this.rotationStrength.z, Transition.Calc(2, 2, this.actualTime.y / this.duration.y, 1) * (this.start.y < this.goal.y ? -1f : 1f) * Mathf.Abs(this.start.y - this.goal.y) * -this.rotationStrength.y, Transition.Calc(2, 2, this.actualTime.x / this.duration.x, 1) * (this.start.x < this.goal.x ? -1f : 1f) * Mathf.Abs(this.start.x - this.goal.x) * this.rotationStrength.x);
        if (this.applyToSelf)
        {
            // Radius scales the offset only here; the target branch below adds the raw [-1, 1]
            // offset.
            base.transform.localPosition = this.basePosition + new Vector3(this.naturalMotionPosition.x * this.radius.x, this.naturalMotionPosition.y * this.radius.y, this.naturalMotionPosition.z * this.radius.z);
            base.transform.localEulerAngles = this.baseEulerAngles + this.naturalMotionRotation;
        }
        else
        {
            if (!(this.targetTransform == null))
            {
                // BasePosition and baseEulerAngles come from this object's own transform in Start,
                // even when they are applied to targetTransform.
                this.targetTransform.localPosition = this.basePosition + this.naturalMotionPosition;
                this.targetTransform.localEulerAngles = this.baseEulerAngles + this.naturalMotionRotation;
            }
        }
    }
}
