/*
 * Exposes display, audio, gore and sensitivity options as static properties backed by Database,
 * each with its own default when nothing is stored. Resolution and quality are integers kept as
 * floats, and the volume setters also apply the new level at once.
 */
using UnityEngine;

public class GUISettings
{
	/// <summary>
	/// Adding 0.01 before truncating keeps a stored value a hair below a whole number, such as
	/// 1.9999, from dropping to 1.
	/// </summary>
	public static int ScreenResolution {
		get { return (int)(Database.Instance.GetFloat(Database.Variable.RESOLUTION, 1.0f) + 0.01f); }
		set { Database.Instance.SetFloat(Database.Variable.RESOLUTION, value); }
	}
	
	public static int Quality {
		// The default comes from DatabaseHelper.GetInitialQuality while no quality is stored.
		get { return (int)(Database.Instance.GetFloat(Database.Variable.QUALITY, DatabaseHelper.GetInitialQuality()) + 0.01f); }
		set { Database.Instance.SetFloat(Database.Variable.QUALITY, value); }
	}
	
	public static float Volume {
		get { return Database.Instance.GetFloat(Database.Variable.GENERAL_VOLUME, 0.75f); }
		set { 
			// The listener volume is set even when Database skips storing an unchanged value.
			Database.Instance.SetFloat(Database.Variable.GENERAL_VOLUME, value);
			AudioListener.volume = value;
		}
	}
	
	public static float VolumeMusic {
		get { return Database.Instance.GetFloat(Database.Variable.GENERAL_VOLUME_MUSIC, 0.40f); }
		set { 
			Database.Instance.SetFloat(Database.Variable.GENERAL_VOLUME_MUSIC, value);
			MusicPlayer.Instance.Volume = value;
		}
	}
	
	public static bool IsGoreEnabled {
		get { return Database.Instance.GetBool(Database.Variable.IS_GORE_ENABLED, true); }
		set { Database.Instance.SetBool(Database.Variable.IS_GORE_ENABLED, value); }
	}
	
	public static float TiltSensivity {
		get { return Database.Instance.GetFloat(Database.Variable.TILT_SENSIVITY, 0.5f); }
		set { Database.Instance.SetFloat(Database.Variable.TILT_SENSIVITY, value); }
	}
	
	public static float TouchSensivity {
		get { return Database.Instance.GetFloat(Database.Variable.TOUCH_SENSIVITY, 0.85f); }
		set { Database.Instance.SetFloat(Database.Variable.TOUCH_SENSIVITY, value); }
	}
}
