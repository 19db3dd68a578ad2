/*
 * Each frame, scrubs the animator state on layer 0 to normalized time percent and runs the flash
 * sprite sheet at twice that percent.
 */
using UnityEngine;

public class EngineAnimation : MonoBehaviour
{
	public float percent;
	public Animator animator;
	private AnimatorStateInfo engineAnimationState;

	public SpriteSheet flashSpriteSheet;

	void Start()
	{
		engineAnimationState = animator.GetCurrentAnimatorStateInfo(0);
	}

	void Update ()
	{
		animator.Play("Armature|ArmatureAction.001", 0, percent);
		flashSpriteSheet.percent = percent * 2f;
	}
}
