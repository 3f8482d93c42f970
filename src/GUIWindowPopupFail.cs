/*
 * Popup window that passes all its arguments to GUIWindowPopupSimpleBase and picks the
 * "PopupHeadFail" style for its headline.
 */
using UnityEngine;

public class GUIWindowPopupFail : GUIWindowPopupSimpleBase
{
    public GUIWindowPopupFail(
        GUIBase parent,
        GUIWindowBase parentWindow, 
        Rect rect,
        string headLine,
        GUIMyElementBase content,
        string[] buttonNames)
        : base(parent, parentWindow, rect, headLine, content, buttonNames, "PopupHeadFail")
    { }
}
