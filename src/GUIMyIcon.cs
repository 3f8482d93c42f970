/*
 * Draws a texture in its rect using the scale mode in scale. When isAnimated is set, the rect is
 * passed through HelperGUIMyElements.AnimateRect first.
 */
using UnityEngine;

public class GUIMyIcon : GUIMyElement
{
    public Texture2D texture;
    public bool isAnimated;
    public ScaleMode scale;

    public GUIMyIcon(Rect pRect, Texture2D pTexture, bool pIsAnimated)
        : base(pRect, null, true)
    {
        this.texture = pTexture;
        this.isAnimated = pIsAnimated;
    }

    public override void DrawActive(GUIBase parent)
    {
        if (this.isAnimated)
        {
            GUI.DrawTexture(HelperGUIMyElements.AnimateRect(this.rect), this.texture, this.scale);
        }
        else
        {
            GUI.DrawTexture(this.rect, this.texture, this.scale);
        }
    }

}
