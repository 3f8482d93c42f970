/*
 * Builds a popup offering to share the game on the player's wall and, for players logged in only
 * by name and password, to move their account to Facebook login. The share button opens a second
 * popup for choosing what to post. The upgrade path waits for a Facebook session, sends the access
 * token to the server, and on success swaps the cached name/password credentials for Facebook ones
 * and removes the upgrade element. The flag it sets makes Close rebuild the main menu window.
 */
using UnityEngine;

public class GUIWindowFacebookSharePopup : GUIWindowFacebookPopupBase
{
    private          GUIMyFacebookLogin m_fbLogin;
    private          bool               m_isMovedToFacebook = false;
    
    /// <summary>
    /// The two rects given to the base are inset 10 units on each side of the popup rect and are 40
    /// tall. The first starts 40 below the popup top (30 + 10), the second 90 below (30 + 20 + 40),
    /// leaving 10 units between them.
    /// </summary>
    public GUIWindowFacebookSharePopup(GUIBase parent)
        : base(parent, "Back to Menu", 
            "Like on Facebook and get free $!",
               new Rect(GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.xMin                              + 10,
                        GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.yMin + 30 + 10,
                        GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.width                             - 20,
                        40.0f),
               new Rect(GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.xMin                              + 10,
                        GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.yMin + 30 + 20 + 40,
                        GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.width                             - 20,
                        40.0f)
               )
    {
        Rect popupRect = GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT;
        Vector2 contentPos = new Vector2(popupRect.xMin, popupRect.yMin);
        contentPos.x += 10;
        // The share button starts 140 below the popup top, under the two base rects, which end at
        // offsets 80 and 130.
        contentPos.y += 140;

        GUIMyElement shareBtn = new GUIMyFacebookButton(contentPos, popupRect.width - 20, "share", "playing together is more fun\n"+" share this game on your wall!", false, OnShareOnWall);
        AddElement(shareBtn);

        // The upgrade offer appears only for an online, non-Facebook profile that logged in by
        // name and password. In every other case m_fbLogin stays null.
        if (!(DatabaseDeprecated.IsLocalProfile || WebDatabase.IsFacebookLogin) && WebDatabase.IsNamePassLogin)
        {
            Rect fbLoginRects = new Rect(popupRect);
            fbLoginRects.xMin -= 20;
            fbLoginRects.xMax += 20;
            // yMin is set first so it still reads the popup's original bottom. The element then
            // starts 2 units under the popup, is 20 units wider on each side, and its bottom is
            // pinned at 447.
            fbLoginRects.yMin = fbLoginRects.yMax + 2;
            fbLoginRects.yMax = 447;
            m_fbLogin = new GUIMyFacebookLogin(fbLoginRects, "Upgrade\nto\nFacebook\nLOGIN", 
                                               "<color=red>- DAILY LOGIN REWARD</color>\n" +
                                               "- see friend's highscores\n" +
                                               "- never forget password\n"+
                                               "- keep progress & nickname", OnFacebookLogin);
            AddElement(m_fbLogin);
        }
    }
    
    public override void Close()
    {
        // This is true only after a successful account move, and then the main menu window is
        // rebuilt before this popup closes.
        if (m_isMovedToFacebook)
        {
            GUIMainMenu.Instance.RebuildWindow(GUIWindowType.MAIN);
        }
        
        base.Close();
    }
    
    private void OnShareOnWall()
    {
        // m_lastActionTime comes from the base class and is refreshed before the chooser opens.
        // The empty friend ID becomes the feed target.
        m_lastActionTime = Time.time;
        SetPopup(new GUIWindowFacebookShareWhatPopup(m_parent, string.Empty));
    }
    
    private void OnFacebookLogin()
    {
        // The first callback runs once a Facebook session exists. The second runs when logging in
        // fails and shows the connection error.
        FacebookMyHelper.ExecuteWhenLoggedIn(
            () =>
            {
                GUIWindowPopup waitPopup = UtilityGUI.ShowWaitForServerPopup(m_parent, this);

                // An answer of "OK" means the move worked, null is treated as no connection, and
                // any other string is shown to the player inside the failure message.
                WebDatabase.MoveAccountToFB(m_parent, FB.AccessToken, delegate(string serverAnswer) {
                    waitPopup.Close();
                    
                    if (serverAnswer == "OK")
                    {
                        m_isMovedToFacebook = true;
                        UtilityGUI.ShowMessage("Your account has been upgraded!");
                        
                        // The stored name and password are cleared and the cached login becomes
                        // Facebook-based. CachedName must be read before ClearCachedLoginData, or
                        // the name kept for the Facebook cache would be lost.
                        DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.ACCOUNT_NAME);
                        DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.ACCOUNT_PASS);
                        string accName = WebDatabase.CachedName;
                        WebDatabase.ClearCachedLoginData();
                        WebDatabase.CacheAccountFacebook(accName, FB.AccessToken);                        
                        RemoveElement(m_fbLogin);                        
                        // Account data is reloaded with the token, and its answer is discarded.
                        WebDatabase.LoadAccountData(m_parent, FB.AccessToken, delegate(string p_ignoredAnswer) {});
                    }
                    else if (serverAnswer == null)
                    {
                        new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nPlease check\nyour internet connection!", null, new string[] {"Ok"});
                    }
                    else
                    {
                        new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Sorry,\nfacebook login failed,\nplease try again!\n("+serverAnswer+")", null, new string[] {"Ok"});
                    }
                    
                });
            },
            () =>
            {
                new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nPlease check\nyour internet connection!", null, new string[] {"Ok"});
            });
    }
}
