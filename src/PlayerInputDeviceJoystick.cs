using UnityEngine;

/// <summary>
/// An on-screen joystick: the finger's offset from the middle of the pad gives both axes (up to
/// speed up, down to brake). The action buttons are on the other side.
/// </summary>
public class PlayerInputDeviceJoystick : PlayerInputDeviceTouch
{
    /// <summary>
    /// Pad radius at size setting 0 and 1.
    /// </summary>
    private const float MIN_RADIUS = 40f;
    private const float MAX_RADIUS = 100f;

    private Rect m_padRect;
    private float m_radius;

    public PlayerInputDeviceJoystick()
        : base(GUIMySettings.ButtonControlSize, !GUIMySettings.IsJoystickControlOnRight)
    {
        m_radius = Mathf.Lerp(MIN_RADIUS, MAX_RADIUS, GUIMySettings.JoystickControlSize);
        m_padRect = CornerRect(2f * m_radius, 2f * m_radius, GUIMySettings.IsJoystickControlOnRight);
    }

    public override float AxisX
    {
        get { return getStick().x; }
    }

    public override float AxisY
    {
        get { return -getStick().y; }
    }

    public override void Draw()
    {
        base.Draw();
        GUI.DrawTexture(m_padRect, (Texture2D)Resources.Load("Textures/ArrowPad"));
        Vector2 thumb = m_padRect.center + getStick() * m_radius;
        float thumbSize = m_radius;
        GUI.DrawTexture(new Rect(thumb.x - thumbSize * 0.5f, thumb.y - thumbSize * 0.5f, thumbSize, thumbSize), (Texture2D)Resources.Load("Textures/JoystickThumb"));
    }

    /// <summary>
    /// The offset of the finger on the pad in radii (layout direction, y down), at most 1 long.
    /// </summary>
    private Vector2 getStick()
    {
        foreach (Vector2 touch in GetTouches())
        {
            if (m_padRect.Contains(touch))
            {
                Vector2 stick = (touch - m_padRect.center) / m_radius;
                return stick.magnitude > 1f ? stick / stick.magnitude : stick;
            }
        }
        return Vector2.zero;
    }
}
