/*
 * Draws a labeled bar whose fill covers a currentValue fraction of the bar width, ranging from
 * 1/11 to 1.
 */
using UnityEngine;

public class GUIMyStyleBar : GUIMyElement
{
    public Texture2D bgTex, sliderTex;

    public Rect labelRect;
    public Rect barRect;

    /// <summary>
    /// One eleventh of the bar, so a start value of 0 still shows this much fill.
    /// </summary>
    protected const float MIN_VALUE = 1.0f / 11;
    public float currentValue = MIN_VALUE;

    public GUIMyStyleBar(Rect pRect, string pName, float pStartValue, Texture2D pBgTex, Texture2D pSliderTex, bool pIsActive)
        : base(pRect, pName, pIsActive)
    {
        init(pRect, pName, pStartValue, pBgTex, pSliderTex);
    }

    private void init(Rect pRect, string pName, float pStartValue, Texture2D pBgTex, Texture2D pSliderTex)
    {
        // Maps a start value from 0 to 1 onto 1/11 to 1. For example, 0.5 gives 1/11 + 5/11 =
        // 6/11.
        this.currentValue += pStartValue * MIN_VALUE * 10;
        this.bgTex = pBgTex;
        this.sliderTex = pSliderTex;

        this.labelRect = new Rect(pRect);
        this.labelRect.xMax = this.labelRect.xMin + 85;

        this.barRect = new Rect(pRect);
        this.barRect.xMin += 85;
        // The left 85 pixels hold the label, and the right 40 are left free for GUIMySkillBar's
        // plus button.
        this.barRect.xMax -= 40;
    }

    public override void DrawActive(GUIBase parent)
    {
        GUI.Box(this.labelRect, this.text);
        GUI.DrawTexture(barRect, bgTex);

        Rect sliderRect = new Rect(barRect);
        sliderRect.width = sliderRect.width * currentValue;

        // Cropping the texture coordinates to the same fraction shows the left part of the fill
        // texture instead of stretching all of it.
        GUI.DrawTextureWithTexCoords(sliderRect, sliderTex, new Rect(0.0f, 0.0f, currentValue, 1.0f));
    }
}
