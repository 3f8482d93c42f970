/*
 * Plays the bowling, darts, high jump and long jump levels and checks each result popup: score
 * line, XP, completion and records. PlayOffline sets a local profile, keyboard control and mission
 * flags, then opens Play. StartLevel then enters a level and clears the mission popup when there
 * is one. Scoring is driven by moving the rider and reporting contacts with Engine.Touch, with
 * waits timed around the level-end delays. Two tests skip the menu and load the level through
 * LevelTests.PlayLevel.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The mini games, reached from the level select as missions or in free play: bowling, darts,
/// high jump and long jump, each to its level-end popup.
/// </summary>
public class MiniGameTests : AccountTest
{
    /// <summary>
    /// Mission indices that the MissionsDone predicates leave unfinished, so that mission is
    /// offered as the mission to play.
    /// </summary>
    private const int BOWLING_MISSION = 3;
    private const int HIGH_JUMP_MISSION = 9;
    private const int LONG_JUMP_MISSION = 18;

    // The Play window of an offline profile with these flags and keyboard control.
    private void PlayOffline(DatabaseDeprecated.Variable[] pFlags)
    {
        // A local profile plays offline, with no cloud login.
        DatabaseDeprecated.IsLocalProfile = true;
        // Keyboard control lets Engine.Key("Space") make the rider jump.
        GUIMySettings.ControlMode = ControlModeType.KEYBOARD;
        foreach (DatabaseDeprecated.Variable flag in pFlags)
        {
            DatabaseDeprecated.Instance.SetBool(flag, true);
        }
        ReachMain();
        Click("Play");
    }

    // A level button of the level select, its preview's Continue, and the mission popup's
    // Continue when it is a mission.
    private static void StartLevel(string pButton, string pScene)
    {
        Click(pButton);
        // The preview must show Mini Game as the selected mode before Continue.
        Assert.True(IsDrawn("[x] Mini Game"));
        Click("Continue");
        ReachScene(pScene);
        Engine.Wait(0.5f);
        // Only a mission shows the MISSION popup; free play goes straight on.
        if (IsDrawn("MISSION"))
        {
            Click("Continue");
        }
        Engine.Wait(1);
    }

    // The rider where it flies into the target, and the contact.
    private static void ThrowRiderAt(Vector3 pPosition, string pTarget)
    {
        // Teleports the rider first so the contact happens at the chosen point on the target.
        GameObject.Find("Player").transform.position = pPosition;
        Engine.Touch("Player", pTarget);
    }

    [Fact]
    public void BowlingMissionScoresThePinsDownWhenTheyRestAfterTheThrow()
    {
        PlayOffline(MissionsDone(i => i != BOWLING_MISSION));
        StartLevel("mission", "Bowling");
        // Skip is absent before the throw.
        Assert.False(IsDrawn("Skip"));

        Engine.Touch("Player", "ThrowLine");
        // Crossing the throw line starts the shown timer.
        Assert.True(IsDrawn("00:07:00"));
        Engine.Touch("Player", "Pin1");
        // The contacts knock down pins 1, 2, 3, 4 and 6, five pins in all, which is the score of 5
        // checked below.
        Engine.Touch("Pin1", "Pin2");
        Engine.Touch("Pin1", "Pin3");
        Engine.Touch("Pin2", "Pin4");
        Engine.Touch("Pin3", "Pin6");
        // At 5.3 s after the last contact, Skip still shows; by 5.5 s the popup shows.
        Engine.Wait(5.3f);
        Assert.True(IsDrawn("Skip"), "the pins get 5.5 s");

        Engine.Wait(0.2f);
        Assert.True(IsDrawn("5 - Well done"), GUI.Describe());
        Assert.True(IsDrawn("+100XP"));
        Assert.True(IsDrawn("Completed!"));
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_3));
        Click("Continue");
        Assert.True(IsDrawn("Best local score"));
        Assert.True(IsDrawn("5"));
    }

    [Fact]
    public void DartsInFreePlayScoresWhereTheJumpingRiderHitsTheBoard()
    {
        PlayOffline(MissionsDone(i => true));
        StartLevel("Darts0", "Darts");

        // The board's centre is 1 m above the road: the jump's peak reaches the bull's eye.
        Engine.Key("Space");
        // Touches the board 0.45 s after the jump, at the peak's height.
        Engine.Wait(0.45f);
        Engine.Touch("Player", "Dartboard");
        // 0.9 s after the hit there is no popup yet, and at 1.1 s there is.
        Engine.Wait(0.9f);
        Assert.False(IsDrawn("You made it!"), "the hit is shown for 1 s");
        Engine.Wait(0.2f);
        Assert.True(IsDrawn("50 - BULLSEYE!"), GUI.Describe());
        Assert.True(IsDrawn("+166XP"));
        Assert.True(IsDrawn("Freeplay"));
    }

    [Fact]
    public void HighJumpMissionOnlineSubmitsTheHeightOfTheHighestPlankKnockedOff()
    {
        StartGame();
        CloudProfile("jumper", "pw", MissionsDone(i => i != HIGH_JUMP_MISSION));
        LogIn("jumper", "pw");
        GUIMySettings.ControlMode = ControlModeType.KEYBOARD;
        Click("Play");
        StartLevel("mission", "High Jump");

        // Two planks are knocked off, and the higher number, 25, is the score.
        Engine.Touch("Player", "Plank25");
        Engine.Touch("Player", "Plank24");
        Engine.Wait(3.3f);
        Assert.False(IsDrawn("You made it!"), "the level ends 3.4 s after the plank kills");
        Assert.True(WaitFor("You made it!"));
        // Feet come from meters: 25 × 3.28 ≈ 82.0 ft.
        Assert.True(IsDrawn("25m (82.0ft) - Nice job!"), GUI.Describe());
        Assert.True(IsDrawn("+375XP"));
        Assert.True(IsDrawn("Completed!"));
        // The record line comes from the server's answer to the online submit.
        Assert.True(IsDrawnContaining("!!! NEW RECORD !!!"), "the server's answer");

        Click("Continue");
        // The highscores window shows the server's placement after Continue.
        Assert.True(WaitFor("!!!NEW RECORD!!! Congrats! You are placed 1st with 25 points! !!!NEW RECORD!!!"));
    }

    [Fact]
    public void LongJumpMissionMeasuresFromTheZeroPointOnceTheBodyRests()
    {
        PlayOffline(MissionsDone(i => i != LONG_JUMP_MISSION));
        StartLevel("mission", "Long Jump");
        // Waits for the run-up before the landing.
        Engine.Wait(7.5f);

        Engine.Touch("Player", "Sandpit");
        Engine.Wait(0.5f);
        // 0.5 s after landing the body still slides, so no result shows yet.
        Assert.False(IsDrawn("You made it!"), "the body slides on");
        Engine.Wait(2.5f);
        Vector3 hips = PlayerAnimationHelper.GetHipsBone(GameObject.FindWithTag("DeadPlayer")).position;
        Vector3 zero = GameObject.Find("ZeroPoint").transform.position;
        // Only the y and z offset from the zero point counts, truncated by the int cast. For
        // example, an offset of (3, 36.4) gives 36.52, then 36, "36m (" and +288 XP at 8 XP per
        // meter.
        int distance = (int)new Vector2(hips.y - zero.y, hips.z - zero.z).magnitude;
        Assert.True(distance >= 35, "the mission's 35 m: " + distance);
        Assert.True(IsDrawnContaining(distance + "m ("), GUI.Describe());
        Assert.True(IsDrawn("+" + (distance * 8) + "XP"));
        Assert.True(IsDrawn("Completed!"));
    }

    [Fact]
    public void DartboardScoresTheSectorAndItsRingAndOnlyTheFirstHit()
    {
        // The board: centre (0, 1, 60), the triple ring 4.95-5.35 m from it, the double ring
        // 8.1-8.5 m, the outer bull 0.8 m; 20 at the top, 6 to the right, 3 at the bottom.
        string[] expected = { "60 - Triple 20", "12 - Double 6", "3 - Single 3", "25 - Bull", "0 - Miss" };
        // Distances from the centre, with z ignored: 5.1 m up lands in the triple ring on 20; 8.3
        // m right lands in the double ring on 6; 1 m down lies between the bull and the triple
        // ring on 3; 0.5 m is inside the 0.8 m bull; 9 m up is past the double ring.
        Vector3[] hits = { new Vector3(0, 6.1f, 55), new Vector3(8.3f, 1, 55), new Vector3(0, 0, 55), new Vector3(0.5f, 1, 55), new Vector3(0, 10, 55) };
        for (int i = 0; i < hits.Length; i++)
        {
            // Each hit gets a fresh level, so one result cannot carry into the next.
            LevelTests.PlayLevel("Darts", GUILevelCreator.GUIType.UNDEFINED, ControlModeType.KEYBOARD);
            ThrowRiderAt(hits[i], "Dartboard");
            // A second hit at the centre would score 50; the expected line of the first hit shows
            // that it is ignored.
            ThrowRiderAt(new Vector3(0, 1, 55), "Dartboard");
            Engine.Wait(1.1f);
            Assert.True(IsDrawn(expected[i]), GUI.Describe());
        }
    }

    [Fact]
    public void LongJumpLandingShortOfTheZeroPointCountsNothing()
    {
        LevelTests.PlayLevel("Long Jump", GUILevelCreator.GUIType.UNDEFINED, ControlModeType.KEYBOARD);
        Engine.Wait(1);
        Engine.Touch("Player", "Sandpit");
        Engine.Wait(1);
        // Landing without passing the zero point gives 0 m and 0 XP.
        Assert.True(IsDrawn("0m (0.0ft)"), GUI.Describe());
        Assert.True(IsDrawn("+0XP"));
    }
}
