using UnityEngine;

/// <summary>
/// Owns the input device of the control mode chosen in the settings. The device is made on the
/// first Create and kept until Destroy, so a settings change takes effect with the next Create.
/// </summary>
public static class PlayerInput
{
    private static PlayerInputDevice s_device;

    /// <summary>
    /// The current device, or null before Create.
    /// </summary>
    public static PlayerInputDevice Device
    {
        get { return s_device; }
    }

    public static void Create()
    {
        if (s_device != null)
        {
            return;
        }
        switch (GUIMySettings.ControlMode)
        {
            case ControlModeType.BUTTONS:
                s_device = new PlayerInputDeviceButtons();
                break;
            case ControlModeType.JOYSTICK:
                s_device = new PlayerInputDeviceJoystick();
                break;
            case ControlModeType.TILT:
                s_device = new PlayerInputDeviceTilt();
                break;
            case ControlModeType.KEYBOARD:
                s_device = new PlayerInputDeviceKeyboard();
                break;
        }
    }

    public static void Destroy()
    {
        s_device = null;
    }

    public static void Draw()
    {
        if (s_device != null)
        {
            s_device.Draw();
        }
    }

    public static void SaveCurrentAsCalibration()
    {
        if (s_device != null)
        {
            s_device.SaveCurrentAsCalibration();
        }
    }
}
