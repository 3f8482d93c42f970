/*
 * A style bar that grows one step per click anywhere on the bar or on its plus button. It reports
 * the new normalized value to a callback, and shows a boost box to the right of the element when
 * the boost is non-zero.
 */
using UnityEngine;

public class GUIMySkillBar : GUIMyStyleBar
{
    public delegate void Function(float nextValue);
    public Function function;

    public int boostValue;

    public Rect plusButtonRect;
    public Rect boostRect;

    public GUIMySkillBar(Rect pRect, string pName, Function pFunction, float pStartValue, int pBoost, Texture2D pBgTex, Texture2D pSliderTex, bool pIsActive)
        : base(pRect, pName, pStartValue, pBgTex, pSliderTex, pIsActive)
    {
        initSkill(pRect, pFunction, pBoost);
    }

    private void initSkill(Rect pRect, Function pFunction, int pBoost)
    {
        function = pFunction;
        boostValue = pBoost;
        plusButtonRect = new Rect(pRect);
        // The plus button takes the 40 pixels that GUIMyStyleBar leaves free at the right. The
        // boost box is square and starts at the element's right edge.
        plusButtonRect.xMin = plusButtonRect.xMax - 40;

        boostRect = new Rect(plusButtonRect);
        boostRect.x = boostRect.xMax;
        boostRect.width = boostRect.height;
    }

    public override void DrawActive(GUIBase parent)
    {
        base.DrawActive(parent);

        float normalizedValue = getNormalizedValue();

        Color oldColor = GUI.color;
        // A clear color makes this full-rect button invisible while it still catches clicks.
        GUI.color = Color.clear;

        bool press = GUI.Button(rect, string.Empty);
        GUI.color = oldColor;

        bool plusPressed = GUI.Button(plusButtonRect, "+");

        if (press || plusPressed)
        {
            // Each step adds one tenth of the normalized range; increments stop once the value
            // reaches 1.
            if (normalizedValue < 1.0f)
            { 
                this.currentValue += MIN_VALUE;
                if (function != null)
                {
                    function(getNormalizedValue());
                }
            }
        }


        if (boostValue != 0)
        {
            GUI.Box(boostRect, "+" + boostValue, "BoostSkillPoints");
        }
    }

    protected float getNormalizedValue()
    {
        // Inverts the style bar's mapping: a currentValue of 1/11 gives 0, and 1 gives 1.
        return (this.currentValue - MIN_VALUE) / (MIN_VALUE * 10);
    }
}
