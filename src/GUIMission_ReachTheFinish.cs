/*
 * Mission that succeeds when the level is finished, holding the texts shown for it and paying its
 * reward. EndLevel asks the virtual GetIsLevelFinished, which subclasses narrow with extra
 * conditions. On success it fires the callback and marks the mission complete.
 */
using UnityEngine;


public class GUIMission_ReachTheFinish : GUIMissionStartFunctBase
{
	public delegate void Callback();
	
	protected	bool					m_isComplete					=	false;
	private		string					m_name;
	private		string					m_description;
	private		string					m_rewardDescription;
	private		string					m_unlockedFeature;
	private		string					m_levelName;
	public		Callback				m_successCallback;
	
	private		bool					m_isRewarded					=	false;
	
	public GUIMission_ReachTheFinish(string					levelName,
									 Callback					successCallback,
									 string					name,
									 string					description,
									 string					rewardDescription,
									 string					unlockedFeature)
	{
		m_levelName		=	levelName;
		m_successCallback	+=	successCallback;
		
		m_name				=	name;
		m_description		=	description;
		m_rewardDescription	=	rewardDescription;
		m_unlockedFeature	=	unlockedFeature;
	}
	
	#region Overrides of GUIMissionBase
	
	public override string Name
	{
		get
		{
			return m_name;
		}
	}

	public override string Description
	{
		get
		{
			return m_description;
		}
	}

	/// <summary>
	/// Builds the reward text from the semicolon-separated feature list. "A;B" puts "A and B
	/// features unlocked!\n" before the reward description, "A" puts "A feature unlocked!\n", and
	/// an empty string adds no prefix.
	/// </summary>
	public override string	RewardDescription
	{
		get
		{
			string	rewardPrefix	=	string.Empty;
			if (m_unlockedFeature.Contains(";"))
			{
				string[] unlockedFeatures	=	m_unlockedFeature.Split(';');
				for (int i = 0; i < unlockedFeatures.Length; i++)
				{
					if (rewardPrefix.Length > 0)
					{
						rewardPrefix	+=	" and ";
					}
					rewardPrefix		+=	unlockedFeatures[i];
				}
				rewardPrefix			+=	" features unlocked!\n";
			}
			else if (m_unlockedFeature.Length > 0)
			{
				rewardPrefix			=	m_unlockedFeature + " feature unlocked!\n";
			}
			return rewardPrefix + m_rewardDescription;
		}
	}
	
	public override string	UnlockedFeature
	{
		get
		{
			return m_unlockedFeature;
		}
	}
	
    public override string LevelName
	{
		get
		{
			return m_levelName;
		}
	}

	protected virtual bool GetIsLevelFinished()
	{
		return m_isLevelFinished;
	}
	
	public override void EndLevel()
	{
		if (GetIsLevelFinished())
		{
			m_successCallback();
			// The callback runs on every successful EndLevel, but the XP and the money derived
			// from it are paid only once per mission object.
			if (!m_isRewarded)
			{
				PlayerSkills.RewardXP(m_XPreward);
				PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_XPreward));
				m_isRewarded		=	true;
			}
			m_isComplete		=	true;
		}
	}
	
	public override bool IsComplete()
	{
		return m_isComplete;
	}
	
	#endregion
}
