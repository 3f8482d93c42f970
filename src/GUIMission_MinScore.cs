/// <summary>
/// Finish-line mission that also requires m_score to reach a minimum; with minScore 500, a score of
/// 500 succeeds while 499 leaves the mission unfinished.
/// </summary>
public class GUIMission_MinScore : GUIMission_ReachTheFinish
{
	private	int		m_minScore;
	
	public GUIMission_MinScore(string					levelName,
								Callback				successCallback,
								string					name,
								string					description,
								string					rewardDescription,
								string					unlockedFeature,
								int		minScore)
				:base(	levelName,
						successCallback,
						name,
						description,
						rewardDescription,
						unlockedFeature)
	{
		m_minScore	=	minScore;
	}
	

	
	#region Overrides of GUIMission_ReachTheFinish
	
	protected override bool GetIsLevelFinished()
	{
		return m_isLevelFinished && m_score >= m_minScore;
	}
	
	#endregion
}
