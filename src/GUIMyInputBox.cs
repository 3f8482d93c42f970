/*
 * A labeled single-line text field, whose text is cleaned and optionally length-limited on every
 * draw.
 */
using UnityEngine;

public class GUIMyInputBox : GUIMyText
{
    private Rect mInputRect;
    public string mInputText = string.Empty;
    public int mMaxLength = -1;

    public GUIMyInputBox(Rect pRect, string pText)
        : base(pRect, pText, "InputBoxLabel")
    {
        mInputRect = new Rect(pRect);
        // The input takes the right half and the label keeps the left half. Example: a rect at x 0
        // with width 400 gives input 200 to 400 and label 0 to 200.
        mInputRect.xMin += mInputRect.width * 0.5f;

        rect.xMax = mInputRect.xMin;
    }

    public override void DrawActive(GUIBase parent)
    {
        base.DrawActive(parent);

        // With the default -1, or any value up to 0, no length limit is passed to CleanUpString.
        if (mMaxLength > 0)
        {
            mInputText = UtilityGUI.CleanUpString(GUI.TextField(mInputRect, mInputText), mMaxLength);
        }
        else
        {
            mInputText = UtilityGUI.CleanUpString(GUI.TextField(mInputRect, mInputText));
        }
    }
}
