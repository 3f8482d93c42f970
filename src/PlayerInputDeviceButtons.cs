using UnityEngine;

/// <summary>
/// On-screen buttons: an arrow pad to steer (in the simple layout left and right only; else also
/// up to speed up and down to brake) and the action buttons on the other side.
/// </summary>
public class PlayerInputDeviceButtons : PlayerInputDeviceTouch
{
    private Rect m_padRect;
    private bool m_isSimple;

    public PlayerInputDeviceButtons()
        : base(GUIMySettings.ButtonControlSize, !GUIMySettings.IsButtonControlOnRight)
    {
        float padSize = 2f * ButtonSize(GUIMySettings.ButtonControlSize);
        m_padRect = CornerRect(padSize, padSize, GUIMySettings.IsButtonControlOnRight);
        m_isSimple = GUIMySettings.IsButtonControlSimple;
    }

    public override float AxisX
    {
        get
        {
            string arrow = getPressedArrow();
            return arrow == "Left" ? -1f : (arrow == "Right" ? 1f : 0f);
        }
    }

    public override float AxisY
    {
        get
        {
            string arrow = getPressedArrow();
            return arrow == "Up" ? 1f : (arrow == "Down" ? -1f : 0f);
        }
    }

    public override void Draw()
    {
        base.Draw();
        string arrow = getPressedArrow();
        GUI.DrawTexture(m_padRect, (Texture2D)Resources.Load("Textures/ArrowPad" + (arrow ?? string.Empty)));
    }

    /// <summary>
    /// The arrow of the pad under a finger ("Left", "Right", "Up", "Down"), or null. The pad is cut
    /// along its diagonals; the simple layout has only its left and right halves.
    /// </summary>
    private string getPressedArrow()
    {
        foreach (Vector2 touch in GetTouches())
        {
            if (m_padRect.Contains(touch))
            {
                Vector2 offset = touch - m_padRect.center;
                if (m_isSimple || Mathf.Abs(offset.x) >= Mathf.Abs(offset.y))
                {
                    return offset.x < 0f ? "Left" : "Right";
                }
                return offset.y < 0f ? "Up" : "Down";
            }
        }
        return null;
    }
}
