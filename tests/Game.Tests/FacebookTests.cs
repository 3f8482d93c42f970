/*
 * Runs the Facebook paths of the login window. FacebookService sets what the platform reports: the
 * user name, the page like, the e-mail permission and the address. The game's output is read back
 * from FacebookService.Posts and Application.OpenedUrls. A first Facebook login shows the daily
 * reward popup and then the newsletter offer. Most tests close these with "Ok" and "No, thanks!"
 * before going on. The tests cover making and reusing the account, moving a name and password
 * account to Facebook, the daily reward, like, invite and share, and the e-mail cases of the
 * newsletter offer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FacebookTests : AccountTest
{
    /// <summary>
    /// Used both to mark the page as liked and to build the page URL the like button must open.
    /// </summary>
    private const string PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";

    /// <summary>The Facebook popups lock their buttons for 3 s from a time of -1: a game that has just started waits.</summary>
    private static void FacebookLogIn()
    {
        Click("Facebook\nLOGIN");
        Engine.Wait(2f);
    }

    [Fact]
    public void FacebookLoginCreatesTheAccountOnceAndLoadsItLater()
    {
        StartGame();
        FacebookLogIn();
        Assert.True(IsDrawn("Daily Facebook Login Rewards"), GUI.Describe());
        Click("Ok");
        Engine.Wait(0.2f);
        Click("No, thanks!");
        Assert.True(WebDatabase.IsFacebookLogin);
        Assert.Equal("Robin Rider", WebDatabase.CachedName);
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        Engine.Wait(0.2f);

        LogOut();
        // The account is the user's own, whatever name the user goes by now.
        FacebookService.SetUserName("Robin R.");
        FacebookLogIn();
        Assert.True(IsDrawn("Main Menu"), GUI.Describe());
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET));
    }

    [Fact]
    public void UpgradeMovesTheNamePasswordAccountToFacebook()
    {
        StartGame();
        SignUp("ann", "pw1");
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        // The wait lets the popup lock pass before "share" is clicked.
        Engine.Wait(2f);
        Click("share");
        Click("Upgrade\nto\nFacebook\nLOGIN");
        Engine.Wait(0.5f);
        Assert.True(WaitFor("Your account has been upgraded!"), GUI.Describe());
        Assert.True(WebDatabase.IsFacebookLogin);
        // The upgrade clears the stored account name, so the old name and password no longer log
        // in. Facebook login must then load the moved profile, character flag included.
        Assert.Null(DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.ACCOUNT_NAME, null));
        Engine.Wait(3f);
        Click("Back to Menu");
        Engine.Wait(0.2f);
        Assert.True(IsDrawn("Daily Facebook Login Rewards"), GUI.Describe());
        Click("Ok");
        Engine.Wait(0.2f);
        Click("No, thanks!");

        LogOut();
        LogIn("ann", "pw1");
        Assert.True(IsDrawn("Error\n\ngiven name and password\ndo not match!"), GUI.Describe());
        Click("Ok");
        FacebookLogIn();
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET));
    }

    [Fact]
    public void DailyRewardPaysLoginLikeAndFriendsOncePerDay()
    {
        StartGame();
        FacebookService.SetPageLiked(PAGE_ID, true);
        FacebookLogIn();

        Assert.True(WaitFor("login <color=#00ff00ff>+10$</color>      like FB page <color=#00ff00ff>+15$</color>\n"
            + "<color=#00ff00ff>2</color> FB friends playing <color=#00ff00ff>+40$</color>"), GUI.Describe());
        // The reward line adds up to 10 + 15 + 40 = 65. The balance checked is that plus 400,
        // which makes 465.
        Assert.Equal(10 + 15 + 40 + 400, Money);
        Click("Ok");
        Engine.Wait(0.2f);
        Click("No, thanks!");
        LogOut();
        FacebookLogIn();
        // A second login on the same day shows no popup and pays nothing, so the balance stays at
        // 465.
        Assert.False(IsDrawn("Daily Facebook Login Rewards"), GUI.Describe());
        Assert.Equal(465f, Money);
    }

    [Fact]
    public void LikeInviteAndShareFromTheMainWindow()
    {
        StartGame();
        FacebookLogIn();
        Click("Ok");
        Engine.Wait(0.2f);
        Click("No, thanks!");
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        Engine.Wait(0.2f);
        float money = Money;

        Click("share");
        Click("like");
        // Clicking like only opens the page. The 400 is paid after FacebookService reports the
        // page as liked, which is why the text is polled with WaitFor.
        Assert.Contains("https://www.facebook.com/" + PAGE_ID, Application.OpenedUrls);
        FacebookService.SetPageLiked(PAGE_ID, true);
        Assert.True(WaitFor("Thank you!\nYour balance was increased by 400$!"), GUI.Describe());
        Assert.Equal(money + 400, Money);
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED));

        Engine.Wait(3.5f);
        Click("invite");
        Engine.Wait(3f);
        Click("share");
        Click("Share\nAndroid version");
        Engine.Wait(0.1f);
        // Invite and share are checked through the calls the game sends to FacebookService, which
        // are recorded as text in Posts.
        Assert.Contains(FacebookService.Posts, p => p.StartsWith("FB.AppRequest \"Come play"));
        Assert.Contains(FacebookService.Posts, p => p.StartsWith("FB.Feed") && p.Contains("play.google.com"));
    }

    [Fact]
    public void ServerOfferIsTakenWithTheFacebookEmail()
    {
        StartGame();
        FacebookLogIn();
        Click("Ok");
        Engine.Wait(0.2f);
        Assert.True(IsDrawn("Riders' newsletter"), GUI.Describe());
        Click("Ok");
        Engine.Wait(0.5f);

        // "Ok" on the offer subscribes with the address Facebook gives, and the offer is recorded
        // in TAKEN_OFFERS.
        Assert.True(IsDrawn("Thank you!\nYou are now subscribed to the newsletter."), GUI.Describe());
        Assert.Equal("1|", DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.TAKEN_OFFERS, string.Empty));
    }

    [Fact]
    public void ServerOfferWithoutEmailPermissionAsksAgainUntilDeclined()
    {
        StartGame();
        // Without the e-mail permission, the game asks for it again. Declining still records the
        // offer as taken, so it is not shown again.
        FacebookService.SetGrantsEmail(false);
        FacebookLogIn();
        Click("Ok");
        Engine.Wait(0.2f);
        Click("Ok");
        Engine.Wait(0.5f);

        Assert.True(IsDrawn("We need your e-mail address\nto send you the newsletter."), GUI.Describe());
        Click("No, thanks!");
        Engine.Wait(0.2f);
        Assert.False(IsDrawn("Riders' newsletter"));
        Assert.Equal("1|", DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.TAKEN_OFFERS, string.Empty));
    }

    [Fact]
    public void ServerOfferAsksForTheAddressWhenFacebookGivesNone()
    {
        StartGame();
        FacebookService.SetUserEmail(null);
        FacebookLogIn();
        Click("Ok");
        Engine.Wait(0.2f);
        Click("Ok");
        Engine.Wait(0.5f);

        Assert.True(IsDrawn("Sorry, we could not get Your e-mail from Facebook!"), GUI.Describe());
        // "a@b" is refused by the game's address check. A full address is then accepted.
        Fill("e-mail", "a@b");
        Click("Ok");
        Assert.True(WaitFor("Please enter\na valid e-mail address!"), GUI.Describe());
        Fill("e-mail", "rider@mail.example");
        Click("Ok");
        Engine.Wait(0.5f);
        Assert.True(IsDrawn("Thank you!\nYou are now subscribed to the newsletter."), GUI.Describe());
    }
}
