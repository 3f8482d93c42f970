/*
 * Keeps player preferences as static properties that read and write persistent values through
 * DatabaseDeprecated.Instance, each getter supplying a default when nothing is stored. Quality and
 * screen resolution are stored as floats and turned back into ints by adding 0.01 before
 * truncating. The two volume setters also push the value straight to the audio system, so a change
 * is heard at once; every other setter only persists. The QUALITY_* and SCREEN_* constants name
 * the integer levels those two settings hold.
 */
using UnityEngine;

public class GUIMySettings
{
    /// <summary>
    /// Levels for Quality; the setter stores any int it gets and does not check this 0 to 2 range.
    /// </summary>
    public const int QUALITY_LOW = 0;
    public const int QUALITY_MEDIUM = 1;
    public const int QUALITY_HIGH = 2;

    /// <summary>
    /// Levels for ScreenResolution; SCREEN_MED matches the getter's default of 1.0.
    /// </summary>
    public const int SCREEN_LOW = 0;
    public const int SCREEN_MED = 1;
    public const int SCREEN_HIGH = 2;

    public static int ScreenResolution
    {
        set
        {
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.RESOLUTION, value);
        }

        get
        {
            // Adding 0.01 before the cast absorbs float rounding, e.g. a stored 1.999 becomes
            // 2.009 and truncates to 2. With nothing stored, the default 1.0 gives SCREEN_MED.
            return (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.RESOLUTION, 1.0f) + 0.01f);
        }
    }

    public static int Quality
    {
        set
        {

            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.QUALITY, value);

        }

        get
        {
            // With nothing stored, the default comes from DatabaseHelper.GetInitialQuality(); the
            // result is then truncated with the same 0.01 nudge as ScreenResolution.
            return (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.QUALITY, DatabaseHelper.GetInitialQuality()) + 0.01f);
        }
    }

    public static float Volume
    {
        set
        {
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.GENERAL_VOLUME, value);
            // Applied to Unity's global listener immediately, in addition to being stored.
            AudioListener.volume = value;
        }

        get
        {
            return DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.GENERAL_VOLUME, 0.75f);
        }
    }
    /// <summary>
    /// Is the volume for music
    /// </summary>
    public static float VolumeMusic
    {
        set
        {
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.GENERAL_VOLUME_MUSIC, value);
            // Also passed to the music player, so music that is already playing follows the new
            // value at once.
            MusicPlayer.Instance.Volume = value;
        }

        get
        {
            return DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.GENERAL_VOLUME_MUSIC, 0.4f);
        }
    }

    public static bool IsGoreEnabled
    {
        set
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_GORE_ENABLED, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_GORE_ENABLED, true);
        }
    }

    public static bool IsShadowsEnabled
    {
        set
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_SHADOWS_ENABLED, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_SHADOWS_ENABLED, true);
        }
    }

    public static float TiltSensivity
    {
        set
        {
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.TILT_SENSIVITY, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.TILT_SENSIVITY, 0.5f);
        }
    }

    public static float JoystickControlSize
    {
        set
        {
            // Stored under the TOUCH_SENSIVITY key, so any code reading that key gets this size
            // value.
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.TOUCH_SENSIVITY, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.TOUCH_SENSIVITY, 0.85f);
        }
    }

    public static float ButtonControlSize
    {
        set
        {
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.BUTTON_CONTROL_SIZE, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.BUTTON_CONTROL_SIZE, 0.5f);
        }
    }

    public static bool IsButtonControlOnRight
    {
        set
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_BUTTON_CONTROL_ON_RIGHT, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_BUTTON_CONTROL_ON_RIGHT, false);
        }
    }

    public static bool IsButtonControlSimple
    {
        set
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_BUTTON_CONTROL_SIMPLE, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_BUTTON_CONTROL_SIMPLE, true);
        }
    }

    public static bool IsJoystickControlOnRight
    {
        set
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_JOYSTICK_CONTROL_ON_RIGHT, value);
        }

        get
        {
            return DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_JOYSTICK_CONTROL_ON_RIGHT, false);
        }
    }

    public static ControlModeType ControlMode
    {
        set
        {
            // Stored as the enum's underlying int so that GetInt can read it back.
            DatabaseDeprecated.Instance.SetInt(DatabaseDeprecated.Variable.CTRL_MODE, (int)value);
        }

        get
        {
            // With no stored value, the cast of 0 yields whichever ControlModeType member has the
            // value 0.
            var defaultMode = 0;
            return (ControlModeType)DatabaseDeprecated.Instance.GetInt(DatabaseDeprecated.Variable.CTRL_MODE, defaultMode);
        }
    }
};
