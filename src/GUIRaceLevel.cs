/*
 * Times a race level from level load and rewards finishing under LevelTime. Each frame Update
 * passes the elapsed time to an on-screen timer, frozen at the finish time once the level ends.
 * OnLevelEnd pauses, records the finish time on the mission and grants rewards once. Update then
 * shows the end popup once.
 */
using UnityEngine;

public class GUIRaceLevel : GUILevelBase
{
	private float m_finishTime = -1f;
	private GUIMyTimer m_timer;
	private int m_levelXP = -1;
	private bool m_isLevelEndDialogsShown;

	public float LevelTime = 60;

	protected override bool isTrickLevel
	{
		get
		{
			return false;
		}
	}

	protected override void OnLevelEnd()
	{
		m_forcePause = true;
		m_finishTime = Time.timeSinceLevelLoad;

		if (GUILevelBase.s_levelMission != null)
			GUILevelBase.s_levelMission.Time = m_finishTime;

		// Adding XP only once!
		if (m_levelXP == -1)
		{
			float timeDiff = Mathf.Max(0, LevelTime - m_finishTime);
			// 100 base XP plus 5 per second under LevelTime, e.g. finishing at 45 s of 60 gives
			// 175 XP; finishing late gives 100.
			m_levelXP = 100 + (int)(timeDiff * 5.0f);
			PlayerSkills.RewardXP(m_levelXP);
			PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_levelXP));
			PlayerGlobalRank.Add(UtilityRPG.XPtoRespect(m_levelXP));
		}
	}

	protected override void Start()
	{
		base.Start();

		m_timer = new GUIMyTimer(GUIConst.Rects.TIMER, 0.0f);
		m_levelWindow.AddElement(m_timer);
	}

	protected override void Update()
	{
		base.Update();

		float curTime = Time.timeSinceLevelLoad;
		if (GUILevelBase.s_isLevelFinished)
		{
			m_timer.TimerState = GUIMyTimer.State.FINISHED;
			curTime = m_finishTime;
		}

		m_timer.SetTime(curTime);

		if (!m_isLevelEndDialogsShown && GUILevelBase.s_isLevelFinished)
		{
			m_isLevelEndDialogsShown = true;
			// Show Dialog just once!
			this.ShowLevelEndPopup(m_levelXP, "Time: " + UtilityGUI.GetTimeString(m_finishTime), string.Empty, (int)(m_finishTime * 1000));
		}
	}
}
