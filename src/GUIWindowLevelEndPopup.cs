/// <summary>
/// Builds the end-of-level popup inside the huge popup rectangle: a title, an XP box and a money
/// box in the top corners with the score box stretched between them, the level summary below, and a
/// challenge section near the bottom that shows the mission name, description and completed or
/// failed state, or "Freeplay" when there is no mission. "Continue" closes the popup and, when
/// replayable, "Watch Replay" also appears. Update steps an arrow animation in the summary text at
/// most every quarter second. Replay spawns a player ghost and hands it to PlayerReplay.
/// </summary>
public class GUIWindowLevelEndPopup : GUIWindowPopupBtnActionBase {
    /// <summary>
    /// Seconds between arrow animation steps, measured against realtimeSinceStartup.
    /// </summary>
    private const float NEW_RECORD_ANIM_PERIOD = 0.25f;
    GUIMyBox mSummaryBox;

    /// <summary>
    /// Starts at zero so the first Update runs an animation step at once.
    /// </summary>
    float mNextNewRecordAnimTime = 0f;

    /// <summary>
    /// The button labels given to the base must match the strings later passed to
    /// AddOnButtonFunction.
    /// </summary>
    public GUIWindowLevelEndPopup(GUILevelBase parent, int levelXP, int levelMoney, GUIMissionBase mission, string score,
                                  string levelSummary, bool isReplayable)
        : base(parent, GUIConst.MF_POPUP_HUGE_RECT, isReplayable ? new string[] { "Watch Replay", "Continue" } : new string[] { "Continue" }) {
        AddElement(new GUIMyText(GUIConst.MF_POPUP_HUGE_RECT, "You made it!", "PopupHead"));

       

        UnityEngine.Rect xpRect = new UnityEngine.Rect(GUIConst.MF_POPUP_HUGE_RECT);
        xpRect.yMin += 40;
        xpRect.height = 40;
        xpRect.xMin += 10;
        xpRect.width = 135;
        AddElement(new GUIMyBox(xpRect, "+" + levelXP + "XP", "LevelAndXPInfo"));

        UnityEngine.Rect rMoney = new UnityEngine.Rect(xpRect);
        // Keeps the XP box's size and band but right-aligns it 10 px inside the popup edge.
        rMoney.x = GUIConst.MF_POPUP_HUGE_RECT.xMax - rMoney.width - 10;
        AddElement(new GUIMyBox(rMoney, levelMoney + "$", "MoneyInfo"));

        // Top of the challenge section, 135 px (40 + 30 + 60 + 5) above the popup bottom; the
        // summary box ends here.
        float fSectY = GUIConst.MF_POPUP_HUGE_RECT.yMax - 40 - 30 - 60 - 5;

        UnityEngine.Rect scoreRect = new UnityEngine.Rect(xpRect);
        // Fills the gap between the XP and money boxes with a 5 px margin on each side.
        scoreRect.xMin = scoreRect.xMax + 5;
        scoreRect.xMax = rMoney.xMin - 5;
        AddElement(new GUIMyBox(scoreRect, score, "TrickScoreLevelEndBox"));

        UnityEngine.Rect rSummary = new UnityEngine.Rect();
        rSummary.xMin = GUIConst.MF_POPUP_HUGE_RECT.xMin + 10;
        rSummary.xMax = GUIConst.MF_POPUP_HUGE_RECT.xMax - 10;
        rSummary.yMin = scoreRect.yMax;
        rSummary.yMax = fSectY;
        mSummaryBox = new GUIMyBox(rSummary, levelSummary, "MissionText");
        AddElement(mSummaryBox);
           

        UnityEngine.Rect missionRect = new UnityEngine.Rect(GUIConst.MF_POPUP_HUGE_RECT);
        missionRect.xMin += 10;
        missionRect.xMax -= 10;
        missionRect.yMin = fSectY;
        // Ends 50 px above the popup bottom; with fSectY 135 px up, this gives a height of 85 px.
        missionRect.height = GUIConst.MF_POPUP_HUGE_RECT.yMax - missionRect.yMin - 40 - 10;
        AddElement(new GUIMyBox(missionRect, string.Empty));

        if (mission != null) {
            AddElement(new GUIMyText(missionRect, "Challenge: " + mission.Name + "\n" + mission.Description, "MissionText"));
            // The completed or failed line sits 60 px below the challenge section top, 30 px tall.
            fSectY += 60;
            UnityEngine.Rect rState = new UnityEngine.Rect(missionRect.xMin, fSectY, missionRect.width, 30);
            if (mission.IsComplete()) {
                AddElement(new GUIMyText(rState, "Completed!", "MissionTextBig"));
            } else {
                AddElement(new GUIMyText(rState, "Failed!", "MissionTextFailBig"));
            }
        } else {
            AddElement(new GUIMyText(missionRect, "Freeplay", "MissionText"));
        }

        if (isReplayable)
            AddOnButtonFunction("Watch Replay", Replay);
        AddOnButtonFunction("Continue", Close);
    }

    public override void Update() {
        base.Update();
        if (mNextNewRecordAnimTime < UnityEngine.Time.realtimeSinceStartup) {
            // Markers cycle one, three, two, then one arrow again; ">   " becomes ">>> ", then ">>
            // ", then ">   ". Each marker stays four characters wide, so the text width does not
            // change. Text without a marker is left alone.
            if (mSummaryBox.text.Contains(">   ")) {
                mSummaryBox.text = mSummaryBox.text.Replace(">   ", ">>> ");
                mSummaryBox.text = mSummaryBox.text.Replace("   <", " <<<");
            } else if (mSummaryBox.text.Contains(">>  ")) {
                mSummaryBox.text = mSummaryBox.text.Replace(">>  ", ">   ");
                mSummaryBox.text = mSummaryBox.text.Replace("  <<", "   <");
            } else if (mSummaryBox.text.Contains(">>> ")) {
                mSummaryBox.text = mSummaryBox.text.Replace(">>> ", ">>  ");
                mSummaryBox.text = mSummaryBox.text.Replace(" <<<", "  <<");
            }
            // The timer resets after every step, even when no marker was found.
            mNextNewRecordAnimTime = UnityEngine.Time.realtimeSinceStartup + NEW_RECORD_ANIM_PERIOD;
        }
    }

    public void Replay() {
        m_isClosed = false;
        UnityEngine.GameObject oGhost = UtilityPlayer.InstantiatePlayerGhost();
        oGhost.AddComponent<UnityEngine.SphereCollider>();
        // Kinematic, so the physics engine does not move the ghost.
        oGhost.AddComponent<UnityEngine.Rigidbody>().isKinematic = true;
        PlayerReplay.Replay(oGhost);
    }
}
