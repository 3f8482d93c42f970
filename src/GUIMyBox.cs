/*
 * Draws a GUI box with an optional named style. Once AddHeadline has been called, it also draws a
 * thin separator line under a heading area. A box whose text contains a rich-text color tag is
 * skipped entirely while GUI.enabled is false, but its separator line is still drawn.
 */
using UnityEngine;

public class GUIMyBox : GUIMyElement
{
    public string style;
    private bool isWithHeadline = false;

    private bool isWithColors;

    private Rect headLineRect;

    public GUIMyBox(Rect pRect, string pText)
        : base(pRect, pText, true)
    {
        isWithColors = pText.Contains("<color");
    }

    public GUIMyBox(Rect pRect, string pText, bool pIsActive)
        : base(pRect, pText, pIsActive)
    {
        isWithColors = pText.Contains("<color");
    }

    public GUIMyBox(Rect pRect, string pText, string pStyle)
        : base(pRect, pText, true)
    {
        this.style = pStyle;
        isWithColors = pText.Contains("<color");
    }

    public GUIMyBox(Rect pRect, string pText, string pStyle, bool pIsActive)
        : base(pRect, pText, pIsActive)
    {
        this.style = pStyle;
        isWithColors = pText.Contains("<color");
    }

    public override void DrawActive(GUIBase parent)
    {

        // GUI.enabled is false here when this element or an enclosing one is inactive, so colored
        // text is hidden instead of drawn greyed out.
        if (GUI.enabled || !isWithColors)
        {
            if (style == null)
            {
                GUI.Box(this.rect, this.text);
            }
            else
            {
                GUI.Box(this.rect, this.text, this.style);
            }
        }
        if (isWithHeadline)
        {
            GUI.Box(this.headLineRect, string.Empty, "BoxHeadingSeparatorLine");
        }
    }

    /// <summary>
    /// Copies rect as it is at the time of the call, so later changes to rect do not move the line.
    /// Example: rect (0,0,300,200) with AddHeadline(30, 2, 10) gives a line from x 10 to 290 and y
    /// 30 to 32.
    /// </summary>
    public void AddHeadline(float p_height, float p_sizeY, float p_offsetX)
    {
        isWithHeadline = true;
        headLineRect = new Rect(rect);
        headLineRect.yMin += p_height;
        headLineRect.yMax = headLineRect.yMin + p_sizeY;
        headLineRect.xMin += p_offsetX;
        headLineRect.xMax -= p_offsetX;
    }
}
