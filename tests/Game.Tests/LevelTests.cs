/*
 * Plays the race and trick levels offline. PlayLevel sets a local profile, the control mode and
 * the GUI type, loads the scene and waits 0.5 s before returning the rider's PlayerController.
 * LevelEndTests reuses it. Time passes through Engine.Wait. Input comes from Engine.Key,
 * Engine.Touch between named objects and Input.acceleration. The tests check what GUI.Drawn shows.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The race and trick levels in free play: the rider, its tricks, the finish, the time-out, death,
/// the pause box and the calibration.
/// </summary>
public class LevelTests : GameTest
{
    // Free play of a level, offline, as the level preview's Continue leaves it.
    internal static PlayerController PlayLevel(string pScene, GUILevelCreator.GUIType pType, ControlModeType pControl)
    {
        // Set before Engine.Start, so the scene loads with them. GameTest restores the statics for
        // the next test.
        DatabaseDeprecated.IsLocalProfile = true;
        GUIMySettings.ControlMode = pControl;
        GUILevelCreator.s_overrideGUIType = pType;
        Engine.Start(pScene);
        Engine.Wait(0.5f);
        // Find returns null when no object is named "Player", and GetComponent then throws, which
        // fails the test.
        return GameObject.Find("Player").GetComponent<PlayerController>();
    }

    [Fact]
    public void RaceLevelTimesTheRunAndPaysForTheTimeLeft()
    {
        PlayerController rider = PlayLevel("Lausanne", GUILevelCreator.GUIType.RACE, ControlModeType.KEYBOARD);
        Vector3 start = rider.transform.position;
        Engine.Wait(9.5f);
        // PlayLevel's 0.5 s plus 9.5 s gives the 00:10:00 shown.
        Assert.True(IsDrawn("00:10:00"), GUI.Describe());
        Assert.True(rider.transform.position.z > start.z + 50, "the rider rides down the road");
        Vector3 behind = rider.transform.position - Camera.main.transform.position;
        Assert.True(behind.z > 3 && behind.magnitude < 10, "the camera follows behind");

        Engine.Touch("Player", "Finish");
        Assert.True(IsDrawn("Time: 00:10:00"), GUI.Describe());
        // 100 XP and 5 per second left of the level's 60 s; money 5.3 % of the XP.
        Assert.True(IsDrawn("+349XP"));
        // 5.3 % of 349 is 18.5, shown as 18$.
        Assert.True(IsDrawn("18$"));
        Engine.Wait(1);
        // A second later the clock still reads 00:10:00, because the finish stops it.
        Assert.True(IsDrawn("00:10:00"), "the time stops at the finish");
    }

    [Fact]
    public void TrickLevelScoresASpinAndPaysTheTimeBonusAtTheFinish()
    {
        PlayLevel("Flacht", GUILevelCreator.GUIType.TRICK, ControlModeType.KEYBOARD);
        Assert.True(IsDrawn("DROP IN!"));
        Engine.Key("Space");
        Engine.Key("Left");
        Engine.Key("Left");
        Engine.Wait(1.5f);
        // Two presses spin 360 in the second of air: 1000 points, and 99 for the air time.
        Assert.True(IsDrawn("360 + Air 1.0s"), GUI.Describe());
        Assert.True(IsDrawn("SCORE: 1099"));

        Engine.Touch("Player", "Finish");
        // Finished at 2.12 s of 60: the score gets (1 - 2.12 / 60) * 5 times itself as bonus.
        Assert.True(IsDrawn("Score: 6399"), GUI.Describe());
        Assert.True(IsDrawnContaining("Rest time: 00:57:88 -> multiplier: 5.82 -> bonus: 5300"));
        Assert.True(IsDrawnContaining("Best trick: 360 + Air 1.0s\nBy score: 1099"));
        Assert.True(IsDrawn("+114XP"));
    }

    [Fact]
    public void TrickLevelTimesOutIntoGameOver()
    {
        PlayLevel("Flacht", GUILevelCreator.GUIType.TRICK, ControlModeType.KEYBOARD);
        Engine.Wait(29.5f);
        Assert.True(IsDrawn("00:29:99"), GUI.Describe());
        // After 0.5 + 29.5 + 31 = 61 s, the level's 60 s are past. The finish then no longer
        // counts.
        Engine.Wait(31);
        Assert.True(IsDrawn("GAME OVER"));
        Assert.True(IsDrawn("Time Out!"));
        Engine.Touch("Player", "Finish");
        Assert.False(IsDrawn("You made it!"), "the finish counts no more");
    }

    [Fact]
    public void DeathGivesGameOverAndThePauseBoxAndKeyRRestart()
    {
        PlayerController rider = PlayLevel("Flacht", GUILevelCreator.GUIType.TRICK, ControlModeType.KEYBOARD);
        Engine.Wait(1);
        Click("Restart Level");
        Engine.Wait(0.5f);
        Assert.Equal("Flacht", Application.loadedLevelName);
        // A destroyed UnityEngine.Object compares equal to null. The old reference reading null
        // shows the level was loaded again.
        Assert.True(rider == null, "the level was loaded again");

        rider = GameObject.Find("Player").GetComponent<PlayerController>();
        Engine.Wait(1);
        Engine.Key("R");
        Engine.Wait(0.5f);
        Assert.True(rider == null, "key R restarts too");

        Engine.Wait(1);
        // One Step after touching "Abyss", the rider is tagged "DeadPlayer", so no object tagged
        // "Player" is left.
        Engine.Touch("Player", "Abyss");
        Engine.Step();
        Assert.True(IsDrawn("GAME OVER"));
        Assert.NotNull(GameObject.FindWithTag("DeadPlayer"));
        Assert.Null(GameObject.FindWithTag("Player"));
        Engine.Touch("Player", "Finish");
        Assert.False(IsDrawn("You made it!"), "a dead rider finishes nothing");

        Click("Restart Level");
        Engine.Wait(0.5f);
        Assert.NotNull(GameObject.FindWithTag("Player"));
        Assert.False(IsDrawn("GAME OVER"));

        Click("Back to Menu");
        ReachScene("Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TiltControlAsksForTheCalibrationFirst()
    {
        PlayLevel("Lausanne", GUILevelCreator.GUIType.RACE, ControlModeType.TILT);
        Assert.True(IsDrawn("Calibrate"));
        Engine.Wait(2);
        // 0.5 + 2 s have passed, but the clock still reads 00:00:00.
        Assert.True(IsDrawn("00:00:00"), "the calibration pauses the level");

        Input.acceleration = new Vector3(0.2f, -0.9f, -0.3f);
        Click("Continue");
        Engine.Wait(2);
        Assert.False(IsDrawn("Calibrate"));
        // After Continue, 2 s more give 00:02:01.
        Assert.True(IsDrawn("00:02:01"), GUI.Describe());
    }

    [Fact]
    public void OffRoadOrSuppressedDeathsDoNotFailTheLevel()
    {
        PlayerController rider = PlayLevel("Flacht", GUILevelCreator.GUIType.TRICK, ControlModeType.KEYBOARD);

        // The grass slows the rider and kills only on a touch 1.5 s after the first.
        Engine.Touch("Player", "Offroad");
        // The first touch keeps the rider on the ground.
        Assert.Equal(PlayerState.Ground, rider.State);
        // The 1.6 s wait passes the 1.5 s needed. With the message suppressed, the second touch
        // kills the rider without GAME OVER.
        Engine.Wait(1.6f);
        GameObject.Find("Offroad").GetComponent<DeadlySurface>().IS_DEATH_MESSAGE_SUPPRESSED = true;
        Engine.Touch("Player", "Offroad");
        Engine.Wait(0.5f);
        Assert.Equal(PlayerState.Dead, rider.State);
        Assert.False(IsDrawn("GAME OVER"), "a suppressed death fails nothing");
    }
}
