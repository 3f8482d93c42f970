/*
 * Scores a high-jump level by the raised height of its planks, the DeadlySurface objects found in
 * Start. Once any plank reports the player killed, the level ends 3.4 s later. On level end the
 * height becomes the mission score and earns 15 XP per metre, and the next finished Update shows
 * the height in metres and feet with a rating.
 */
using UnityEngine;

public class GUIHighJumpLevel : GUILevelBase
{
  bool m_isLevelEndDialogsShown = false;

  DeadlySurface[] m_planks;

  float m_playerKillTime = -1;

  int m_levelXP = -1;

  protected override bool isTrickLevel
  {
    get { return false; }
  }

  protected override void OnLevelEnd()
  {
    if (GUILevelBase.s_levelMission != null)
    {
      GUILevelBase.s_levelMission.Score = getHeight();
    }

    if (m_levelXP == -1)
    {
      m_levelXP = getHeight() * 15;
      PlayerSkills.RewardXP(m_levelXP);
      PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_levelXP));
      PlayerGlobalRank.Add(UtilityRPG.XPtoRespect(m_levelXP));
    }
  }

  protected override void Start()
  {
    base.Start();
    
    m_planks = (DeadlySurface[])FindObjectsOfType(typeof(DeadlySurface));
    
    m_forceContinueAfterFinish = true;
  }

  protected override void Update()
  {
    base.Update();

    if (GUILevelBase.s_isLevelFinished)
    {
      if (!m_isLevelEndDialogsShown)
      {
        m_isLevelEndDialogsShown = true;

        int height = getHeight();
        string msg = (height >= 30 ? " - AWESOME!" :
          (height >= 25 ? " - Nice job!" :
          (height >= 20 ? " - Well done" : string.Empty)));

        // For example, 25 m shows "25m (82.0ft) - Nice job!".
        ShowLevelEndPopup(m_levelXP, height + "m (" + (height/0.3048f).ToString("0.0") + "ft)" + msg, string.Empty, height);
      }
    }
    else
    {
      foreach (DeadlySurface plank in m_planks)
      {
        if (plank.IsPlayerKilled)
        {
          // One kill time is shared by all planks and is set by the first killed plank seen.
          if (m_playerKillTime == -1)
          {
            m_playerKillTime = Time.realtimeSinceStartup;
          }

          if (Time.realtimeSinceStartup - m_playerKillTime > 3.4f)
          {
            GUILevelBase.EndLevel();
          }
        }
      }
    }
  }

  int getHeight()
  {
    int height = 0;
    foreach (DeadlySurface plank in m_planks)
    {
      // Planks at local y 0 or without a parent are skipped. If none qualify, the height is 0.
      if (plank.transform.localPosition.y != 0 && plank.transform.parent != null)
      {
        // The parent's y is clamped to 0–999, and adding 0.5 before truncating rounds to the
        // nearest metre, e.g. 24.6 becomes 25.
        height = Mathf.Max(height, (int)(Mathf.Clamp(plank.transform.parent.localPosition.y, 0, 999) + 0.5f));
      }
    }
    return height;
  }
}
