using UnityEngine;

/// <summary>
/// Keyboard: the arrow keys steer, speed up and brake; Space jumps, Ctrl slides and V grabs (the
/// keys the How To Play window names). Nothing is drawn.
/// </summary>
public class PlayerInputDeviceKeyboard : PlayerInputDevice
{
    public override float AxisX
    {
        get { return (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f); }
    }

    public override float AxisY
    {
        get { return (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f); }
    }

    public override bool IsJump
    {
        get { return Input.GetKey(KeyCode.Space); }
    }

    public override bool IsSlide
    {
        get { return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl); }
    }

    public override bool IsGrab
    {
        get { return Input.GetKey(KeyCode.V); }
    }

    public override void Draw()
    {
    }

    public override void SaveCurrentAsCalibration()
    {
    }
}
