using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the touch screen devices: the jump, slide and grab buttons in a bottom corner, drawn
/// pressed while a finger is on them. Rects are in the 800x450 GUI layout.
/// </summary>
public abstract class PlayerInputDeviceTouch : PlayerInputDevice
{
    protected const float MARGIN = 10f;
    /// <summary>
    /// Button side at size setting 0 and 1.
    /// </summary>
    private const float MIN_BUTTON_SIZE = 50f;
    private const float MAX_BUTTON_SIZE = 110f;

    private Rect m_jumpRect;
    private Rect m_slideRect;
    private Rect m_grabRect;

    /// <summary>
    /// Places the action buttons in the bottom right (or left) corner: jump in the corner, slide
    /// beside it towards the middle and grab above it.
    /// </summary>
    protected PlayerInputDeviceTouch(float pButtonSizeSetting, bool pIsActionsOnRight)
    {
        float size = ButtonSize(pButtonSizeSetting);
        m_jumpRect = CornerRect(size, size, pIsActionsOnRight);
        m_slideRect = new Rect(m_jumpRect);
        m_slideRect.x += pIsActionsOnRight ? -(size + MARGIN) : size + MARGIN;
        m_grabRect = new Rect(m_jumpRect);
        m_grabRect.y -= size + MARGIN;
    }

    public override bool IsJump
    {
        get { return IsTouched(m_jumpRect); }
    }

    public override bool IsSlide
    {
        get { return IsTouched(m_slideRect); }
    }

    public override bool IsGrab
    {
        get { return IsTouched(m_grabRect); }
    }

    public override void Draw()
    {
        DrawButton(m_jumpRect, "JumpBtn");
        DrawButton(m_slideRect, "SlideBtn");
        DrawButton(m_grabRect, "GrabBtn");
    }

    public override void SaveCurrentAsCalibration()
    {
    }

    protected static float ButtonSize(float pSizeSetting)
    {
        return Mathf.Lerp(MIN_BUTTON_SIZE, MAX_BUTTON_SIZE, pSizeSetting);
    }

    /// <summary>
    /// A rect of that size in the bottom right or bottom left corner of the layout.
    /// </summary>
    protected static Rect CornerRect(float pWidth, float pHeight, bool pIsOnRight)
    {
        return new Rect(pIsOnRight ? 800f - MARGIN - pWidth : MARGIN, 450f - MARGIN - pHeight, pWidth, pHeight);
    }

    /// <summary>
    /// The touches of this frame in layout coordinates (y down).
    /// </summary>
    protected static List<Vector2> GetTouches()
    {
        List<Vector2> result = new List<Vector2>();
        foreach (Touch touch in Input.touches)
        {
            Vector3 pos = touch.position;
            pos.y = Screen.height - pos.y;
            pos = GUIConst.GUI_MATRIX_INV * pos;
            result.Add(new Vector2(pos.x, pos.y));
        }
        return result;
    }

    protected static bool IsTouched(Rect pRect)
    {
        foreach (Vector2 touch in GetTouches())
        {
            if (pRect.Contains(touch))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws the texture "Textures/NAME", or "NAMEDown" while the button is touched.
    /// </summary>
    protected static void DrawButton(Rect pRect, string pTextureName)
    {
        GUI.DrawTexture(pRect, (Texture2D)Resources.Load("Textures/" + pTextureName + (IsTouched(pRect) ? "Down" : string.Empty)));
    }
}
