/*
 * Caches the "don't show welcome screen" flag in a static field. Init loads it from PlayerPrefsX
 * with a default of false, and the setter writes it back only when the value changes.
 */
using UnityEngine;

public class CoreUIPrefs
{
	private static bool _dontShowWelcomeScreenByUser;
	public static bool dontShowWelcomeScreenByUser
	{
		get
		{
			return _dontShowWelcomeScreenByUser;
		}
		set
		{
			if(_dontShowWelcomeScreenByUser != value)
			{
				_dontShowWelcomeScreenByUser = value;
				PlayerPrefsX.SetBool("CoreUIPrefs_dontShowWelcomeScreenByUser", _dontShowWelcomeScreenByUser);
			}
		}
	}
	

	public static void Init () {
		_dontShowWelcomeScreenByUser = PlayerPrefsX.GetBool("CoreUIPrefs_dontShowWelcomeScreenByUser", false);
	}
	
}
