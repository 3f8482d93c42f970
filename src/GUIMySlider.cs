/*
 * A horizontal slider over 0 to 1 that invokes its callback with the new value only when the value
 * changes.
 */
using UnityEngine;

public class GUIMySlider : GUIMyElement
{
    public delegate void SliderFunction(float nextValue);
    public SliderFunction function;

    public float currentValue = 0.5f;

    public GUIMySlider(Rect pRect, string pName, SliderFunction pFunction, float startValue)
        : base(pRect, pName, true)
    {
        this.function = pFunction;
        this.currentValue = startValue;
    }

    public GUIMySlider(Rect pRect, string pName, SliderFunction pFunction, float startValue, bool pIsActive)
        : base(pRect, pName, pIsActive)
    {
        this.function = pFunction;
        this.currentValue = startValue;
    }

    public override void DrawActive(GUIBase parent)
    {
        // Comparing with the stored value keeps the callback from firing on passes where nothing
        // moved.
        float newValue = GUI.HorizontalSlider(this.rect, this.currentValue, 0.0f, 1.0f);
        if (this.currentValue != newValue)
        {
            this.currentValue = newValue;
            function(this.currentValue);
        }
    }
}
