/*
 * Builds the play hub: buttons to items, skills and shop, and a four-tab level grid.
 * RebuildLevelSelectionTabBox lays each tab out as a 3×3 grid and uses mission states to decide
 * which levels are clickable, which tabs unlock, which icon each tab gets and which tab opens
 * first. Update keeps a "+Nsp" label in step with unspent skill points. It also hides the level
 * box while a popup or level load is showing and dims it after a shop auto-equip.
 */
using UnityEngine;

public class GUIWindowPlay : GUIWindowBase 
{
	private GUIMyText m_skillPointsLeftText;
	private GUIMyTabBox m_lvlTabBox;
	/// <summary>
	/// Counts Updates so a hidden level box reappears one Update later instead of at once.
	/// </summary>
	private int m_lvlTabBoxTimer;

    public GUIWindowPlay(GUIBase parent) : base(parent)
    {
		Rebuild();
    }
	
	public override void Rebuild()
	{
		base.Rebuild ();
		
		ClearElements();
		// ClearElements has already dropped the label, so the reference is reset and Update
		// recreates the label when needed.
		m_skillPointsLeftText = null;
		
		AddUnlockableButton(GetNextButtonRect(), "Items", new GUIMyButton.ButtonFunction(OnItemsButtonClick),
							DatabaseHelper.IsItemsUnlocked, DatabaseDeprecated.Variable.IS_ITEMS_VISITED, GUIWindowType.PLAY );
        AddButtonWithLockIcon(new GUIMyButton(GetNextButtonRect(), "Skill & Style", new GUIMyButton.ButtonFunction(OnSkillsButtonClick)), DatabaseHelper.IsSkillsUnlocked);
        AddButtonWithLockIcon(new GUIMyButton(GetNextButtonRect(), "Shop", new GUIMyButton.ButtonFunction(OnShopButtonClick)), DatabaseHelper.IsShopUnlocked);
		AddElement(new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Back", new GUIMyButton.ButtonFunction(OnBackButtonClick)));

		RebuildLevelSelectionTabBox();
	}
	
	public override void Update()
	{
		base.Update();
		
		PlayerSkills skills = new PlayerSkills();
		// For example, 12 overall and 9 used points gives "+3sp". The element is only replaced
		// when its text changes, not on every frame.
		if( skills.OverallSkillPoints - skills.UsedSkillPoints > 0 ) 
		{
			string skillPointsText = "+" + (skills.OverallSkillPoints - skills.UsedSkillPoints).ToString() + "sp";
			
			if( m_skillPointsLeftText == null ) 
			{
				m_skillPointsLeftText = new GUIMyText(UtilityGUI.GetButtonRect(1), skillPointsText, "LeftSkillPointsBtn");
				AddElement(m_skillPointsLeftText);
			} 
			else if( m_skillPointsLeftText.text != skillPointsText ) 
			{
				RemoveElement(m_skillPointsLeftText);
				m_skillPointsLeftText = new GUIMyText(UtilityGUI.GetButtonRect(1), skillPointsText, "LeftSkillPointsBtn");
				AddElement(m_skillPointsLeftText);
			}
		} 
		else 
		{
			if( m_skillPointsLeftText != null ) 
			{
				RemoveElement(m_skillPointsLeftText);
				m_skillPointsLeftText = null;
			}
		}

		if( m_lvlTabBox != null ) 
		{
			bool isHidden = IsPopupDrawn || m_parent.IsLoadingLevel;
			// When the box should reappear, the first Update only bumps the timer and leaves it
			// hidden. The next Update takes the else branch, shows the box and resets the timer.
			if( m_lvlTabBox.mIsHidden && !isHidden && m_lvlTabBoxTimer == 0 )
			{
				m_lvlTabBoxTimer++;
			}
			else
			{
				m_lvlTabBox.mIsHidden = isHidden;
				m_lvlTabBoxTimer = 0;
			}

			if(!m_lvlTabBox.mIsHidden)
			{
				float timeSinceLastAutoEquip = Time.time - GUIWindowShop.s_lastAutoEquipTime;
				// Within the fade-out time after an auto-equip, the box is drawn at alpha 0.15.
				// After that it lerps from alpha 0.25 to white over one second, which Color.Lerp
				// clamps; 0.5 s past the fade-out time gives alpha 0.625.
				if( Time.time - GUIWindowShop.s_lastAutoEquipTime < GUIWindowShop.AUTO_EQUIP_SHOP_FADE_OUT_TIME ) 
				{
					m_lvlTabBox.color = new Color(1,1,1, 0.15f);
				} 
				else 
				{
					m_lvlTabBox.color = Color.Lerp(new Color(1,1,1, 0.25f), Color.white, timeSinceLastAutoEquip - GUIWindowShop.AUTO_EQUIP_SHOP_FADE_OUT_TIME);
				}
			}
		}
	}
	
	private void OnLevelButtonClick(GUIMission_ReachTheFinish pMission, bool isFinished)
	{
		// Finished missions open the preview without a name or description, and their callback
		// sets nothing. Unfinished missions get their text, rewards and a callback that prepares
		// the mission as the level mission.
		GUIWindowLevelPreviewPopup popup = new GUIWindowLevelPreviewPopup(m_parent, pMission.LevelName, pMission.OverrideLvlType, isFinished ? null : pMission.Name,
												isFinished ? null : (pMission.Description + "\n\nRewards:\n" + pMission.XPReward +"XP        "+ UtilityRPG.XPtoMoney(pMission.XPReward)+"$\n"+ pMission.RewardDescription),
		delegate ()
		{
			if(!isFinished)
			{
				pMission.BeforeLoadLevel();
				GUILevelBase.LevelMission = pMission;
			}
		});
		SetPopup(popup);
	}

	private void OnItemsButtonClick()
	{
		GUIMainMenu.Instance.SetNextWindow(GUIWindowType.DRESSING_ROOM);
	}
	
	private void OnSkillsButtonClick()
	{
		GUIMainMenu.Instance.SetNextWindow(GUIWindowType.SKILLS);
	}

    private void OnShopButtonClick()
    {
        GUIMainMenu.Instance.SetNextWindow(GUIWindowType.SHOP);
    }
	
	private void OnBackButtonClick()
	{
		GUIMainMenu.Instance.SetNextWindow(GUIWindowType.MAIN);
	}

	private void RebuildLevelSelectionTabBox()
	{
		GUIMyContainer[] tabs = new GUIMyContainer[4];
		
		Rect bgRect = new Rect(GUIConst.Rects.LEVEL_BOX_RECT);
		bgRect.yMin += 40;

		// Each icon is a third of the box's width and height less 10 units of spacing, starting 10
		// units in from the box edge.
		Rect lvlIconRect = new Rect(bgRect.xMin + 10, bgRect.yMin + 10, (bgRect.width - 10) / 3 - 10, (bgRect.height - 10) / 3 - 10);
		
		GUIMission_ReachTheFinish[] lvls = GUIMissionDatabase.Instance.GetMissions();
		
		bool[] levelStates = GUIMissionDatabase.Instance.GetMissionStates();

		bool[] tabCompleted = new bool[4];
		bool[] tabIsActive = new bool[4];
		bool tabActive = true;
		
		for(int tabI = 0; tabI < 4; ++tabI)
		{
			// Counts this tab's unfinished levels, where each of the first three levels overall
			// (indices 0–2) weighs 3 and every later level weighs 1.
			int lvlToReach = 0;
			
			tabs[tabI] = new GUIMyContainer();
			tabs[tabI].Add(new GUIMyBox(bgRect, string.Empty));

			for( int i = 0; i < 9; i++ ) 
			{
				int lvlIndex = tabI * 9 + i;
				
				// With fewer than 36 missions, the remaining grid slots stay empty.
				if( lvls.Length > lvlIndex ) 
				{
					if( !levelStates[lvlIndex] ) 
					{
						if( lvlIndex <= 2 ) 
						{
							lvlToReach += 3;
						} 
						else 
						{
							++lvlToReach;
						}
					}
					
					GUIMission_ReachTheFinish curLvl = lvls[lvlIndex];
					
					string lvlName = curLvl.LevelName;
					Rect lvlButtonRect = new Rect(lvlIconRect);
					lvlButtonRect.x += (i % 3) * (lvlIconRect.width + 10);
					lvlButtonRect.y += (i / 3) * (lvlIconRect.height + 10);
					
					// A button is enabled while the running count, including this level, is at
					// most 3 and the tab is active. For example, in tab 0 an unfinished level 0
					// gives 3 (enabled) and an unfinished level 1 gives 6 (disabled). Later tabs
					// enable up to three unfinished levels.
					tabs[tabI].Add(new GUIMyLevelButton(lvlButtonRect, lvlName, levelStates[lvlIndex], (lvlToReach <= 3 && tabActive), 
					                                    curLvl.OverrideLvlType,	
						delegate() 
						{ 
							 // curLvl and lvlIndex are declared inside the loop, so each delegate
							 // captures its own values. levelStates is read when the button is
							 // clicked.
							 OnLevelButtonClick(curLvl, levelStates[lvlIndex]);
						}));
				}
			}

			tabIsActive[tabI] = tabActive;
			// The next tab unlocks only if this tab's count is at most 2, so tab 0 must have
			// levels 0–2 all finished.
			tabActive = (lvlToReach <= 2);
			// Despite the name, this is true for an active tab that still has unfinished levels.
			// Such tabs get the star icon, and the first one becomes the selected tab.
			tabCompleted[tabI] = (lvlToReach > 0 && tabIsActive[tabI]);
		}
		
		m_lvlTabBox = new GUIMyTabBox(GUIConst.Rects.LEVEL_BOX_RECT, new string[] { "Beginner", "Advanced", "Pro", "HARDCORE" }, tabs);

		int firstUncompletedTab = -1;
		for(int tabI = 0; tabI < 4; ++tabI)
		{
			if( tabCompleted[tabI] ) 
			{
				if( firstUncompletedTab == -1 ) 
				{
					firstUncompletedTab = tabI;
				}

				m_lvlTabBox.mAdditionalElements.Add(GetIcon(m_lvlTabBox.GetTabButtonRect(tabI), true, GUIConst.Textures.MF_ICON_STAR, true));
			}
			else if( !tabIsActive[tabI] ) 
			{
				m_lvlTabBox.mAdditionalElements.Add(GetIcon(m_lvlTabBox.GetTabButtonRect(tabI), true, GUIConst.Textures.MF_ICON_LOCK, false));
			} 
			else 
			{
				m_lvlTabBox.mAdditionalElements.Add(GetIcon(m_lvlTabBox.GetTabButtonRect(tabI), true, GUIConst.Textures.MF_ICON_CHECK, false));
			}
		}
		
		// If no active tab has unfinished levels, the tab box keeps its default selection.
		if( firstUncompletedTab != -1 )
		{
			m_lvlTabBox.mSelectedTab = firstUncompletedTab;
		}

		AddElement(m_lvlTabBox);
	}
	
}
