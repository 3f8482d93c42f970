/*
 * A scrollable shop column with one GUIMyItemIcon per item, stacked vertically. Each row shows a
 * tinted description, boost boxes, and either an owned or equipped label or a price button.
 * Clicking the icon or the price button passes the row index to the buy callback. Ownership and
 * money are read from a new PlayerInventory on each draw.
 */
using UnityEngine;

public class GUIMyItemList : GUIMyElement
{
    public delegate void BuyCallback(int index);

    private ItemDescription[] m_items;
    private GUIMyItemIcon[] m_icons;
    private Vector2 m_scrollPos = Vector2.zero;
    private Rect m_viewRect;
    private Rect m_scrollRect;

    private BuyCallback m_buyCallback;

    public GUIMyItemList(Rect pRect, ItemDescription[] pItems, BuyCallback buyCallback)
        : base(pRect, string.Empty, true)
    {
        m_items = pItems;
        m_buyCallback = buyCallback;

        // The scroll area is inset 5 pixels on every side of the element.
        m_scrollRect = new Rect(pRect);
        m_scrollRect.xMin += 5;
        m_scrollRect.xMax -= 5;
        m_scrollRect.yMin += 5;
        m_scrollRect.yMax -= 5;

        m_viewRect = new Rect(m_scrollRect);
        // The content is narrowed by the scrollbar width plus 5, which keeps it inside the visible
        // width.
        m_viewRect.xMax -= GUIConst.FBGUISkin.verticalScrollbar.fixedWidth + 5;

        Vector2 startPos = new Vector2(pRect.xMin + 10, pRect.yMin + 10);
        m_icons = new GUIMyItemIcon[m_items.Length];

        for (int i = 0; i < m_items.Length; i++)
        {
            // Copies the loop index, so each lambda reports its own row rather than the final
            // value of i.
            int localIndex = i;
            m_icons[i] = new GUIMyItemIcon(startPos, m_items[i].ID, string.Empty, () =>
                {
                    buyCallback(localIndex);
                });

            // Rows are 74 pixels apart: 64 for the tile plus 10 spacing. Example: three items with
            // pRect.yMin 100 start at 110, 184 and 258.
            startPos.y += 64 + 10;
        }
        // The content ends where the next row would start (332 in that example), which sets the
        // scrollable height.
        m_viewRect.yMax = startPos.y;
    }

    public override void DrawActive(GUIBase parent)
    {
        Color oldColor = GUI.color;

        PlayerInventory inventory = new PlayerInventory();

        GUI.Box(this.rect, string.Empty);

        m_scrollPos = GUI.BeginScrollView(m_scrollRect, m_scrollPos, m_viewRect);

        // Leaves 20 pixels of margin on each side of the description.
        float descriptionMaxWidth = m_scrollRect.width - 20 - 20;

        for (int i = 0; i < m_icons.Length; i++)
        {
            ItemDescription desc = m_items[i];
            GUIMyItemIcon icon = m_icons[i];

            //description
            GUI.color = oldColor * desc.TintColor;
            // The description starts at the tile's own position; the tile is drawn later, on top
            // of it.
            Rect descMaxSpace = new Rect(icon.rect.xMin, icon.rect.yMin, descriptionMaxWidth, icon.rect.height);
            GUI.Label(descMaxSpace, desc.Description, "ItemDescription");

            GUI.color = oldColor;
            //boost
            Rect boostRect = new Rect(icon.rect);
            // Boost boxes cover the lower 65 percent of the row height minus 5 pixels. They sit in
            // a line starting 5 pixels right of the tile, each followed by a 5-pixel gap.
            boostRect.yMin = boostRect.yMax - boostRect.height * 0.65f;
            boostRect.height -= 5;
            boostRect.width = GUIConst.ITEM_BOOST_LABEL_WIDTH;
            boostRect.x = icon.rect.xMax + 5;
            for (int j = 0; j < desc.Boosts.Length; j++)
            {
                BoostBase boost = desc.Boosts[j];
                GUI.Box(boostRect, boost.ToString(), "BoostSkillPoints");

                boostRect.x += boostRect.width + 5;
            }

            //icon
            icon.Draw(parent);

            // A 64 by 50 box, placed 75 pixels in from the description area's right edge and 10
            // pixels below its top.
            Rect priceRect = new Rect(descMaxSpace.xMax - 70 - 5, descMaxSpace.yMin + 10, 64, 50);
            if (inventory.HasItem(desc.ID))
            {
                GUI.color = oldColor * Color.green;

                if (inventory.IsItemEquipped(desc.ID))
                {
                    HelperGUIMyElements.DrawOutlinedLabel(priceRect, "equipped", "ShopOwnedText");
                }
                else
                {
                    HelperGUIMyElements.DrawOutlinedLabel(priceRect, "owned", "ShopOwnedText");
                }
            }
            else
            {
                // The button is green with a buy prefix when affordable, and red with only the
                // price otherwise. A click reports the row either way.
                bool enoughMoney = inventory.Money >= desc.Price;
                GUI.color = oldColor * (enoughMoney ? Color.green : Color.red);
                if (UtilityGUI.GUISoundButton(priceRect, (enoughMoney ? "buy\n" : string.Empty) + desc.Price + "$", this.isActive && GUI.enabled ? parent.audio : null))
                {
                    m_buyCallback(i);
                }
            }
            GUI.color = oldColor;
        }

        GUI.EndScrollView();
    }

}
