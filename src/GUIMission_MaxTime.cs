/*
 * Finish-line mission that also requires the recorded level time not to exceed a limit; with
 * maxTime 60, a time of exactly 60 still succeeds but 60.5 does not.
 */
using UnityEngine;
public class GUIMission_MaxTime : GUIMission_ReachTheFinish
{
	private	float	m_maxTime;
	
	public GUIMission_MaxTime(string					levelName,
								Callback				successCallback,
								string					name,
								string					description,
								string					rewardDescription,
								string					unlockedFeature,
								float		maxTime)
				:base(	levelName,
						successCallback,
						name,
						description,
						rewardDescription,
						unlockedFeature)
	{
		m_maxTime	=	maxTime;
	}
	

	
	#region Overrides of GUIMission_ReachTheFinish
	
	protected override bool GetIsLevelFinished()
	{
		return m_isLevelFinished && m_time <= m_maxTime;
	}
	
	#endregion
}
