/*
 * Abstract base for one mission: subclasses supply the mission's texts and level name and the
 * load, start, end and completion hooks. The base keeps the story to play, the controls to show,
 * the score, time and XP reward as plain read-write state. RestartLevel clears the finished flag
 * and sets the restarted flag, and the base itself never sets the restarted flag back to false.
 */
using UnityEngine;

public abstract class GUIMissionBase
{
	protected string m_storyToPlay = string.Empty;
	protected GUIMyControlsAnim m_controlsToShow = null;
	
	protected GUIMissionBase()
	{
	}
	
	public GUIMyControlsAnim ControlsToShow { get { return m_controlsToShow; } set { m_controlsToShow = value; } }
	public string StoryToPlay { get { return m_storyToPlay; } set { m_storyToPlay = value; } }
	
	// This will return the true if the current level was restarted with the "Restart".
	protected bool m_isRestarted = false;
	public bool IsRestarted { get { return m_isRestarted; } }
	
	protected bool m_isLevelFinished;
	public bool IsLevelFinished { get { return m_isLevelFinished; } set { m_isLevelFinished = value; } }
	
	abstract public string Name { get; }
	abstract public string Description { get; }
	abstract public string RewardDescription { get; }
	abstract public string UnlockedFeature { get; }
	abstract public string LevelName { get; }
	abstract public void BeforeLoadLevel();
	abstract public void StartLevel();
	abstract public void EndLevel();
	abstract public bool IsComplete();
	/// <summary>
	/// Overrides should call this base version, or IsLevelFinished keeps its old value and
	/// IsRestarted stays false after a restart.
	/// </summary>
	virtual public void RestartLevel()
	{
		m_isLevelFinished = false;
		m_isRestarted = true;
	}
	
	protected int m_score;
	protected float m_time;
	protected int m_XPreward;
	
	public int Score { get { return m_score; } set { m_score = value; } }
	public float Time { get { return m_time; } set { m_time = value; } }
	public int XPReward { get { return m_XPreward; } set { m_XPreward = value; } }
}
