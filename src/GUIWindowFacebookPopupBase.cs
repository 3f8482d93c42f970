/*
 * Builds the shared Facebook popup, with a header, a like button, an invite button and a note on
 * reward values, and controls how it draws around external actions. After a Like or Invite,
 * m_lastActionTime disables the popup's controls for 3 seconds. During that time, 1.5 seconds
 * after a Like, the like status is checked once more. A confirmed like sets the IS_FACEBOOK_LIKED
 * flag, pays REWARD_PAGE_LIKE only while that flag was unset and shows a thank-you message. While
 * that message is set, Draw draws nothing for this popup.
 */
using UnityEngine;

public class GUIWindowFacebookPopupBase : GUIWindowPopupBtnActionBase
{
    private const float MIN_WAIT_TIME_BEFORE_CLOSE = 3f; // popup might be overlayed by browser window so when user comes back wait some time before popup closes because he might already clicked another button
    private const float MIN_WAIT_TIME_BEFORE_LIKE_RECHECK = 1.5f; // if like rechecked to fast the user still got the old status from FB, thous we give him a few seconds before the check
    private const int REWARD_PAGE_LIKE = 400;

    private GUIMyFacebookButton m_likePageBtn;
    private GUIMessage m_message;
    private GUIMyIcon m_notLikedStarIcon;
    private bool m_likeRecheckNeeded;
    /// <summary>
    /// -1 means no action yet; the 3 s wait is measured from it, so controls are enabled once
    /// Time.time reaches 2.
    /// </summary>
    protected float m_lastActionTime = -1f;

    public GUIWindowFacebookPopupBase(GUIBase parent, string pBackBtnName, string pHeader,
        Rect p_likeRect, Rect p_inviteRect)
        : base(parent, GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT, new string[] { pBackBtnName })
    {
        Rect backgroundRect = GUIConst.Rects.POPUP_FACEBOOK_SHARE_RECT;

        AddElement(new GUIMyText(backgroundRect, pHeader, "PopupHead"));

        bool isFacebookLiked = DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED);
        m_likePageBtn = new GUIMyFacebookButton(new Vector2(p_likeRect.x, p_likeRect.y), p_likeRect.width, "like", "like Mad Freeboding's app page\nget your free " + REWARD_PAGE_LIKE + "$",
            isFacebookLiked, OnLike);

        // The star icon is added only when the page is not yet liked and the shop is unlocked.
        if (isFacebookLiked || !DatabaseHelper.IsShopUnlocked)
        {
            AddElement(m_likePageBtn);
        }
        else // show star to attract access to this button
        {
            m_notLikedStarIcon = AddElementWithIcon(m_likePageBtn, GUIConst.Textures.MF_ICON_STAR, true);
        }

        GUIMyFacebookButton inviteBtn = new GUIMyFacebookButton(new Vector2(p_inviteRect.x, p_inviteRect.y), p_inviteRect.width, "invite", "invite some of your friends\nget a daily bonus for each playing friend!",
            false, OnInvite);
        AddElement(inviteBtn);

        Rect rewardsInfoRect = new Rect(backgroundRect);
        rewardsInfoRect.xMin = rewardsInfoRect.xMax - 130f;
        rewardsInfoRect.yMin = rewardsInfoRect.yMax - 45;
        GUIMyText rewardValuesInfo = new GUIMyText(rewardsInfoRect, "*all $ values refer\nto ingame money", "label");
        rewardValuesInfo.color = Color.gray;
        AddElement(rewardValuesInfo);
    }

    public override void Draw()
    {
        if (m_message == null)
        {
            if (IsPopupDrawn)
            {
                Popup.Draw();
                // Records the close time so the 3 s delay starts when the child popup closes.
                if (Popup.IsClosed)
                {
                    m_lastActionTime = Time.time;
                    SetPopup(null);
                }
            }
            else
            {
                // Controls stay disabled for 3 s after the last action; a like at t = 10 enables
                // them again at t = 13.
                GUI.enabled = m_lastActionTime + MIN_WAIT_TIME_BEFORE_CLOSE <= Time.time;
                // Runs during the window from 1.5 s to 3 s after the action, clears the request
                // flag, and skips the query if the like is already recorded.
                if (m_likeRecheckNeeded && m_lastActionTime + MIN_WAIT_TIME_BEFORE_LIKE_RECHECK <= Time.time && !GUI.enabled)
                {
                    m_likeRecheckNeeded = false;
                    if (!DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED))
                    {
                        FacebookMyHelper.CheckIfUserLikesPage("YOUR_FACEBOOK_PAGE_ID", delegate(bool p_result)
                        {
                            if (p_result)
                            {
                                RewardPageLiked();
                            }
                        });
                    }
                }

                base.Draw();
            }
        }
    }

    private void OnLike()
    {
        m_lastActionTime = Time.time;
        // Requests the recheck that Draw performs once 1.5 s have passed.
        m_likeRecheckNeeded = true;
        FacebookMyHelper.OpenPage("YOUR_FACEBOOK_PAGE_ID");
    }

    private void OnInvite()
    {
        m_lastActionTime = Time.time;
        FB.AppRequest("Mad Freebording is a skating game and we can fight for highscores!", title: "Come play Mad Freebording!");
    }

    protected virtual bool RewardPageLiked()
    {
        // The database flag makes this payout one-time across all popups; once it is set, calls
        // return false.
        if (!DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED))
        {
            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED, true);
            m_likePageBtn.SetIsAlreadyClicked(true);
            if (m_notLikedStarIcon != null)
            {
                RemoveElement(m_notLikedStarIcon);
                m_notLikedStarIcon = null;
            }

            // Reward sets m_message, which stops Draw from drawing this popup any further.
            Reward(REWARD_PAGE_LIKE);
            return true;
        }

        return false;
    }

    private void Reward(int p_amount)
    {
        PlayerInventory.AddMoney(p_amount);
        m_message = UtilityGUI.ShowMessage("Thank you!\nYour balance was increased by " + p_amount + "$!");
        GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SHOP);
    }
}
