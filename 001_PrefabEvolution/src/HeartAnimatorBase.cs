using UnityEngine;

/// <summary>
/// Shows the heart model at the shared cycle percent and sounds the heart tones when their phase
/// begins. Scenes that move the percent themselves turn the sounds off.
/// </summary>
public class HeartAnimatorBase : MonoBehaviour
{
	public static float globalAnimPercent = 0;
	public static bool globalPlaySounds = true;

	public Animator animator;
	public string animationStateName;
	/// <summary>
	/// One source per heart sound, in the order of HeartPhases.GetSoundPhases.
	/// </summary>
	public AudioSource[] heartSounds;

	private HeartPhase[] soundPhases;
	private float lastPercent;

	protected virtual void Start()
	{
		soundPhases = HeartPhases.GetSoundPhases();
		lastPercent = globalAnimPercent % 1;
	}

	protected virtual void Update()
	{
		float percent = globalAnimPercent % 1;
		if (animator != null)
		{
			animator.Play(animationStateName, 0, percent);
		}
		if (globalPlaySounds && percent != lastPercent)
		{
			for (int i = 0; i < soundPhases.Length && i < heartSounds.Length; i++)
			{
				if (soundPhases[i].IsActive(percent) && !soundPhases[i].IsActive(lastPercent))
				{
					heartSounds[i].Play();
				}
			}
		}
		lastPercent = percent;
	}
}
