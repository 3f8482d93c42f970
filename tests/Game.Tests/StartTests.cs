/*
 * Drives the game from its first scene: the loading screen with a tip, then the Menu level's login
 * choices, and the Escape dialog that Back To Game closes.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheLoadingScreenThenTheLoginWindow()
    {
        Engine.Start("_Start");
        // Steps a tenth of a second so the loading screen is drawn before it is checked.
        Engine.Wait(0.1f);
        Assert.True(IsDrawnContaining("Game tip:\n"));
        Assert.Contains(GUI.Drawn, d => d.Kind == "Box" && d.Text.Contains("LOADING..."));

        ReachMenu();
        Assert.Equal("Menu", Application.loadedLevelName);
        // GUI.Describe() is the failure message, so a failed check shows the GUI's state.
        Assert.True(IsDrawn("Login"), GUI.Describe());
        Assert.True(IsDrawn("I do not want to use Facebook Login!"), GUI.Describe());
    }

    [Fact]
    public void EscapeOpensTheExitDialogAndBackToGameClosesIt()
    {
        StartGame();
        Engine.Key("Escape");
        Assert.True(IsDrawn("EXIT GAME?"));
        Click("Back To Game");
        Assert.False(IsDrawn("EXIT GAME?"));
        Assert.True(IsDrawn("Login"));
    }
}
