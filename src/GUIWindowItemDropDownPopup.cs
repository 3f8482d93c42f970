/*
 * Shows a row of item icons next to a parent element and reports the clicked item's ID through
 * Callback, then closes itself. The icon at currItemIndex is darkened to mark the current choice.
 */
using UnityEngine;

public class GUIWindowItemDropDownPopup : GUIWindowPopupBase
{
    public delegate void ResultCallback(string selectedItemId);
    
    public ResultCallback Callback = null;
    
    public GUIWindowItemDropDownPopup(GUIBase parent, Vector2 parentItemPos, string[] itemSelection, int currItemIndex) : base(parent) 
    {
        // Each icon takes 80 units, plus 10 of padding in total. For example, three items give a
        // box 250 wide.
        float width = itemSelection.Length * 80 + 10;
        
        Rect dropDownMenu = new Rect(parentItemPos.x + 70,parentItemPos.y - 10,width,100);
        dropDownMenu.height = 90;
        AddElement(new GUIMyBox(dropDownMenu, string.Empty));
        
        Vector2 contentPos = new Vector2(dropDownMenu.xMin + 10,dropDownMenu.yMin + 10);
        
        for (int i = 0; i < itemSelection.Length; i++)
        {
            // The ID is copied into a loop-local variable so each click delegate captures its own
            // item rather than a shared one.
            string itemId = itemSelection[i];
            
            ItemDescription itemDescr = DatabaseHelper.GetItem(itemId);
            string shortDescr = string.Empty;
            // Items unknown to DatabaseHelper still get an icon, with an empty description.
            if (itemDescr != null) shortDescr = itemDescr.ShortDescription;
            GUIMyItemIcon itemIcon = new GUIMyItemIcon(new Vector2(contentPos.x + i * 80,contentPos.y), itemId, shortDescr,
                delegate() { CallCallback(itemId); Close(); }
                );
                
            itemIcon.AddTooltip();

            if (i == currItemIndex)
            	itemIcon.color = new Color(0.15f,0.15f,0.15f);
            
            AddElement(itemIcon);
        }
    }

    private void CallCallback(string itemId)
    {
        // Callback may be left null, in which case a click just closes the popup.
        if (Callback != null)
        {
            Callback(itemId);
        }
    }
}
