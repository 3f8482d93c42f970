/*
 * Shows the daily Facebook login rewards on top of the shared Facebook popup. It credits a base
 * amount on construction, then asks Facebook asynchronously whether the page is liked and how many
 * friends play, crediting more money as each answer arrives. m_isPageLiked (null while loading)
 * and m_friendsCount (-1 while loading) drive GetLoginRewardsString, which is rerun into the
 * reward text after each answer. Each credit is followed by a rebuild of the shop window.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowFacebookLoginRewardPopup : GUIWindowFacebookPopupBase
{
    private const int BASE_REWARD = 10;
    private const int LIKE_REWARD = 15;
    private const int FRIEND_REWARD = 20;

    private GUIMyText m_loginRewards;
    /// <summary>
    /// null until the like check answers, true once the like bonus is paid, false when not liked.
    /// </summary>
    private bool? m_isPageLiked;
    /// <summary>
    /// -1 means the friend list has not arrived yet; 0 or more is the count that was received.
    /// </summary>
    private int m_friendsCount = -1;

    public GUIWindowFacebookLoginRewardPopup(GUIBase parent)
        : base(parent, "Ok", "Daily Facebook Login Rewards",
            new Rect(GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.xMin + 10f, GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.yMin + 30f + 20f + 40f, GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.width - 20f, 40f),
            new Rect(GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.xMin + 10f, GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.yMin + 30f + 30f + 80f, GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT.width - 20f, 40f))
    {
        // The base reward is credited every time this popup is constructed.
        PlayerInventory.AddMoney(BASE_REWARD);
        Rect txtRect = new Rect(GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT);
        txtRect.xMin += 10f;
        txtRect.xMax -= 10f;
        txtRect.yMin += 35f;
        txtRect.height = 50f;
        m_loginRewards = new GUIMyText(txtRect, GetLoginRewardsString(), "FacebookReward");
        AddElement(m_loginRewards);

        FacebookMyHelper.CheckIfUserLikesPage("YOUR_FACEBOOK_PAGE_ID", delegate(bool p_result)
        {
            if (p_result)
            {
                RewardPageLiked();
            }
            else if (!m_isPageLiked.HasValue)
            {
                m_isPageLiked = false;
                m_loginRewards.text = GetLoginRewardsString();
            }
        });

        FacebookMyHelper.GetFriends(delegate(List<string> p_result)
        {
            m_friendsCount = p_result.Count;
            if (m_friendsCount > 0)
            {
                // Paid per playing friend; for example, 3 friends give 3 * 20 = 60.
                PlayerInventory.AddMoney(FRIEND_REWARD * m_friendsCount);
                GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SHOP);
            }
            m_loginRewards.text = GetLoginRewardsString();
        });

        GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SHOP);
    }

    protected override bool RewardPageLiked()
    {
        // Pays the daily like bonus at most once per popup instance, guarded by m_isPageLiked.
        if (m_isPageLiked != true)
        {
            m_isPageLiked = true;
            PlayerInventory.AddMoney(LIKE_REWARD);
            m_loginRewards.text = GetLoginRewardsString();
            GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SHOP);
        }

        // The base pays its larger one-time reward only when the database flag is not yet set, and
        // this method returns whether that happened.
        if (base.RewardPageLiked())
        {
            return true;
        }

        return false;
    }

    private string GetLoginRewardsString()
    {
        // Rich-text colour tags mark amounts: green for earned, yellow while loading, red for a
        // bonus the player is missing.
        string loginRewardTxt = "login <color=#00ff00ff>+" + BASE_REWARD + "$</color>      ";
        if (!m_isPageLiked.HasValue)
        {
            loginRewardTxt += "like FB page <color=yellow>...loading...</color>\n";
        }
        else if (m_isPageLiked == true)
        {
            loginRewardTxt += "like FB page <color=#00ff00ff>+" + LIKE_REWARD + "$</color>\n";
        }
        else
        {
            loginRewardTxt += "<color=red>become a fan and get +" + LIKE_REWARD + "$ daily!</color>\n";
        }

        if (m_friendsCount == -1)
        {
            loginRewardTxt += "<color=yellow>...loading...</color> FB friends playing <color=yellow>...loading...</color>";
        }
        else if (m_friendsCount == 0)
        {
            loginRewardTxt += "<color=red>invite friends and get +" + FRIEND_REWARD + "$ daily for each playing friend!</color>";
        }
        else
        {
            loginRewardTxt += "<color=#00ff00ff>" + m_friendsCount + "</color> FB friends playing <color=#00ff00ff>+" + FRIEND_REWARD * m_friendsCount + "$</color>";
        }

        return loginRewardTxt;
    }
}
