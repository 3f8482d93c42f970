/*
 * Covers the global ranking and friend management, between two cloud profiles made through the
 * login window. TwoRankedPlayers gives bob 300 respect and ann 100, and leaves ann logged in.
 * OpenFriends and AddFriend expect to be called in that order, starting from the main menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsTests : AccountTest
{
    /// <summary>Two players of the cloud who have done mission 5 (the global ranking): bob with 300 respect, then ann with 100, logged in.</summary>
    private void TwoRankedPlayers()
    {
        StartGame();
        // CloudProfile logs out, so each player logs in again to add respect. The final login
        // leaves ann on the main menu.
        CloudProfile("bob", "pw", DatabaseDeprecated.Variable.IS_MISSION_DONE_4);
        LogIn("bob", "pw");
        PlayerGlobalRank.Add(300);
        Engine.Wait(0.2f);
        LogOut();
        CloudProfile("ann", "pw", DatabaseDeprecated.Variable.IS_MISSION_DONE_4);
        LogIn("ann", "pw");
        PlayerGlobalRank.Add(100);
        Engine.Wait(0.2f);
        LogOut();
        LogIn("ann", "pw");
    }

    private static void OpenFriends()
    {
        Click("More about Global Ranking");
        Engine.Wait(0.2f);
        Click("Friends");
        Click("Manage Friends");
        Engine.Wait(0.2f);
    }

    private static void AddFriend(string name)
    {
        Click("Add Friend");
        Fill("friend's name", name);
        Click("Add");
        // The wait gives the server time to answer before the list or an error popup is checked.
        Engine.Wait(0.3f);
    }

    [Fact]
    public void GlobalRankingShowsTheRankAndOpensTheTable()
    {
        TwoRankedPlayers();

        // With bob at 300 and ann at 100, ann is placed 2nd. Her row is marked with ">>>>" before
        // the name and "<<<<" after the points.
        Assert.True(IsDrawn("Global Ranking:\n2nd with 100 respect points"), GUI.Describe());
        Click("More about Global Ranking");
        Engine.Wait(0.2f);
        Click("All Time");
        Assert.True(IsDrawn("Congrats! You are placed 2nd with 100 points!"), GUI.Describe());
        Assert.True(IsDrawn("bob    \n>>>>   ann    \n"));
        Assert.True(IsDrawn("    300\n    100   <<<<\n"));
    }

    [Fact]
    public void FriendsAreAddedListedAndUnfriended()
    {
        TwoRankedPlayers();
        OpenFriends();
        Assert.True(IsDrawn("Friends"), GUI.Describe());

        AddFriend("bob");
        // The friend's row lies inside the list's scroll view.
        Rect list = GUI.Drawn.Single(d => d.Kind == "ScrollView").Rect;
        Assert.Contains(GUI.Drawn, d => d.Text == "bob" && list.Contains(d.Rect.center) && list.Contains(new Vector2(d.Rect.xMax, d.Rect.yMax)));
        Click("Continue");
        Engine.Wait(0.2f);
        Click("Friends");
        Assert.True(IsDrawn("bob    \n>>>>   ann    \n"), GUI.Describe());

        Click("Manage Friends");
        Engine.Wait(0.2f);
        Click("Unfriend");
        Engine.Wait(0.2f);
        // Unfriend disables its button at once. bob is gone from the list only once the window is
        // opened again.
        Assert.Contains(GUI.Drawn, d => d.Text == "Unfriend" && !d.Enabled);
        Click("Continue");
        Engine.Wait(0.2f);
        Click("Manage Friends");
        Engine.Wait(0.2f);
        Assert.False(IsDrawn("bob"), GUI.Describe());
    }

    [Fact]
    public void AddingAnEmptyDuplicateOwnOrUnknownNameIsRefused()
    {
        TwoRankedPlayers();
        OpenFriends();
        AddFriend("bob");

        // The refusals are checked in turn: empty name, bob already listed, ann the logged-in user
        // herself, and an unknown name. The add window stays open after the last one.
        AddFriend("");
        Assert.True(WaitFor("Please enter a valid name!"), GUI.Describe());
        AddFriend("bob");
        Assert.True(WaitFor("Friend is already in the list!"), GUI.Describe());
        AddFriend("ann");
        Assert.True(WaitFor("You are always your friend,\nNEVER FORGET THIS!"), GUI.Describe());
        AddFriend("nobody");
        Assert.True(WaitFor("User 'nobody' not found!"), GUI.Describe());
        Assert.True(IsDrawn("Add Friend"));
    }
}
