/*
 * Popup window that passes all its arguments to GUIWindowPopupSimpleBase and picks the "PopupHead"
 * style for its headline.
 */
using UnityEngine;

public class GUIWindowPopup : GUIWindowPopupSimpleBase
{
    public GUIWindowPopup(
        GUIBase parent,
        GUIWindowBase parentWindow, 
        Rect rect,
        string headLine,
        GUIMyElementBase content,
        string[] buttonNames)
        : base(parent, parentWindow, rect, headLine, content, buttonNames, "PopupHead")
    { }
}
