using UnityEngine;

/// <summary>
/// Class that allows you to store player skills.
/// </summary>
public class PlayerSkills
{
	/// <summary>
	/// How much is worth one skill point.
	/// </summary>
	public const float SKILL_POINT_VALUE = 0.1f;

	private float m_jumpPower = 0f;
	private float m_airRotSpeed = 0f;
	private float m_groundRotSpeed = 0f;
	private float m_speed = 0f;
	private int m_overallSkillPoints = 0;
	private int m_usedSkillPoints = 0;
	private int m_level = 1;
	private int m_levelXP = 0;
	private int m_levelXPNeeded = 0;
	/// <summary>
	/// Entries are cumulative XP totals, so a level's own need is the gap to the previous entry:
	/// level 3 needs 2025 - 1235 = 790.
	/// </summary>
	private int[] XP_REQ = { 550, 1235, 2025, 2850, 3700, 4600, 5550, 7100, 9100, 11600, 14600, 18100, 22100, 26600, 31600, 37100, 0 };

	/// <summary>
	/// Static so the flag outlives the throwaway instance built in RewardXP; nothing in this class
	/// clears it.
	/// </summary>
	private static bool s_isNextLevel = false;

	/// <summary>
	/// Creates a new set of PlayerSkills.
	/// </summary>
	public PlayerSkills()
	{
		// Finding out what all the player skills are.
		this.m_jumpPower = DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.JUMP_POWER, 0f);
		this.m_airRotSpeed = DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.AIR_ROT_SPEED, 0f);
		this.m_groundRotSpeed = DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.GROUND_ROT_SPEED, 0f);
		this.m_speed = DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.SPEED, 0f);

		// Calculate the total & used SP
		this.m_overallSkillPoints = (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.SKILL_POINTS, 0f) / SKILL_POINT_VALUE + 0.00001f);
		// The tiny offset stops float error from truncating a whole count down by one, e.g. a
		// quotient of 2.9999998 becoming 2 instead of 3.
		this.m_usedSkillPoints = (int)((this.m_jumpPower + this.m_airRotSpeed + this.m_groundRotSpeed + this.m_speed) / SKILL_POINT_VALUE + 0.00001f);

		// Figuring out the XP needed for next level
		this.m_level = (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.LEVEL, 1f) + 0.00001f);
		this.m_levelXP = (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.LEVEL_XP, 0f) + 0.00001f);
		if (this.m_level == 1)
		{
			this.m_levelXPNeeded = XP_REQ[0];
		}
		else
		{
			// Valid only for levels 2 to 17; any other stored level indexes outside XP_REQ.
			this.m_levelXPNeeded = XP_REQ[m_level - 1] - XP_REQ[m_level - 2];
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance level has been updated.
	/// </summary>
	public static bool IsNextLevel
	{
		get { return s_isNextLevel; }
		set { s_isNextLevel = value; }
	}

	/// <summary>
	/// Gets the power of the jump.
	/// </summary>
	/// <value>The power of the jump.</value>
	public float JumpPower
	{
		get { return this.m_jumpPower; }
	}

	/// <summary>
	/// Gets the speed of the air rotation.
	/// </summary>
	/// <value>The speed of the air rotation.</value>
	public float AirRotSpeed
	{
		get { return this.m_airRotSpeed; }
	}

	/// <summary>
	/// Gets the speed of the ground rotation.
	/// </summary>
	/// <value>The speed of the ground rotation.</value>
	public float GroundRotSpeed
	{
		get { return this.m_groundRotSpeed; }
	}

	/// <summary>
	/// Gets the speed of the player.
	/// </summary>
	/// <value>The speed of the player.</value>
	public float Speed
	{
		get { return this.m_speed; }
	}

	/// <summary>
	/// Gets all the skill points earn by the player.
	/// </summary>
	/// <value>Overall skill points.</value>
	public int OverallSkillPoints
	{
		get { return this.m_overallSkillPoints; }
	}

	/// <summary>
	/// Gets the number of skill points used by the player
	/// </summary>
	/// <value>Skill points used the player.</value>
	public int UsedSkillPoints
	{
		get { return this.m_usedSkillPoints; }
	}

	/// <summary>
	/// Gets the overall level of the player.
	/// </summary>
	/// <value>The level of the player.</value>
	public int Level
	{
		get { return this.m_level; }
	}

	/// <summary>
	/// Gets the overall player XP.
	/// </summary>
	/// <value>The XP the player currently has.</value>
	public int LevelXP
	{
		get { return this.m_levelXP; }
	}

	/// <summary>
	/// Gets the XP needed for the next level.
	/// </summary>
	/// <value>XP needed.</value>
	public int LevelXPNeeded
	{
		get { return this.m_levelXPNeeded; }
	}

	/// <summary>
	/// Reward XP to the player.
	/// Only used when the player successfully complete a level in Career or BossMode.
	/// rewardXP Amount of XP to reward the player with.
	/// </summary>
    /// <param name="rewardXP"></param>
	public static void RewardXP(int rewardXP)
	{
		// Instantiate the PlayerSkills class.
		PlayerSkills playerSkills = new PlayerSkills();
		// Level 17 is the cap; rewards at or above it change nothing.
		if (playerSkills.Level < 17)
		{
			// LevelXP is progress within the current level, not a running total.
			int levelXP = playerSkills.LevelXP + rewardXP;
			if (levelXP >= playerSkills.LevelXPNeeded)
			{
				IsNextLevel = true;
				// Complete the level
				DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.LEVEL, playerSkills.Level + 1);
				// Sets (does not add to) the total skill points from the old level: leaving level
				// 3 stores 0.1 * (8 + 6), i.e. 14 points.
				DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.SKILL_POINTS, PlayerSkills.SKILL_POINT_VALUE * (8f + playerSkills.Level * 2f));
				// Surplus XP carries over unless the need was hit exactly or the new level is the
				// cap. Only one level is gained per reward, even if the surplus exceeds the next
				// level's need.
				if (levelXP != playerSkills.LevelXPNeeded && playerSkills.Level + 1 != 17)
				{
					DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.LEVEL_XP, levelXP - playerSkills.LevelXPNeeded);
				}
				else
				{
					DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.LEVEL_XP, 0f);
				}
			}
			else
			{
				DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.LEVEL_XP, levelXP);
			}
		}
	}
}
