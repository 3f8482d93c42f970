/*
 * Draws a 135×40 action button with a description label to its right and, once marked as used, a
 * check icon at the far end of that label. The constructor fixes the layout and calls
 * SetIsAlreadyClicked, which can be called again later to add or remove the icon. DrawActive draws
 * the button, runs the click callback, and then draws the label and icon.
 */
using UnityEngine;

public class GUIMyFacebookButton : GUIMyElement
{
    private Rect m_btnRect;
    private Rect m_textRect;
    public string m_descrText;
    private GUIMyIcon m_clickedIcon;
    private GUIMyButton.ButtonFunction m_onClick;

    public GUIMyFacebookButton(Vector2 p_topLeft, float p_maxWidth, string p_btnText, string p_descrText, bool p_isAlreadyClicked, GUIMyButton.ButtonFunction p_onClick)
        : base(new Rect(), p_btnText, true)
    {
        m_btnRect = new Rect(p_topLeft.x, p_topLeft.y, 135, 40);
        // Only the button area becomes the element's rect; the label lies outside it.
        this.rect = m_btnRect;

        m_textRect = new Rect(m_btnRect);
        m_textRect.x = m_btnRect.xMax;
        // Button plus label together span p_maxWidth.
        m_textRect.width = p_maxWidth - m_btnRect.width;

        this.m_descrText = p_descrText;

        this.m_onClick = p_onClick;
        SetIsAlreadyClicked(p_isAlreadyClicked);
    }


    public void SetIsAlreadyClicked(bool p_isAlreadyClicked)
    {
        if (p_isAlreadyClicked)
        {
            Rect checkRect = new Rect(m_textRect);
            // The icon is a square as tall as the label, placed flush with the label's right end.
            checkRect.xMin = m_textRect.xMax - checkRect.height;
            checkRect.width = checkRect.height;
            m_clickedIcon = new GUIMyIcon(checkRect, GUIConst.Textures.MF_ICON_CHECK, false);
        }
        else
        {
            m_clickedIcon = null;
        }
    }

    public override void DrawActive(GUIBase parent)
    {
        bool tIsEnabled = isActive && GUI.enabled;
        // A disabled button is given no audio source, so it plays no click sound.
        if (UtilityGUI.GUISoundButton(m_btnRect, this.text, tIsEnabled ? parent.audio : null, "FacebookButton"))
        {
            if (m_onClick != null)
            {
                m_onClick();
            }
        }

        HelperGUIMyElements.DrawOutlinedLabel(m_textRect, m_descrText, "FacebookButtonDescrText");

        if (m_clickedIcon != null)
        {
            m_clickedIcon.Draw(parent);
        }
    }

}
