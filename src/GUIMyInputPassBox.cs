/*
 * A labeled password field, split like GUIMyInputBox, that shows asterisks instead of the typed
 * text.
 */
using UnityEngine;

public class GUIMyInputPassBox : GUIMyText
{
    private Rect mInputRect;
    public string mInputText = string.Empty;

    public GUIMyInputPassBox(Rect pRect, string pText)
        : base(pRect, pText, "InputBoxLabel")
    {
        mInputRect = new Rect(pRect);
        mInputRect.xMin += mInputRect.width * 0.5f;

        rect.xMax = mInputRect.xMin;
    }

    public override void DrawActive(GUIBase parent)
    {
        base.DrawActive(parent);

        string result;
        // Only repaint and mouse-down events see the mask; for example, "abc" shows as "***".
        // Keyboard events get the real text, so edits apply to it.
        if (Event.current.type == EventType.Repaint || Event.current.type == EventType.MouseDown)
        {
            result = string.Empty;
            for (int i = 0; i < mInputText.Length; i++)
            {
                result += "*";
            }
        }
        else
        {
            result = mInputText;
        }
        // Reset so that only an edit in this field replaces mInputText. Otherwise the masked
        // string from a repaint could overwrite the real one.
        GUI.changed = false;
        result = UtilityGUI.CleanUpString(GUI.TextField(mInputRect, result));
        if (GUI.changed)
        {
            mInputText = result;
        }
    }
}
