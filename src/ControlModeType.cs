/// <summary>
/// Four control modes, with BUTTONS explicitly 0 and KEYBOARD 3.
/// </summary>
public enum ControlModeType
{
	BUTTONS = 0,
	JOYSTICK,
	TILT,
	KEYBOARD
}
