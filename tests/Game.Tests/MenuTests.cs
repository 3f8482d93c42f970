/*
 * Drives the main menu with simulated clicks, key presses and taps, then checks what the last
 * frame drew and what the game recorded: opened URLs, database flags, the loaded scene and the
 * TV's texture. MenuTest adds a lookup for the n-th drawn element of a given kind and text, and
 * reads the player-tagged object and the names of its shared materials. Most tests set database
 * flags before ReachMain so the menu reads them when it opens. The tests then step through menu
 * windows in the order a player would, because each click acts only on what the previous step
 * drew.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the menu's tests: the character and the clicks on elements drawn alike.
/// </summary>
public abstract class MenuTest : UserTest
{
    /// <summary>Clicks the centre of the element that the last frame drew at that rect.</summary>
    protected static void ClickAt(string kind, string text, int index)
    {
        // Keeps the order of GUI.Drawn, so index 0 is the first matching element drawn and index 1
        // the second.
        GUIDrawn[] found = GUI.Drawn.Where(d => d.Kind == kind && d.Text == text).ToArray();
        // Index is zero-based, so index 1 needs at least two matches. A failed lookup prints
        // GUI.Describe() to show what was drawn instead.
        Assert.True(found.Length > index, kind + " \"" + text + "\" #" + index + " not drawn:\n" + GUI.Describe());
        ClickCentre(found[index]);
    }

    /// <summary>
    /// FindWithTag returns null when no object carries the tag, and Worn then throws on the null.
    /// </summary>
    protected static GameObject Character
    {
        get { return GameObject.FindWithTag("Player"); }
    }

    /// <summary>The elements the character wears: its materials' names.</summary>
    protected static string[] Worn
    {
        // Shared material names stand for worn items, so a bought and equipped item shows up here
        // by its item name.
        get { return Character.renderer.sharedMaterials.Select(m => m.name).ToArray(); }
    }
}

public class MenuTests : MenuTest
{
    [Fact]
    public void HowToPlayPagesThroughTheTutorials()
    {
        // The tutorial opens on Movement; ">>" moves to Air Trick and "<<" goes back before Back
        // returns to the main menu.
        ReachMain();
        Click("How To Play");
        Assert.True(IsDrawn("Movement"), GUI.Describe());
        Click(">>");
        Assert.True(IsDrawn("Air Trick"), GUI.Describe());
        Click("<<");
        Click("Back");
        Assert.True(IsDrawn("Main Menu"));
    }

    [Fact]
    public void CreditsAndMoreGamesOpenTheirAddresses()
    {
        ReachMain();
        Click("More Games");
        Click("Credits");
        Assert.True(IsDrawnContaining("GAME BY"), GUI.Describe());
        Click("Game-Homepage.example");
        Click("Sponsor_FB");
        // The sequence is compared exactly, so the clicks' order sets the expected order: More
        // Games' store search first, then the homepage, then the sponsor.
        Assert.Equal(new[] { "market://search?q=pub:Example Developer", "http://www.game-homepage.example", "http://www.sponsor-two.example" }, Application.OpenedUrls);
        Click("Back");
        Assert.True(IsDrawn("Main Menu"));
    }

    [Fact]
    public void TheExitDialogOffersToRemoveAdsAndAfterALevelToRate()
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        ReachMain();
        Engine.Key("Escape");
        Assert.True(IsDrawn("EXIT GAME?"));
        // Before any level is finished, the exit dialog has no Rate button.
        Assert.False(IsDrawn("Rate"));
        Click("Remove Ads");
        // Assert.Single requires that Remove Ads opened exactly one URL so far.
        Assert.StartsWith("market://details?id=", Assert.Single(Application.OpenedUrls));
        Click("Back To Game");

        // Into the first mission's level, which the rider finishes.
        Click("Play");
        // The first drawn texture named Flacht0 is the first mission's level button.
        ClickAt("Texture", "Flacht0", 0);
        Click("Continue");
        ReachScene("Flacht");
        Engine.Wait(0.5f);
        // Ends the level directly instead of riding it, so the next Escape shows the dialog in its
        // after-a-level form.
        GUILevelBase.EndLevel();
        Engine.Key("Escape");
        Click("Rate");
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.HAS_RATED));
        // The rating link is also a store details link, but it must differ from the Remove Ads
        // link at index 0.
        Assert.StartsWith("market://details?id=", Application.OpenedUrls[1]);
        Assert.NotEqual(Application.OpenedUrls[0], Application.OpenedUrls[1]);
    }

    [Fact]
    public void ALevelIsPreviewedOnTheTVAndStartedAsItsMission()
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        ReachMain();
        Click("Play");
        // The TV is found before the click so its material can be compared before and after the
        // preview.
        TV tv = (TV)Object.FindObjectOfType(typeof(TV));
        ClickAt("Texture", "Flacht0", 0);
        Assert.True(IsDrawn("First Try"), GUI.Describe());
        // The preview texture is checked one frame after the click, not in the same frame.
        Engine.Step();
        Assert.Equal("Flacht0", tv.renderer.material.mainTexture.name);
        Click("Back to Menu");
        Engine.Step();
        Assert.NotEqual("Flacht0", tv.renderer.material.mainTexture.name);

        ClickAt("Texture", "Flacht0", 0);
        Click("Continue");
        // The mission's GUI type is set on the static override before the scene loads.
        Assert.Equal(GUILevelCreator.GUIType.TRICK, GUILevelCreator.s_overrideGUIType);
        ReachScene("Flacht");
        Engine.Wait(0.5f);
        Assert.Equal("Flacht", Application.loadedLevelName);
        Assert.True(IsDrawn("First Try"), GUI.Describe());
    }

    [Fact]
    public void LevelsOpenByTabByUnfinishedMissionsAndByPlayerLevel()
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        // Inclusive bound: missions 0 to 6, seven flags in all.
        for (int i = 0; i <= 6; i++)
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseHelper.GetMissionVar(i), true);
        }
        ReachMain();
        Click("Play");
        // A finished mission is free play, with the choice of Trick or Race.
        ClickAt("Texture", "Flacht0", 0);
        Assert.True(IsDrawn("Flacht"), GUI.Describe());
        Click("[ ] Race");
        Assert.True(IsDrawn("[x] Race"), GUI.Describe());
        Click("Back to Menu");
        Engine.Step();

        // Beginner has 2 unfinished missions left, so Advanced is open: its first three open
        // missions play, and Stairway Street wants player level 8.
        Click("Advanced");
        Assert.True(IsDrawn("lvl<8"), GUI.Describe());
        ClickAt("Texture", "Big Park0", 0);
        // Big Park's button opens no preview with Continue.
        Assert.False(IsDrawn("Continue"));
        // Index 1 is the second drawn City of Darkness0 texture, not the first.
        ClickAt("Texture", "City of Darkness0", 1);
        Assert.True(IsDrawn("Mission of Coolness"), GUI.Describe());
    }

    [Fact]
    public void TheMusicStreamShowsItsErrorAndRecoversOnTheNextMenu()
    {
        // With the server stopped before the game starts, the playlist request fails and the menu
        // shows the error label.
        m_server.Stop();
        StartGame();
        Assert.True(IsDrawn("Music Player Error\nPlay list is unavailable!"), GUI.Describe());

        StartServer();
        // Reloading the menu after the server restarts requests the playlist again, and the label
        // then starts with "Music:".
        GUIMainMenu.Instance.LoadLevel("Menu");
        ReachMenu();
        Assert.True(IsDrawnContaining("Music:\n"), GUI.Describe());
    }

    [Fact]
    public void AOneTrackPlaylistPlaysItsTrackAgain()
    {
        // The server's playlist cut to its first track, of 95 s.
        object settings = typeof(GameServer.Server).GetField("m_settings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_server);
        // Reads the server's private settings by reflection and cuts the Playlist list in place.
        // Removing index 1 until one entry remains keeps only the first track; an empty or
        // one-item list is left as it is.
        IList playlist = (IList)settings.GetType().GetProperty("Playlist").GetValue(settings);
        while (playlist.Count > 1)
        {
            playlist.RemoveAt(1);
        }
        StartGame();
        Assert.True(IsDrawn("Music:\nOpen Road\nStand-in Tracks"), GUI.Describe());
        // Waits out the whole track; the same title must still show, so the single track
        // restarted.
        Engine.Wait(95f);
        Assert.True(IsDrawn("Music:\nOpen Road\nStand-in Tracks"), GUI.Describe());
    }

    [Fact]
    public void CornerTapsOpenTheDebugOverlayAndItsTapCodes()
    {
        StartGame();
        // Four corner taps in order: top left, top right, bottom right, bottom left.
        Engine.Tap(10, 10);
        Engine.Tap(790, 10);
        Engine.Tap(790, 440);
        Engine.Tap(10, 440);
        Engine.Step();
        Assert.True(IsDrawnContaining("DEBUG: "), GUI.Describe());

        // 1,0,0,1: show the commands in the log.
        Engine.Tap(10, 10);
        // The short waits separate the taps so each one registers as its own tap in the code.
        Engine.Wait(0.1f);
        Engine.Tap(10, 440);
        Engine.Wait(0.1f);
        Assert.True(IsDrawnContaining("2*2*2*2 printUrls"), GUI.Describe());
    }
}
