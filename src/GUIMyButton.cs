/*
 * A clickable element that plays its click through the parent's audio source and invokes a stored
 * callback when pressed.
 */
using UnityEngine;

public class GUIMyButton : GUIMyElement
{
    public delegate void ButtonFunction();
    public ButtonFunction function;
    public string style = "Button";

    public GUIMyButton(Rect pRect, string pName, ButtonFunction pFunction)
        : base(pRect, pName, true)
    {
        this.function = pFunction;
    }

    public GUIMyButton(Rect pRect, string pName, ButtonFunction pFunction, bool pIsActive)
        : base(pRect, pName, pIsActive)
    {
        this.function = pFunction;
    }

    public GUIMyButton(Rect pRect, string pName, ButtonFunction pFunction, bool pIsActive, string pStyle)
        : base(pRect, pName, pIsActive)
    {
        this.function = pFunction;
        this.style = pStyle;
    }

    public override void DrawActive(GUIBase parent)
    {
        // Audio is passed only while the button is active and GUI is enabled, so disabled buttons
        // click silently. A null function makes a press do nothing.
        if (UtilityGUI.GUISoundButton(this.rect, this.text, this.isActive && GUI.enabled ? parent.audio : null, style) && function != null)
        {
            function();
        }

    }
}
