/*
 * A toggle that, when the user flips it, stores the new state and invokes its callback. It then
 * plays a half-volume click unless IsNoSound is set or the parent has no audio source.
 */
using UnityEngine;

public class GUIMyCheckButton : GUIMyElement
{
    public GUIMyButton.ButtonFunction function;

    public bool IsChecked = false;
    public bool IsNoSound = false;

    public GUIMyCheckButton(Rect pRect, string pName, GUIMyButton.ButtonFunction pFunction)
        : base(pRect, pName, true)
    {
        this.function = pFunction;
    }

    public GUIMyCheckButton(Rect pRect, string pName, GUIMyButton.ButtonFunction pFunction, bool pIsChecked)
        : base(pRect, pName, true)
    {
        this.function = pFunction;
        this.IsChecked = pIsChecked;
    }

    public override void DrawActive(GUIBase parent)
    {
        bool newState = GUI.Toggle(this.rect, this.IsChecked, this.text);
        if (this.IsChecked != newState)
        {
            // The state is stored before the callback runs, so the callback sees the new value;
            // GUIMyRadioButtonContainer relies on this.
            this.IsChecked = newState;
            if (function != null)
            {
                function();
            }

            if (parent.audio != null && !IsNoSound)
            {
                parent.audio.PlayOneShot(GUIConst.Sounds.BTN_CLICK, 0.5f);
            }
        }
    }
}
