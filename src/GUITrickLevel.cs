/*
 * Runs a timed trick level. Trick controllers push their running total and style multiplier into
 * static fields through ReportScore and ReportStyle. Each frame, Update copies those values into
 * instance fields through updateScore, until one frame after the level finishes or times out.
 * Update also drives the timer colour, fails the level at timeout and feeds the live score
 * display. OnLevelEnd freezes the finish time and grants XP, money and rank. The end popup then
 * adds a time bonus that grows with the time left, and OnLevelWasLoaded clears the statics for the
 * next level.
 */
using UnityEngine;

public class GUITrickLevel : GUILevelBase
{
	private const float MAX_TIME_MULTIPLIER = 5.0f;
	private static float s_lastScoreReportTime = -100;

	// latest trick
	private static int s_lastScore = 0;
	private static int s_score = 0;
	private static string s_latestTrick = null;
	private static int s_latestTrickScore = 0;

	// best trick
	private static int s_bestTrickScore = 0;
	private static string s_bestTrick = string.Empty;

	// style
	private static float s_styleMultiplicator = 0;

	private bool m_lastScoreReportFramePassed = false;
	public float LevelTime = 60; // seconds
	private bool m_isTimeOut = false;
	private float m_finishTime = -1;
	private GUIMyTimer m_timer = null;
	private GUIMyTrickScore m_scoreGUI = null;

	private int m_score = 0;
	private int m_levelXP = -1;
	private int m_styleXP = 0;
	private int m_styleMoney = 0;
	private float m_styleMultiplicator = 0.0f;
	private bool m_isLevelEndDialogsShown = false;

	private GameObject m_player = null;

	// Report score is called by each trick controller
	// It stores the latest trick string
	// and also calculates the latest trick score
	public static void ReportScore(int pScore, string pLatestTrick)
	{
		// The reported score is cumulative, so this trick's value is the change since the last
		// report: going from 120 to 300 gives 180. The strict comparison keeps the earlier trick
		// when two tricks tie.
		s_latestTrickScore = pScore - s_lastScore; 
		if (s_latestTrickScore > s_bestTrickScore) {
			s_bestTrickScore = s_latestTrickScore;
			s_bestTrick = pLatestTrick;
		}
		s_lastScore = pScore;
		s_score = pScore;
		s_latestTrick = pLatestTrick;
		// Uses real time since startup, not level time, and hands it to the score display for
		// timing.
		s_lastScoreReportTime = Time.realtimeSinceStartup;
	}
	
	public static void ReportStyle(float pStyleMultiplicator) 
	{
		s_styleMultiplicator = pStyleMultiplicator;
	}
	
	protected override bool isTrickLevel
	{
		get
		{
			return true;
		}
	}
	
	protected override void OnLevelEnd()
	{
		m_forcePause = true;
		m_finishTime = Time.timeSinceLevelLoad;

		updateScore();
		if (s_levelMission !=null)
		{
			s_levelMission.Time = m_finishTime;
			s_levelMission.Score = getScoreWithTimeBonus();
		}
		// The -1 sentinel means rewards are granted at most once per instance, even if OnLevelEnd
		// runs again. For a score of 1000 and a style of 0.5, the XP is 50 + ScoreToXP(1000) +
		// ScoreToXP(500).
		if ( m_levelXP == -1 )
		{
			int score = getScoreWithTimeBonus();
			m_levelXP = 50+UtilityRPG.ScoreToXP(score);
			m_styleXP = UtilityRPG.ScoreToXP((int)(score*m_styleMultiplicator));
			m_styleMoney = UtilityRPG.XPtoMoney(m_styleXP);
			m_levelXP += m_styleXP;
			PlayerSkills.RewardXP(m_levelXP);
			PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_levelXP));
			PlayerGlobalRank.Add(UtilityRPG.XPtoRespect(m_levelXP));
		}
	}

	protected override void Start()
	{
		base.Start();
		m_timer = new GUIMyTimer(GUIConst.Rects.TIMER, LevelTime);
		m_levelWindow.AddElement(m_timer);
		m_scoreGUI = new GUIMyTrickScore(
			gameObject.GetComponentInChildren<Light>().audio,
			audio);
		m_levelWindow.AddElement(m_scoreGUI);
	}

	protected override void Update()
	{
		base.Update();
		updateScore();
	
		if (m_isTimeOut || s_isLevelFinished)
		{
			// updateScore has already run this frame with the flag still false, so the frame that
			// first sees the end still takes one last copy; later reports are ignored.
			m_lastScoreReportFramePassed = true;
		}

		if (!m_isLevelEndDialogsShown && s_isLevelFinished)
		{
			m_isLevelEndDialogsShown = true;
			int score = getScoreWithTimeBonus();
			int timeBonus = getTimeBonus();
			// Score minus bonus is the raw score, so this ratio is the total multiplier. With
			// LevelTime 60, a finish at 30 and a raw score of 100, the bonus is 250, the score 350
			// and the multiplier 3.50. A zero base prints "-".
			float timeBonusMultiplicator = score-timeBonus;
			if (timeBonusMultiplicator!=0)
			{
				timeBonusMultiplicator = score/timeBonusMultiplicator;
			}
			string text = "Rest time: "+UtilityGUI.GetTimeString(LevelTime-m_finishTime)+
				" -> multiplier: "+(timeBonusMultiplicator==0 ? "-" : timeBonusMultiplicator.ToString("n2"))+
				" -> bonus: "+getTimeBonus(); 

			if (m_styleXP!=0)
			{
				text += "\nStyle bonus: "+m_styleXP+"XP";
				if (m_styleMoney!=0)
				{
					text += " and "+m_styleMoney+"$";
				}
			}

			// Show best trick
			if ( s_bestTrick !=  string.Empty)
			{
				text += "\n\nBest trick: "+s_bestTrick;
				text += "\nBy score: "+s_bestTrickScore;
			}

			ShowLevelEndPopup(m_levelXP, "Score: "+score, text, getScoreWithTimeBonus());
		}

		float timeForState = Time.timeSinceLevelLoad;
		if (s_isLevelFinished)
		{
			m_timer.TimerState = GUIMyTimer.State.FINISHED;
			timeForState = m_finishTime; 
		}
		else if (timeForState > LevelTime)
		{
			m_timer.TimerState = GUIMyTimer.State.TIME_OUT;
			// we need to set it into the future be cause we want resume it later
			timeForState = LevelTime + 0.015f;
			m_isTimeOut = true;
			
			SetLevelFailed("Time Out!");
			m_forcePause = true;
		} else if (timeForState > 0.75 * LevelTime)
		{
			m_timer.TimerState = GUIMyTimer.State.RED;
		} else if (timeForState > 0.5 * LevelTime)
		{
			m_timer.TimerState = GUIMyTimer.State.YELLOW;
		}

		if (LevelTime >= timeForState)
		{
			m_timer.SetTime(LevelTime-timeForState);
		} else {
			m_timer.SetTime(timeForState-LevelTime);
			m_timer.text = "-"+m_timer.text;
		}
		
		if (m_scoreGUI != null) {
			// This sets the score before everything else
			// this is need to have a delay for the score
			if (!m_isTimeOut && !s_isLevelFinished)
			{
				m_scoreGUI.Score = getScoreWithTimeBonus();
				m_scoreGUI.m_lastScoreReportTime = s_lastScoreReportTime;
				m_scoreGUI.m_latestTrick = s_latestTrick;
			} else {
				// The element is removed and nulled at the end, so this branch runs only once.
				m_levelWindow.RemoveElement(m_scoreGUI);
				m_scoreGUI = null;
			}
		}
	}
	
	public override void OnLevelWasLoaded(int level)
	{
		base.OnLevelWasLoaded(level);
		// The statics outlive scene loads, so each new level must clear them here.
		s_lastScoreReportTime = 0;
		s_lastScore = 0;
		s_score = 0;
		s_styleMultiplicator = 0;
		s_latestTrick = null;
		s_bestTrickScore = 0;
		s_bestTrick = string.Empty; 
	}

	private void updateScore()
	{
		// The second condition lets exactly one more copy happen on the frame where the finish or
		// timeout is first seen.
		if ( (!m_isTimeOut && !s_isLevelFinished) ||
			 !m_lastScoreReportFramePassed )
		{
			m_score = s_score;
			m_styleMultiplicator = s_styleMultiplicator;
		}
	}

	private int getTimeBonus()
	{
		// The remaining fraction of time times 5 times the raw score: a finish at 45 of 60 with a
		// score of 200 gives 0.25*5*200 = 250.
		return (int)((1.0f - (m_finishTime/LevelTime))*MAX_TIME_MULTIPLIER*m_score);
	}

	private int getScoreWithTimeBonus()
	{
		if (s_isLevelFinished)
		{
			// Matches the raw score plus getTimeBonus, but is computed in one cast, so it can
			// differ from their sum by one through truncation.
			return (int)((1.0f - (m_finishTime/LevelTime))*MAX_TIME_MULTIPLIER*m_score + m_score);
		} else {
			return m_score;
		}
	}
}
