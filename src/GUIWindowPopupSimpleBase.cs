/*
 * Popup with a headline text and an optional content element; it registers itself as
 * parentWindow's popup as soon as it is constructed.
 */
using UnityEngine;


public abstract class GUIWindowPopupSimpleBase : GUIWindowPopupBtnActionBase {
  public GUIWindowPopupSimpleBase(GUIBase parent, GUIWindowBase parentWindow, Rect rect, string headLine, GUIMyElementBase content, string[] buttonNames, string headLineStyle) : base(parent, rect, buttonNames) {
    parentWindow.SetPopup(this);
    this.AddElement(new GUIMyText(rect, headLine, headLineStyle));
    if (content != null) {
      this.AddElement(content);
    }

  }
}
