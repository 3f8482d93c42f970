/*
 * Ends the darts level one second after the dartboard reports a player result. It then records the
 * score, grants rewards and shows a popup with the score and result text. With no result, neither
 * rewards nor a popup are produced.
 */
using UnityEngine;

public class GUIDartsLevel : GUILevelBase
{
  [SerializeField]
  Dartboard LevelDartboard;

  bool m_isLevelEndDialogsShown = false;

  /// <summary>
  /// Stays -1 until the first frame a result exists, then holds that frame's real time.
  /// </summary>
  float m_hitTime = -1;

  int m_levelXP = -1;

  protected override bool isTrickLevel
  {
    get { return false; }
  }

  protected override void OnLevelEnd()
  {
    if (LevelDartboard.PlayerResult != null)
    {
      if (GUILevelBase.s_levelMission != null)
      {
        GUILevelBase.s_levelMission.Score = LevelDartboard.PlayerResult.Score;
      }

      if (m_levelXP == -1)
      {
        // Gives roughly 3⅓ XP per point, truncated to an int, and granted only once.
        m_levelXP = (int)(LevelDartboard.PlayerResult.Score * 3.3333333f);
        PlayerSkills.RewardXP(m_levelXP);
        PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_levelXP));
        PlayerGlobalRank.Add(UtilityRPG.XPtoRespect(m_levelXP));
      }
    }
  }

  protected override void Update()
  {
    base.Update();

    if (GUILevelBase.s_isLevelFinished)
    {
      if (!m_isLevelEndDialogsShown && LevelDartboard.PlayerResult != null)
      {
        m_isLevelEndDialogsShown = true;
        
        int score = LevelDartboard.PlayerResult.Score;

        ShowLevelEndPopup(m_levelXP, score + LevelDartboard.PlayerResult.ToString(), string.Empty, score);
      }
    }
    else if (LevelDartboard.PlayerResult != null)
    {
      if (m_hitTime == -1)
      {
        m_hitTime = Time.realtimeSinceStartup;
      }

      if (Time.realtimeSinceStartup - m_hitTime > 1.0f)
      {
        GUILevelBase.EndLevel();
      }
    }
  }
}
