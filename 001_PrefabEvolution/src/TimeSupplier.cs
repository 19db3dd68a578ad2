using UnityEngine;

/// <summary>
/// A timer over a duration. It starts the first time percent is read or set, not when it is
/// created, so a timer made early can wait until its animation is due.
/// </summary>
public class TimeSupplier {
	private float duration;
	private bool useTimeScale;
	private float delay;

	private bool started;
	private float startTime;
	// Seconds already counted at startTime; negative while a delay is still to run.
	private float startElapsed;

	/// <summary>
	/// useTimeScale false counts real time (Time.unscaledTime), so UI animations run while the game
	/// is paused. delay is the seconds the timer waits at 0 after it starts.
	/// </summary>
	public TimeSupplier(float duration, bool useTimeScale, float delay) {
		this.duration = duration;
		this.useTimeScale = useTimeScale;
		this.delay = delay;
	}

	private float now {
		get { return useTimeScale ? Time.time : Time.unscaledTime; }
	}

	/// <summary>
	/// 0..1 over the duration, exactly 1 once it has run out (a duration of 0 gives 1 at once).
	/// Setting it starts the timer at that point, skipping any delay left.
	/// </summary>
	public float percent {
		get {
			if(!started) {
				Start(-delay);
			}
			float elapsed = startElapsed + (now - startTime);
			if(duration <= 0f) {
				return elapsed >= 0f ? 1f : 0f;
			}
			return Mathf.Clamp01(elapsed / duration);
		}
		set {
			Start(Mathf.Clamp01(value) * Mathf.Max(0f, duration));
		}
	}

	/// <summary>
	/// True from the start until Reset, also after the end, so the frame that reaches 1 is seen.
	/// </summary>
	public bool isRunning {
		get { return started; }
	}

	/// <summary>
	/// Back to the state after construction: stopped, and started again by the next percent.
	/// </summary>
	public void Reset() {
		started = false;
	}

	private void Start(float elapsed) {
		started = true;
		startTime = now;
		startElapsed = elapsed;
	}
}
