using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The user's steps that the tests of several areas share: the way to the Main window of a local
/// profile, a click on a drawn element, the wait for a text and the missions a profile has done.
/// </summary>
public abstract class UserTest : GameTest
{
    /// <summary>Starts the game and plays offline: the Main window with the character.</summary>
    protected void ReachMain()
    {
        StartGame();
        Click("I do not want to use Facebook Login!");
        Click("Play offline");
        Click("Yes play offline");
        Engine.Wait(0.5f);
        Assert.True(IsDrawn("Main Menu"), GUI.Describe());
    }

    /// <summary>Clicks the centre of a drawn element.</summary>
    protected static void ClickCentre(GUIDrawn drawn)
    {
        Engine.Click(drawn.Rect.center.x, drawn.Rect.center.y);
    }

    /// <summary>Steps until the text is drawn (a toast waits for the ones before it), at most 4 s.</summary>
    protected static bool WaitFor(string text)
    {
        for (int i = 0; i < 200 && !IsDrawn(text); i++)
        {
            Engine.Step();
        }
        return IsDrawn(text);
    }

    /// <summary>The character set and the missions (by index) that isDone picks.</summary>
    protected static DatabaseDeprecated.Variable[] MissionsDone(Func<int, bool> isDone)
    {
        return new[] { DatabaseDeprecated.Variable.IS_CHARACTER_SET }.Concat(
            Enumerable.Range(0, GUIMissionDatabase.Instance.GetMissions().Length)
                .Where(isDone).Select(i => DatabaseHelper.GetMissionVar(i))).ToArray();
    }
}
