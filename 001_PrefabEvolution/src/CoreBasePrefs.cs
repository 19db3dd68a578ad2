/*
 * Static global flags for pause, mute, fast forward and time scale. Each setter acts only when the
 * value actually changes: the time-related ones recompute Time.timeScale, and mute is saved
 * through PlayerPrefsX.
 */
using UnityEngine;

public class CoreBasePrefs
{
	static bool _applicationPaused;
	public static bool applicationPaused
	{
		get
		{
            return _applicationPaused;
		}
		set 
		{
            Debug.Log(value);

			if (_applicationPaused != value)
			{
				_applicationPaused = value;
				UpdateTimeScale();
			}
		}
	}

	static bool _soundMuted;
	public static bool soundMuted
	{
		get
		{
			return _soundMuted;
		}
		set
		{
			if (_soundMuted != value)
			{
				_soundMuted = value;
				PlayerPrefsX.SetBool("CoreBasePrefs_soundMuted", _soundMuted);
			}
		}
	}

	static bool _fastForward;
	public static bool fastForward
	{
		get
		{
			return _fastForward;
		}
		set 
		{
			if (_fastForward != value)
			{
				_fastForward = value;
				UpdateTimeScale();
			}
		}
	}

	static float _timeScale = 1f;
	public static float timeScale
	{
		get
		{
			return _timeScale;
		}
		set
		{
			if (_timeScale != value)
			{
				_timeScale = value;
				UpdateTimeScale();
			}
		}
	}

	static void UpdateTimeScale()
	{
		// Pause overrides everything: timeScale 0.5 with fast forward gives 0.5*4=2, but while
		// paused the result is 0.
		Time.timeScale = _applicationPaused ? 0 : (_timeScale * (_fastForward ? 4f : 1f));
	}

	/// <summary>
	/// Only the mute flag is loaded, and it is written to the field directly, so the setter does
	/// not save it back; the other values start at their defaults each run.
	/// </summary>
	public static void Init()
	{
		_soundMuted = PlayerPrefsX.GetBool("CoreBasePrefs_soundMuted");
	}
}
