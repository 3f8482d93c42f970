/*
 * Drives the bowling level's finish. Once the ThrowLine surface reports the player killed, a
 * countdown timer appears and the level ends when all pins rest, all ten are down, the timeout
 * passes, or Skip is pressed. On level end the knocked pins become the mission score and the
 * reward, and the next finished Update shows the result popup and removes the timer. Start must
 * run first, since it finds the pins and the throw line.
 */
using UnityEngine;

public class GUIBowlingLevel : GUILevelBase
{
  private const float TIME_OUT = 7; // seconds

  bool m_isLevelEndDialogsShown = false;

  DeadlySurface m_throwLine;
  BowlingPin[] m_pins;

  /// <summary>
  /// Stays -1 until the first frame the player is seen killed, which records real time and creates
  /// the timer.
  /// </summary>
  float m_playerKillTime = -1;

  /// <summary>
  /// Stays -1 until rewards are granted, so XP, money and rank are given only once even if
  /// OnLevelEnd runs again.
  /// </summary>
  int m_levelXP = -1;

  GUIMyTimer m_timer = null;

  protected override bool isTrickLevel
  {
    get { return false; }
  }

  protected override void OnLevelEnd()
  {
    if (GUILevelBase.s_levelMission != null)
    {
      GUILevelBase.s_levelMission.Score = getPinDownCount();
    }

    if (m_levelXP == -1)
    {
      int gameResult = getPinDownCount();

      // Twenty XP per pin, e.g. 7 pins give 140 XP, which is also converted into money and
      // respect.
      m_levelXP = gameResult * 20;
      PlayerSkills.RewardXP(m_levelXP);
      PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_levelXP));
      PlayerGlobalRank.Add(UtilityRPG.XPtoRespect(m_levelXP));
    }
  }

  protected override void Start()
  {
    base.Start();

    m_pins = (BowlingPin[])FindObjectsOfType(typeof(BowlingPin));
    m_throwLine = GameObject.Find("ThrowLine").GetComponent<DeadlySurface>();
  }

  protected override void Update()
  {
    base.Update();

    if (GUILevelBase.s_isLevelFinished)
    {
      if (!m_isLevelEndDialogsShown)
      {
        m_isLevelEndDialogsShown = true;

        int pinCount = getPinDownCount();
        // Ten pins get the top message, 8–9 and 5–7 get lesser ones, and fewer than 5 get none.
        string msg = (pinCount == 10 ? " - YOU ARE AWESOME!" :
          (pinCount >= 8 ? " - Nice job!" :
          (pinCount >= 5 ? " - Well done" : string.Empty)));

        ShowLevelEndPopup(m_levelXP, pinCount + msg, string.Empty, pinCount);

        m_levelWindow.RemoveElement(m_timer);
        m_timer = null;
      }
    }
    else if (m_throwLine.IsPlayerKilled)
    {
      if (m_playerKillTime == -1)
      {
        m_playerKillTime = Time.realtimeSinceStartup;

        m_timer = new GUIMyTimer(GUIConst.Rects.TIMER, 0);
        m_levelWindow.AddElement(m_timer);
      }

      // Nothing ends the level in the first 5.5 s after the kill. After that, any of three
      // conditions ends it, with TIME_OUT (7 s) as the cap.
      if (Time.realtimeSinceStartup - m_playerKillTime > 5.5f)
      {
        bool isRollingStopped = true;
        foreach (BowlingPin pin in m_pins)
        {
          // One awake pin is enough to keep waiting.
          if (!pin.rigidbody.IsSleeping())
          {
            isRollingStopped = false;
            break;
          }
        }

        if (isRollingStopped || getPinDownCount() == 10 || Time.realtimeSinceStartup - m_playerKillTime > TIME_OUT)
        {
          GUILevelBase.EndLevel();
        }
      }

      // Shows the seconds left, e.g. 2 s after the kill it reads 5 s. It stops updating once 7 s
      // have passed.
      if (m_timer != null && Time.realtimeSinceStartup - m_playerKillTime < TIME_OUT)
      {
        m_timer.SetTime(TIME_OUT - (Time.realtimeSinceStartup - m_playerKillTime));
      }
    }
  }

  protected override void OnGUI()
  {
    base.OnGUI();
    
    if (m_levelWindow != null && !m_levelWindow.IsPopupDrawn && m_timer != null)
    {
      Rect rect = new Rect(GUIConst.Rects.TIMER);
      rect.width *= 0.75f;
      // The Skip button is three quarters of the timer's width and centred 50 px below it. It is
      // drawn only while the timer exists and no popup is shown.
      rect.center = new Vector2(GUIConst.Rects.TIMER.center.x, GUIConst.Rects.TIMER.center.y + 40f + 10f);

      if (UtilityGUI.GUISoundButton(rect, "Skip", audio))
      {
        GUILevelBase.EndLevel();
      }
    }
  }

  int getPinDownCount()
  {
    int count = 0;
    foreach (BowlingPin pin in m_pins)
    {
      if (pin.IsDown)
        count++;
    }
    return count;
  }
}
