using UnityEngine;

/// <summary>
/// Owns the input device of the control mode chosen in the settings.
/// </summary>
public static class PlayerInput
{
    private static PlayerInputDevice s_device;

    public static PlayerInputDevice Device
    {
        get { return s_device; }
    }

    public static void Create()
    {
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
