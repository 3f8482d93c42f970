/*
 * A fixed-size item tile: a box with the item's texture inset by padding, and an optional short
 * summary drawn outlined over the icon. An invisible button covering the whole tile forwards
 * clicks to m_funct.
 */
using UnityEngine;

public class GUIMyItemIcon : GUIMyElement
{
    public string m_iconID;
    public string m_shortSummary;

    private Rect m_iconRect;
    private GUIMyButton m_btn;
    public GUIMyButton.ButtonFunction m_funct;


    public GUIMyItemIcon(Vector2 pPos, string pIconID, string pShortSummary, GUIMyButton.ButtonFunction pFunction)
        : base(new Rect(pPos.x, pPos.y, GUIConst.ITEM_ICON_BOX_SIZE, GUIConst.ITEM_ICON_BOX_SIZE), string.Empty, true)
    {
        m_iconID = pIconID;
        m_iconRect = new Rect(rect.xMin + GUIConst.ITEM_ICON_BOX_PADDING, rect.yMin + GUIConst.ITEM_ICON_BOX_PADDING, GUIConst.ITEM_ICON_SIZE, GUIConst.ITEM_ICON_SIZE);

        m_funct = pFunction;
        // The button calls btnCallback, which reads m_funct at click time, so replacing m_funct
        // later still takes effect.
        m_btn = new GUIMyButton(rect, string.Empty, new GUIMyButton.ButtonFunction(btnCallback), true, "Invisible");

        m_shortSummary = pShortSummary;
    }

    private void btnCallback()
    {
        if (m_funct != null)
        {
            m_funct();
        }
    }

    public override void DrawActive(GUIBase parent)
    {
        GUI.Box(this.rect, string.Empty);
        // The texture is loaded from Resources by icon ID on every draw.
        Texture tex = (Texture2D)Resources.Load("Textures/Items/" + m_iconID);
        GUI.DrawTexture(m_iconRect, tex);
        if (!string.IsNullOrEmpty(m_shortSummary))
        {
            HelperGUIMyElements.DrawOutlinedLabel(m_iconRect, m_shortSummary, "ItemIconShortDescription");
        }

        // Without a callback, the tile draws no button and cannot be clicked.
        if (m_funct != null)
        {
            m_btn.Draw(parent);
        }

    }

    public void AddTooltip()
    {
        // Builds a pipe-separated tooltip from a leading 0, the icon ID, and the tile's right and
        // top edges.
        AddTooltip("0" + m_iconID + "|" + rect.xMax + "|" + rect.yMin);
    }
}
