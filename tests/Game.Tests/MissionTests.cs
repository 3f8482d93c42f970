/*
 * Plays career missions from the menu and checks the level's popups and the menu's popups after
 * returning. PlayOfflineAfterMission1 marks mission 0 done on a local profile, so Play opens the
 * level select with the next mission open. StartMission enters that mission and waits until the
 * MISSION popup's Continue can be clicked. The win test checks the popups in order, each opened by
 * the Continue of the previous one.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Career missions played from the menu: the first play, failure and success, and the menu's
/// popups on the way back.
/// </summary>
public class MissionTests : UserTest
{
    // Mission 1 done, so that Play opens the level selection with mission 2 ("Swiss Race").
    private void PlayOfflineAfterMission1()
    {
        DatabaseDeprecated.IsLocalProfile = true;
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        // Flag 0 is mission 1; the next open mission, flag 1, is Swiss Race.
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_0, true);
        ReachMain();
        Click("Play");
    }

    // The unfinished mission's level button, its preview's Continue, and the mission popup's
    // Continue once it is enabled.
    private static void StartMission(string pScene)
    {
        Click("mission");
        Click("Continue");
        ReachScene(pScene);
        Engine.Wait(0.5f);
        Assert.True(IsDrawn("MISSION"));
        // The popup's Continue is disabled at first, so the click waits until about 4 s into the
        // scene.
        Engine.Wait(3.5f);
        Click("Continue");
    }

    private static void BackToMenu()
    {
        Click("Back to Main Menu");
        ReachScene("Menu");
        Engine.Wait(0.5f);
    }

    [Fact]
    public void FirstPlayChoosesTheControlModeAndStartsMission1()
    {
        ReachMain();
        Click("Play");
        Assert.True(IsDrawn("SELECT YOUR CONTROL MODE"));
        // Screen point of the joystick panel in the control-mode window.
        Engine.Click(530, 120); // the joystick's panel
        Assert.Equal(ControlModeType.JOYSTICK, GUIMySettings.ControlMode);
        Click("Continue");

        ReachScene("Flacht");
        Engine.Wait(0.5f);
        Assert.True(IsDrawn("MISSION"));
        Assert.True(IsDrawn("First Try"));
        Assert.True(IsDrawn("Movement"), "the tutorial of the controls");
        // Continue is drawn but disabled right after the scene opens.
        Assert.Contains(GUI.Drawn, d => d.Text == "Continue" && !d.Enabled);
        Engine.Wait(3.5f);
        Click("Continue");
        Vector3 start = GameObject.FindWithTag("Player").transform.position;
        Assert.Equal(new Vector3(10.4f, 49.566f, 87.5f), start);
        Engine.Wait(2);
        Assert.False(IsDrawn("MISSION"));
        // The rider must have moved from its start position 2 s after the popup closes.
        Assert.NotEqual(start, GameObject.FindWithTag("Player").transform.position);
        Assert.True(IsDrawn("JoystickThumb"), GUI.Describe());
    }

    [Fact]
    public void CareerMissionFailedByDeathShowsMissionFailedInTheMenu()
    {
        PlayOfflineAfterMission1();
        StartMission("Lausanne");
        // Falling into the abyss ends the run with GAME OVER.
        Engine.Touch("Player", "Abyss");
        Assert.True(IsDrawn("GAME OVER"));
        BackToMenu();
        Assert.True(IsDrawn("MISSION FAILED"));
        Assert.True(IsDrawn("Swiss Race"));
        // A failed mission leaves its done flag false.
        Assert.False(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_1));
        Click("Continue");
        Engine.Step();
        Assert.True(IsDrawn("mission"), "the mission is open still");
    }

    [Fact]
    public void CareerMissionWonAtTheFinishShowsItsRewardsUnlocksAndLevelUpInTheMenu()
    {
        PlayOfflineAfterMission1();
        StartMission("Lausanne");
        // Rides for a while before touching the finish.
        Engine.Wait(5);
        Engine.Touch("Player", "Finish");
        Assert.True(IsDrawn("Completed!"));
        Assert.True(IsDrawnContaining("Challenge: Swiss Race"));
        // The done flag is already set at the finish, before returning to the menu.
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_1));
        Click("Continue");
        Assert.True(IsDrawn("Local"), "the highscores");
        BackToMenu();

        // After the return, the menu shows Mission Completed, then Feature Unlocked, then Level
        // Up, each after the previous Continue.
        Assert.True(IsDrawn("MISSION COMPLETED"));
        Assert.True(IsDrawn("+225XP"));
        Click("Continue");
        Assert.True(IsDrawn("Feature Unlocked!"));
        Assert.Contains(GUI.Drawn, d => d.Kind == "Label" && d.Text == "Skill & Style");
        Click("Continue");
        Engine.Step();
        Assert.True(IsDrawn("LEVEL UP"), GUI.Describe());
    }
}
