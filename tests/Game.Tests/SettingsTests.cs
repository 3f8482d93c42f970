using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class SettingsTests : MenuTest
{
    /// <summary>
    /// Reads the input device every frame, as the rider does, and keeps what it gave.
    /// </summary>
    private class InputProbe : MonoBehaviour
    {
        public readonly List<string> Read = new List<string>();

        void Update()
        {
            PlayerInputDevice device = PlayerInput.Device;
            if (device != null)
            {
                Read.Add((device.AxisX + 0f).ToString("0.##", CultureInfo.InvariantCulture) + " " + (device.AxisY + 0f).ToString("0.##", CultureInfo.InvariantCulture) + (device.IsJump ? " jump" : "") + (device.IsSlide ? " slide" : "") + (device.IsGrab ? " grab" : ""));
            }
        }
    }

    private static InputProbe AddProbe()
    {
        return new GameObject("InputProbe").AddComponent<InputProbe>();
    }

    [Fact]
    public void SettingsStoreGraphicsSoundGoreAndTheControlModeWithItsPreview()
    {
        ReachMain();
        Click("Settings");

        Click("[x] enabled");
        Assert.False(GUIMySettings.IsGoreEnabled);
        ClickAt("Slider", "0.75", 0);
        Assert.Equal(0.5f, GUIMySettings.Volume, 2);
        Assert.Equal(0.5f, AudioListener.volume, 2);

        // The control mode cells: buttons, joystick, tilt. A change shows the controls for 1 s.
        ClickAt("Button", "", 1);
        Assert.Equal(ControlModeType.JOYSTICK, GUIMySettings.ControlMode);
        Assert.True(IsDrawn("JoystickThumb"), GUI.Describe());
        Engine.Wait(1.1f);
        Assert.False(IsDrawn("JoystickThumb"));

        // A new quality reloads the menu, which opens on the settings again.
        Click("[ ] Low");
        ReachMenu();
        Assert.Equal(GUIMySettings.QUALITY_LOW, GUIMySettings.Quality);
        Assert.True(IsDrawn("[x] Low"), GUI.Describe());
    }

    [Fact]
    public void ButtonsAndJoystickReadTheFingersOnTheirControls()
    {
        ReachMain();
        Click("Settings");
        // Off the simple layout the pad also has up and down; the pad is bottom left, the
        // action buttons bottom right (80 wide at the size 0.5).
        Click("[x] simple layout");
        InputProbe probe = AddProbe();
        Engine.Tap(40, 360);
        Engine.Tap(90, 300);
        Engine.Tap(750, 400);
        Engine.Tap(750, 310);
        Assert.Equal(new[] { "-1 0", "0 1", "0 0 jump", "0 0 grab" }, probe.Read.FindAll(r => r != "0 0"));

        // The joystick (radius 91 at the size 0.85) gives the finger's offset from its middle,
        // at most one radius long.
        ClickAt("Button", "", 1);
        probe.Read.Clear();
        Engine.Tap(146.5f, 349f);
        Engine.Tap(101f, 303.5f);
        Engine.Tap(15f, 263f);
        Assert.Equal(new[] { "0.5 0", "0 0.5", "-0.71 0.71" }, probe.Read.FindAll(r => r != "0 0"));
    }
}
