/*
 * Builds the How To Play window: a title, a Back button that returns to the main window, and the
 * controls element.
 */
using UnityEngine;

public class GUIWindowControls : GUIWindowBase
{
    public GUIWindowControls(GUIBase parent)
        : base(parent)
    {
        AddWindowTitle("How To Play");
        GUIMyButton backBtn = new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Back", delegate { OnBackButtonClick(GUIWindowType.MAIN); });
        AddElement(backBtn);
        AddElement(new GUIMyControls());
    }
}
