/*
 * A tab strip with one button per name across the top 40 pixels. It switches which tab element is
 * drawn below, then draws an extra container after the selected tab. Selection happens through the
 * buttons, TrySelectTab, or setting mSelectedTab directly; mIsHidden suppresses all drawing.
 */
using UnityEngine;

public class GUIMyTabBox : GUIMyElement
{
    private GUIMyButton[] mButtons;
    private GUIMyElementBase[] mTabs;

    public GUIMyContainer mAdditionalElements;

    public int mSelectedTab;
    public bool mIsHidden;

    public GUIMyTabBox(Rect pRect, string[] pTabNames, GUIMyElementBase[] pTabs)
        : base(pRect, string.Empty, true)
    {
        mTabs = pTabs;

        Rect buttonRect = new Rect(pRect);
        buttonRect.yMax = buttonRect.yMin + 40;
        // Buttons share the width evenly; for example, 600 pixels and three names give 200 each.
        buttonRect.width /= pTabNames.Length;

        mButtons = new GUIMyButton[pTabNames.Length];

        for (int i = 0; i < pTabNames.Length; i++)
        {
            // Copied so each button selects its own tab instead of the loop's final value.
            int tabIndex = i;
            mButtons[i] = new GUIMyButton(buttonRect, pTabNames[i], () =>
                {
                    mSelectedTab = tabIndex;
                });

            buttonRect.x += buttonRect.width;
        }

        mAdditionalElements = new GUIMyContainer();
    }

    public override void DrawActive(GUIBase parent)
    {
        if (mIsHidden)
        {
            return;
        }

        Color oldColor = GUI.color;
        for (int i = 0; i < mButtons.Length; i++)
        {
            // The selected tab is green and the others are dimmed to 70 percent. Alpha is kept
            // from the surrounding color, so fades still apply.
            Color newColor = i == mSelectedTab ? Color.green : oldColor * 0.7f;
            newColor.a = oldColor.a;
            GUI.color = newColor;
            mButtons[i].Draw(parent);
        }
        GUI.color = oldColor;

        mTabs[mSelectedTab].Draw(parent);
        mAdditionalElements.Draw(parent);
    }

    public Rect GetTabButtonRect(int pIndex)
    {
        if (pIndex >= 0 && mButtons.Length > pIndex)
        {
            return mButtons[pIndex].rect;
        }
        // An out-of-range index gives an empty rect at the origin.
        return new Rect(0, 0, 0, 0);
    }

    public void TrySelectTab(int pTabIndex)
    {
        // Out-of-range indexes are ignored, and the current tab stays selected.
        if (pTabIndex >= 0 && pTabIndex < mTabs.Length)
        {
            mSelectedTab = pTabIndex;
        }
    }

}
