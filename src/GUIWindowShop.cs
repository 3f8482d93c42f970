/*
 * Shop window that shows the player's credit, an optional free-dollars button, a back button and a
 * tabbed item shop built from the database's shop tabs and item arrays. The item shop reports a
 * purchase through buyCallback with a tab index and an item index. buyCallback deducts the price,
 * adds the item to the matching slot and may auto-equip it, then rebuilds the play, skills and
 * dressing-room windows. Static fields are shared across instances: s_lastAutoEquipTime drives a
 * fade of the item shop in Update, and the two selection indices let other code ask for a tab that
 * Update then opens once. GetBestAffordableShopItem is static and scans the same shop data without
 * needing a window.
 */
using UnityEngine;

public class GUIWindowShop : GUIWindowBase 
{
	/// <summary>
	/// Read-only result of GetBestAffordableShopItem; when nothing qualifies it holds category -1,
	/// item -1 and a null item.
	/// </summary>
	public struct ShopOffer
	{
		private int m_categoryIndex;
		private int m_itemIndex;
		private ItemDescription m_item;
		
		public ShopOffer(int p_categoryIndex, int p_itemIndex, ItemDescription p_item)
		{
			m_categoryIndex = p_categoryIndex;
			m_itemIndex = p_itemIndex;
			m_item = p_item;
		}
		
		public int CategoryIndex { get { return m_categoryIndex; } }
		public int ItemIndex { get { return m_itemIndex; } }
		public ItemDescription Item { get { return m_item; } }
	}
	
	public const float AUTO_EQUIP_SHOP_FADE_OUT_TIME = 2.5f;
	/// <summary>
	/// Set to Time.time by each auto-equip in buyCallback; Update measures the fade of the item
	/// shop from this moment.
	/// </summary>
	public static float s_lastAutoEquipTime = -1;
	
	/// <summary>
	/// Pending tab request: Update acts once both indices are set and then resets both to -1. Only
	/// the category index chooses the tab.
	/// </summary>
	public static int s_selectedItemCategoryIndex = -1;
	public static int s_selectedItemIndex = -1;
	
	private GUIMyText m_moneyBox;
	private GUIMyItemShop m_itemShop;
	private GUIMyButton m_facebookBtn;
	
	public GUIWindowShop(GUIBase parent)
		: base(parent)
	{
		Rebuild();
	}
	
	public override void Rebuild ()
	{
		base.Rebuild();
		
		ClearElements();
		
		AddWindowTitle("Shop");
		
		// A new inventory is built whenever current money is needed; buyCallback does the same
		// after paying, so the credit shown includes the deduction.
		PlayerInventory inventory = new PlayerInventory();
		Rect moneyRect = UtilityGUI.GetButtonRect(0);
		m_moneyBox = new GUIMyText(moneyRect, getMoneyBoxText(inventory.Money), "MoneyInfo");
		AddElement(m_moneyBox);
		
		// The free-dollars button is only built while the liked flag is false, so Update must
		// check m_facebookBtn for null.
		if(!DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED))
		{
			m_facebookBtn =	new GUIMyButton(UtilityGUI.GetButtonRect(1), "get $ for free", OnFreeDollarsClick);
			m_facebookBtn.color = Color.green;
			AddElementWithIcon(m_facebookBtn, GUIConst.Textures.MF_ICON_STAR, true);
		}
		
		AddElement(new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Back", 
			() => { OnBackButtonClick(GUIWindowType.PLAY); }));
		
		// items
		Rect itemShopRect = new Rect(	10f, 
										GUIConst.MF_HEADING_TEX_RECT.yMax + 10f, 
										595f, 
										430f - GUIConst.MF_HEADING_TEX_RECT.yMax);
		string[] tabNames = DatabaseHelper.GetShopTabNames();
		ItemDescription[][] shopItems = DatabaseHelper.GetShopItems();
		// Tab names and item arrays are matched by index; buyCallback later uses the tab index as
		// the first index into the same GetShopItems data.
		m_itemShop = new GUIMyItemShop(itemShopRect, tabNames, shopItems, buyCallback);
		AddElement(m_itemShop);
	}
	
	public override void Update()
	{
		base.Update();
		
		if(m_facebookBtn != null)
		{
			// Checked every frame, so the button becomes clickable as soon as Facebook init
			// completes.
			m_facebookBtn.isActive = FacebookMyStartup.IsInitCompleted;
		}
		
		// For 2.5 s after an auto-equip, the shop fades from white toward alpha 0.25, with t equal
		// to the elapsed seconds. Lerp clamps t, so the fade is complete after 1 s. After 2.5 s it
		// fades back over one second: at an elapsed time of 3.0 the alpha is 0.625, and from 3.5
		// on the shop is white.
		float timeSinceLastAutoEquip = Time.time - s_lastAutoEquipTime;
		
		if((Time.time - s_lastAutoEquipTime) < AUTO_EQUIP_SHOP_FADE_OUT_TIME)
		{
			m_itemShop.color = Color.Lerp(Color.white, new Color(1.0f, 1.0f, 1.0f, 0.25f), timeSinceLastAutoEquip);
		}
		else
		{
			m_itemShop.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.25f), Color.white, timeSinceLastAutoEquip - AUTO_EQUIP_SHOP_FADE_OUT_TIME);
		}
		
		if(s_selectedItemCategoryIndex != -1 && s_selectedItemIndex != -1)
		{
			m_itemShop.mTabBox.TrySelectTab(s_selectedItemCategoryIndex);
			s_selectedItemCategoryIndex = -1;
			s_selectedItemIndex = -1;
		}
	}

	/// <summary>
	/// Across all categories that have an equipped item, picks the single highest-priced item that
	/// costs more than that category's equipped item, is not owned and fits the current money. Ties
	/// keep the first match found. For example, with money 100, an equipped top priced 20 and tops
	/// priced 30, 80 and 150, the top at 80 wins unless a pants or shoes item priced above 80 and
	/// no more than 100 qualifies.
	/// </summary>
	public static ShopOffer GetBestAffordableShopItem()
	{
		ItemDescription itemOffer = null;
		int categoryOfferIndex = -1;
		int itemOfferIndex = -1;
		int itemOfferPrice = -1;
		ItemDescription[][] shopItems = DatabaseHelper.GetShopItems();
		PlayerInventory inventory = new PlayerInventory();
		
		for(int i = 0; i < shopItems.Length; i++)
		{
			ItemDescription equippedItem = GetEquippedItem(i, inventory);
			
			// Categories whose equipped item lookup returns null are skipped entirely.
			if(equippedItem != null)
			{
				for(int j = 0; j < shopItems[i].Length; j++)
				{
					ItemDescription itemToTest = shopItems[i][j];
					
					// find the best item affordable
					if(	itemToTest.Price > equippedItem.Price && 
						itemToTest.Price > itemOfferPrice && 
						!inventory.HasItem(itemToTest.ID)
						&& inventory.Money >= itemToTest.Price)
					{
						itemOfferPrice = itemToTest.Price;
						itemOffer = itemToTest;
						categoryOfferIndex = i;
						itemOfferIndex = j;
					}
				}
			}
		}
		
		return new ShopOffer(categoryOfferIndex, itemOfferIndex, itemOffer);
	}
	
	/// <summary>
	/// Called by the item shop with the tab and the index inside that tab. When the player is short
	/// of money, nothing changes and a failure popup is shown instead.
	/// </summary>
	public void buyCallback(int tabIndex, int arrayIndex)
	{
		ItemDescription[][] shopItems = DatabaseHelper.GetShopItems();
		PlayerInventory inventory = new PlayerInventory();
		
		if (inventory.Money >= shopItems[tabIndex][arrayIndex].Price)
		{
			PlayerInventory.AddMoney(-shopItems[tabIndex][arrayIndex].Price);
			
			// refresh credit
			inventory = new PlayerInventory();
			m_moneyBox.text = getMoneyBoxText(inventory.Money);
			
			// Read before the new item is added, so the comparison below is against the previously
			// equipped item.
			ItemDescription itemToCompare = GetEquippedItem(tabIndex, inventory);
			
			// refresh item
			switch(tabIndex)
			{
				case (int) GUIMyItemShop.Tab.TAB_TOP:
					inventory.AddTopItem(shopItems[tabIndex][arrayIndex].ID);
					break;
				case (int) GUIMyItemShop.Tab.TAB_PANTS:
					inventory.AddPantsItem(shopItems[tabIndex][arrayIndex].ID);
					break;
				case (int) GUIMyItemShop.Tab.TAB_SHOES:
					inventory.AddShoesItem(shopItems[tabIndex][arrayIndex].ID);
					break;
			}
			
			// auto equip feature
			if(itemToCompare != null && shopItems[tabIndex][arrayIndex].Price >= itemToCompare.Price)
			{
				string modelName = null;
				
				switch(tabIndex)
				{
					case (int) GUIMyItemShop.Tab.TAB_TOP:
						modelName = "top";
					
						MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_TOP);
						break;
					case (int) GUIMyItemShop.Tab.TAB_PANTS:
						modelName = "pants";
						
						MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_PANTS);
						break;
					case (int) GUIMyItemShop.Tab.TAB_SHOES:
						modelName = "shoes";
						
						MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_SHOES);
						break;
				}
				
				if(modelName !=  null)
				{
					inventory.EquipItem(modelName, shopItems[tabIndex][arrayIndex].ID);
					GUIWindowDressingRoom.HandleAnimationOnEquip(modelName);
					// Starts the fade in Update while the camera is set to zoom on the slot just
					// equipped.
					s_lastAutoEquipTime = Time.time;
				}
			}
			else
			{
				DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_ITEMS_VISITED, false);
			}
			
			// These windows are rebuilt so they are created again from the updated money and
			// inventory.
			GUIMainMenu.Instance.RebuildWindow(GUIWindowType.PLAY);
			
			GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SKILLS);
			GUIMainMenu.Instance.RebuildWindow(GUIWindowType.DRESSING_ROOM);
		}
		else
		{
			new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Not enough money\n\n\n:(", null, new string[]{"Ok"});
		}
	}
	
	/// <summary>
	/// Maps a shop tab to the item equipped in that slot; any tab index other than top, pants or
	/// shoes returns null.
	/// </summary>
	private static ItemDescription GetEquippedItem(int p_categoryIndex, PlayerInventory p_inventory)
	{
		ItemDescription itemToCompare = null;
		
		switch(p_categoryIndex)
		{
			case (int) GUIMyItemShop.Tab.TAB_TOP:
				itemToCompare = DatabaseHelper.GetItem(p_inventory.TopEquippedItem);
				break;
			case (int) GUIMyItemShop.Tab.TAB_PANTS:
				itemToCompare = DatabaseHelper.GetItem(p_inventory.PantsEquippedItem);
				break;
			case (int) GUIMyItemShop.Tab.TAB_SHOES:
				itemToCompare = DatabaseHelper.GetItem(p_inventory.ShoesEquippedItem);
				break;
		}
		
		return itemToCompare;
	}
	
	private string getMoneyBoxText(int credit)
	{
		// For example, 250 gives "Credit: 250$".
		return "Credit: " + credit + "$";
	}
	
	private void OnFreeDollarsClick()
	{
		SetPopup(new GUIWindowFacebookSharePopup(m_parent));
	}
}
