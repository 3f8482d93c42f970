/*
 * Draws its text as a label with the given style name; GUIMyInputBox and GUIMyInputPassBox reuse
 * it for their labels.
 */
using UnityEngine;

public class GUIMyText : GUIMyElement
{
    public string m_style;

    public GUIMyText(Rect pRect, string pText, string style)
        : base(pRect, pText, true)
    {
        this.m_style = style;
    }

    public GUIMyText(Rect pRect, string pText, string style, bool pIsActive)
        : base(pRect, pText, pIsActive)
    {
        this.m_style = style;
    }

    public override void DrawActive(GUIBase parent)
    {
        GUI.Label(rect, text, m_style);
    }
}
