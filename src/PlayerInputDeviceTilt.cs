using UnityEngine;

/// <summary>
/// Tilt steering: tilting the device right or left of its calibrated position steers, tilting its
/// top away speeds up and towards the player brakes. The action buttons are on screen.
/// </summary>
public class PlayerInputDeviceTilt : PlayerInputDeviceTouch
{
    /// <summary>
    /// Axis per g of tilt at sensitivity 0 and 1.
    /// </summary>
    private const float MIN_GAIN = 1f;
    private const float MAX_GAIN = 5f;

    /// <summary>
    /// The acceleration of the device held in its zero position. Kept for the session, so devices
    /// made after a calibration use it.
    /// </summary>
    private static Vector3 s_calibration = new Vector3(0f, -1f, 0f);

    private float m_gain;

    public PlayerInputDeviceTilt()
        : base(GUIMySettings.ButtonControlSize, !GUIMySettings.IsButtonControlOnRight)
    {
        m_gain = Mathf.Lerp(MIN_GAIN, MAX_GAIN, GUIMySettings.TiltSensivity);
    }

    public override float AxisX
    {
        get { return Mathf.Clamp((Input.acceleration.x - s_calibration.x) * m_gain, -1f, 1f); }
    }

    public override float AxisY
    {
        get { return Mathf.Clamp((s_calibration.z - Input.acceleration.z) * m_gain, -1f, 1f); }
    }

    public override void SaveCurrentAsCalibration()
    {
        s_calibration = Input.acceleration;
    }
}
