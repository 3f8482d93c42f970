/*
 * PlayFlachtOnline starts at "_Start", makes an account on the server and caches its name and
 * password. It then sets an online profile, keyboard control and the trick GUI before loading
 * Flacht. The tests drive the rider with Engine keys and with touches between named objects. The
 * offline test reuses LevelTests.PlayLevel, which starts on a local profile. GameTest restores
 * every static before each test, so these overrides stay within one test.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level end: rewards, the score submitted to the server (or kept as the local best) and the
/// highscores popup.
/// </summary>
public class LevelEndTests : UserTest
{
    // An account on the server stand-in, logged in as the login window leaves it.
    private static void LogIn(string pName, string pPassword)
    {
        UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
        string answer = null;
        // The answer arrives through the callback, so frames are stepped until it is set, at most
        // 500. The assert fails on no answer as well as on any answer other than "OK".
        WebDatabase.CreateAccount(worker, pName, pPassword, "undefined", delegate(string pAnswer) { answer = pAnswer; });
        for (int i = 0; i < 500 && answer == null; i++)
        {
            Engine.Step();
        }
        Assert.Equal("OK", answer);
        WebDatabase.CacheAccountNamePass(pName, pPassword);
    }

    // Flacht's trick level, online, at its start.
    private static void PlayFlachtOnline()
    {
        Engine.Start("_Start");
        LogIn("rider", "secret");
        // These statics are set after "_Start" has run and before Flacht loads.
        DatabaseDeprecated.IsLocalProfile = false;
        GUIMySettings.ControlMode = ControlModeType.KEYBOARD;
        GUILevelCreator.s_overrideGUIType = GUILevelCreator.GUIType.TRICK;
        Engine.Start("Flacht");
        Engine.Wait(0.5f);
    }

    [Fact]
    public void OnlineScoreIsSubmittedAsNewRecordAndTheHighscoresShowIt()
    {
        PlayFlachtOnline();
        Engine.Key("Space");
        Engine.Wait(1.5f);
        Engine.Touch("Player", "Finish");
        Assert.True(WaitFor("You made it!"), GUI.Describe());
        Assert.True(IsDrawn("Score: 577"));
        // The record text depends on the server's answer to the submitted score.
        Assert.True(IsDrawnContaining("!!! NEW RECORD !!!"), "the server's answer");
        Assert.True(IsDrawn("Set Ghost"), "online the pause box offers the ghosts");

        Click("Continue");
        // The popup opens after Continue, so its text is polled with WaitFor.
        Assert.True(WaitFor("!!!NEW RECORD!!! Congrats! You are placed 1st with 577 points! !!!NEW RECORD!!!"), GUI.Describe());
        Assert.True(IsDrawn(">>>>   rider    \n"), "the own row is marked");
        foreach (string tab in new string[] { "Friends", "24h", "Week", "Month", "All Time" })
        {
            Assert.True(IsDrawn(tab));
        }
        Click("Back to Main Menu");
        ReachScene("Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void WithNoServerTheErrorsOfTheLevelEndAreShownInTurnWhileItIsPaused()
    {
        PlayFlachtOnline();
        // The server is stopped after the level has loaded. Both failed requests must then show
        // their errors one after the other.
        m_server.Stop();
        Engine.Touch("Player", "Finish");
        Assert.True(WaitFor("Could not update global ranking!\nPlease check your internet connection!"), GUI.Describe());
        Assert.True(WaitFor("Could not submit highscores!\nPlease check your internet connection!"), GUI.Describe());
    }

    [Fact]
    public void OfflineTheBestRunIsKeptAsTheLocalRecord()
    {
        LevelTests.PlayLevel("Lausanne", GUILevelCreator.GUIType.RACE, ControlModeType.KEYBOARD);
        Engine.Wait(5);
        Engine.Touch("Player", "Finish");
        // PlayLevel's 0.5 s plus the 5 s waited gives 00:05:49, kept as the best of 5499 ms.
        Assert.True(IsDrawn("Time: 00:05:49"));
        Assert.True(IsDrawnContaining("!!! NEW RECORD !!!"));
        Click("Continue");
        Assert.True(IsDrawn("Best local score"));
        Assert.True(IsDrawn("5499"), "the time in ms");

        // A slower run is no record: a race's best is its lowest time.
        Click("Restart Level");
        Engine.Wait(8);
        Engine.Touch("Player", "Finish");
        // The restarted run is timed at 00:07:82. That is slower than 5499 ms, so the best stays.
        Assert.True(IsDrawn("Time: 00:07:82"));
        Assert.False(IsDrawnContaining("NEW RECORD"));
        Click("Continue");
        Assert.True(IsDrawn("5499"));
        Click("24h");
        // Offline, the time tabs ask for a login instead of showing highscores.
        Assert.True(IsDrawn("Please login to see the highscores!"));
    }
}
