/*
 * Skills window with four skill bars that take points, six style bars, a points-left box, a level
 * and XP text, a redistribute button and a back button with a warning. Points left are overall
 * minus used skill points. Moving a skill bar or pressing redistribute writes to
 * DatabaseDeprecated and asks the main menu to rebuild this window, so every bar is created again
 * from stored values. Update re-reads the points every frame and blocks Back while any points
 * remain unspent.
 */
using UnityEngine;

public class GUIWindowSkills : GUIWindowBase 
{
	private GUIMyText m_skillPointsNotSpendText;
	private GUIMyButton m_exitBtn;
	
	public GUIWindowSkills(GUIBase parent)
		: base(parent)
	{
		Rebuild();
	}
	
	public override void Rebuild ()
	{
		base.Rebuild();
		
		ClearElements();
		
		AddWindowTitle("Skill & Style");
		
		PlayerInventory inventory = new PlayerInventory();
		PlayerSkills skills = new PlayerSkills();
		// For example, 10 overall and 7 used leave 3, so the plus controls are enabled.
		int skillPoints = skills.OverallSkillPoints - skills.UsedSkillPoints;
		bool plusActive = skillPoints > 0;
		
		// skills
		createSkillBar(0, "Jump\nPower",		DatabaseDeprecated.Variable.JUMP_POWER,			plusActive, inventory);
		createSkillBar(1, "Air\nSpin",			DatabaseDeprecated.Variable.AIR_ROT_SPEED,		plusActive, inventory);
		createSkillBar(2, "Ground\nSpin&Grip",	DatabaseDeprecated.Variable.GROUND_ROT_SPEED,	plusActive, inventory);
		createSkillBar(3, "Speed",				DatabaseDeprecated.Variable.SPEED,				plusActive, inventory);
		
		
		// skillpoints
		Rect skillPointsRect = UtilityGUI.GetButtonRect(4, 10f, GUIConst.MF_HEADING_TEX_RECT.yMax + 10f);
		// Widened by 85, the same amount as the skill bars, so the box lines up with them.
		skillPointsRect.xMax = skillPointsRect.xMax + 85f;
		AddElement(new GUIMyBox(skillPointsRect, "Skill Points Left: " + skillPoints));
		
		// styles
		createStyleBar(0, "Rail\nStyle",		DatabaseDeprecated.Variable.RAIL_STYLE);
		createStyleBar(1, "Jump\nStyle",		DatabaseDeprecated.Variable.JUMP_STYLE);
		createStyleBar(2, "Air Trick\nStyle",	DatabaseDeprecated.Variable.AIR_STYLE);
		createStyleBar(3, "Slide Trick\nStyle",	DatabaseDeprecated.Variable.GROUND_STYLE);
		createStyleBar(4, "Ride\nStyle",		DatabaseDeprecated.Variable.SPEED_STYLE);
		createStyleBar(5, "Wallride\nStyle",	DatabaseDeprecated.Variable.WALLRIDE_STYLE);
		
		// style info
		Rect infoTextRect = UtilityGUI.GetButtonRect(6, 330f, GUIConst.MF_HEADING_TEX_RECT.yMax - 40f);
		infoTextRect.xMax = infoTextRect.xMax + 45f;
		infoTextRect.height = infoTextRect.height * 2f;
		AddElement(new GUIMyBox(infoTextRect, "Sick tricks improve your style.\nThe more style you have the more XP and cash you get!"));
		
		// level and xp
		Rect levelRect = UtilityGUI.GetButtonRect(0);
		string levelText = "Level: " + skills.Level;
		// The XP progress line is only added below level 17; at level 17 or higher, only the level
		// is shown.
		if(skills.Level < 17)
		{
					levelText += "\nXP: " + skills.LevelXP + "/" + skills.LevelXPNeeded;
		}
		AddElement(new GUIMyText(levelRect, levelText, "LevelAndXPInfo"));
		
		// reset
		Rect skillPointRect = UtilityGUI.GetButtonRect(1);
		AddElement(new GUIMyButton(skillPointRect, "Redistribute Points", onResetButtonClick));
		
		// exit warning
		Rect exitWarningRect = new Rect(GUIConst.Rects.BACK_BUTTON);
		// Moves the rect up by one back-button height, then raises its top by 40% of that height.
		// For example, a back button at y 400 with height 50 gives a text area from 330 to 400,
		// ending where the button starts.
		exitWarningRect.y = exitWarningRect.y - exitWarningRect.height;
		exitWarningRect.yMin = exitWarningRect.yMin - exitWarningRect.height * 0.4f;
		m_skillPointsNotSpendText = new GUIMyText(exitWarningRect, "SPEND all your\nSKILL POINTS first!", "MusicInfoError");
		AddElement(m_skillPointsNotSpendText);
		
		// back button
		m_exitBtn = new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Back", 
			() => { OnBackButtonClick(GUIWindowType.PLAY); });
		AddElement(m_exitBtn);
	}
	
	public override void Update()
	{
		base.Update();
		
		PlayerSkills skills = new PlayerSkills();
		int skillPoints = skills.OverallSkillPoints - skills.UsedSkillPoints;
		
		// Color.clear hides the warning without removing it; Back stays disabled as long as any
		// point is unspent.
		if(skillPoints > 0)
		{
			m_skillPointsNotSpendText.color = Color.white;
			m_exitBtn.isActive = false;
		}
		else
		{
			m_skillPointsNotSpendText.color = Color.clear;
			m_exitBtn.isActive = true;
		}
	}
	
	/// <summary>
	/// Builds one skill bar in the left column. The plus control is active only while points remain
	/// and the stored value is below 0.99. Active bars get a star icon.
	/// </summary>
	private void createSkillBar(int skillBarIndex, string skillBarName, DatabaseDeprecated.Variable skillBarVariable, bool active, PlayerInventory pInventory)
	{
		Rect skillBarRect = UtilityGUI.GetButtonRect(skillBarIndex, 10f, GUIConst.MF_HEADING_TEX_RECT.yMax + 10f);
		skillBarRect.xMax = skillBarRect.xMax + 85f;
		
		// get skill level
		float skillState =  DatabaseDeprecated.Instance.GetFloat(skillBarVariable, 0f);
		active = active && skillState < 0.99f;
		
		GUIMySkillBar skillBar = new GUIMySkillBar(	skillBarRect, 
													skillBarName, 
													(nextValue) => {onBarChange(skillBarVariable, nextValue);}, 
													skillState,
													(int) ( pInventory.GetBoost( DatabaseHelper.VariableToBoostType( skillBarVariable ) ) / 0.1f + 0.5f ),
													(Texture2D) Resources.Load("Textures/SkillBarBG"),
													(Texture2D) Resources.Load("Textures/SkillBarSlider"),
													active);
			
		if(active)
		{
			AddElementWithIcon(skillBar, GUIConst.Textures.MF_ICON_STAR, true);
		}
		else
		{
			AddElement(skillBar);
		}
	}
	
	private void createStyleBar(int styleBarIndex, string styleBarName, DatabaseDeprecated.Variable styleBarVariable)
	{
		Rect styleBarRect = UtilityGUI.GetButtonRect(styleBarIndex, 330f, GUIConst.MF_HEADING_TEX_RECT.yMax - 40f);
		styleBarRect.xMax = styleBarRect.xMax + 85f;
		// Style values are only read here with a default of 0; nothing in this window writes them.
		float skillState =  DatabaseDeprecated.Instance.GetFloat(styleBarVariable, 0f);
		GUIMyStyleBar styleBar = new GUIMyStyleBar(	styleBarRect, 
													styleBarName, 
													skillState, 
													(Texture2D) Resources.Load("Textures/StyleBarBG"),
													(Texture2D) Resources.Load("Textures/StyleBarSlider"),
													true);
		AddElement(styleBar);
	}
	
	/// <summary>
	/// Zeroes the four skill values only; style values are left as they are. The rebuild then
	/// recreates every bar from the zeroed values.
	/// </summary>
	private void onResetButtonClick()
	{
		DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.JUMP_POWER, 0f);
		DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.AIR_ROT_SPEED, 0f);
		DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.GROUND_ROT_SPEED, 0f);
		DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.SPEED, 0f);
		
		GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SKILLS);
	}
	
	/// <summary>
	/// Stores the value chosen on the bar, then rebuilds the window so the points left, the plus
	/// states and the star icons are read again.
	/// </summary>
	private void onBarChange(DatabaseDeprecated.Variable skillVariable, float nextValue)
	{
		DatabaseDeprecated.Instance.SetFloat(skillVariable, nextValue);
		
		GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SKILLS);
	}
}
