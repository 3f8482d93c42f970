/*
 * Defines the abstract drawable base and a common element class. The element class wraps each
 * subclass's DrawActive with enable, tint and tooltip handling. It restores the previous GUI state
 * afterwards, so nested elements combine correctly.
 */
using UnityEngine;

public abstract class GUIMyElementBase
{
    public abstract void Draw(GUIBase parent);
}

public abstract class GUIMyElement : GUIMyElementBase
{
    public Color color = Color.white;
    public bool isActive = false;
    public Rect rect;
    public string text;
    public string tooltip;

    public GUIMyElement(Rect pRect, string pText, bool pIsActive)
    {
        this.rect = pRect;
        this.text = pText;
        this.isActive = pIsActive;
    }

    public override void Draw(GUIBase parent)
    {
        bool tmpOldEnabled = GUI.enabled;
        // An element draws enabled only when both it and everything drawn around it are enabled.
        GUI.enabled = tmpOldEnabled && this.isActive;

        Color oldColor = GUI.color;
        // Multiplying keeps any tint already applied by an enclosing element.
        GUI.color = this.color * oldColor;
        
        this.DrawActive(parent);

        GUI.color = oldColor;

        // This is checked before GUI.enabled is restored, so disabled elements get no tooltip. The
        // invisible label only carries the tooltip text over the element's rect.
        if (this.tooltip != null && GUI.enabled)
        {
            GUI.Label(rect, new GUIContent(string.Empty, tooltip), "Invisible");
        }

        GUI.enabled = tmpOldEnabled;
    }

    public abstract void DrawActive(GUIBase parent);

    public void AddTooltip(string pTooltip)
    {
        tooltip = pTooltip;
    }
}
