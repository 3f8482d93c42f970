/*
 * Builds a tabbed shop: one GUIMyItemList per tab inside a GUIMyTabBox. Each list's row index is
 * translated into a tab and row pair for the single buy callback.
 */
using UnityEngine;

public class GUIMyItemShop : GUIMyElement
{
    public enum Tab { TAB_TOP, TAB_PANTS, TAB_SHOES }

    public delegate void BuyCallback(int tabIndex, int arrayIndex);

    public GUIMyTabBox mTabBox;

    public GUIMyItemShop(Rect pRect, string[] pTabNames, ItemDescription[][] pItems, BuyCallback buyCallback)
        : base(pRect, string.Empty, true)
    {
        Rect innerRect = new Rect(pRect);
        // Lists start 40 pixels down, below the strip that GUIMyTabBox reserves for its tab
        // buttons.
        innerRect.yMin += 40;

        GUIMyItemList[] itemLists = new GUIMyItemList[pItems.Length];

        for (int i = 0; i < pItems.Length; i++)
        {
            // Copied so each list's callback keeps its own tab index instead of the loop's final
            // value.
            int tabIndex = i;
            itemLists[i] = new GUIMyItemList(innerRect, pItems[i], (arrayIndex) =>
                {
                    buyCallback(tabIndex, arrayIndex);
                });
        }

        mTabBox = new GUIMyTabBox(pRect, pTabNames, itemLists);
    }

    public override void DrawActive(GUIBase parent)
    {
        mTabBox.Draw(parent);
    }
}
