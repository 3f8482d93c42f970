/*
 * Drives the main menu scene. Start builds either the single login window or the full set of menu
 * windows into one dictionary keyed by window type. It then picks the current window and queues a
 * popup for a finished mission. Update applies queued rebuilds and ticks the dressing room and the
 * current window; it then offers a level-up or shop-offer popup and a one-time rate prompt. OnGUI
 * draws the heading, the ranking box, the Facebook info, the current window and item tooltips.
 * Static fields carry the window type, the last mission and the rate flag across scene loads, so
 * values set through LastMission or SetComeBackWindowType before this object starts decide what
 * Start builds and shows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Main menu GUI.
/// </summary>
public class GUIMainMenu : GUIBase {
    /// <summary>
    /// Static, so it survives scene loads; Start consumes it once to show a completed or failed
    /// popup and then clears it.
    /// </summary>
    private static GUIMissionBase s_lastMission = null;
    /// <summary>
    /// Holds the completed mission until its popup closes, when OnMissionPopupClose turns its
    /// UnlockedFeature into a reward popup.
    /// </summary>
    private GUIMissionBase m_rewardPopupMissionCopy = null;
    /// <summary>
    /// Set in Start; a second instance logs an error but still overwrites it.
    /// </summary>
    private static GUIMainMenu s_instance = null;
    /// <summary>
    /// Hides the base class's Instance with a typed one.
    /// </summary>
    new public static GUIMainMenu Instance { get { return s_instance; } }
    public GUIMissionBase LastMission { get { return s_lastMission; } set { s_lastMission = value; } }
    public static GUIWindowType CurrentWindowType { get { return s_currentWindowType; } }
    /// <summary>
    /// Throws KeyNotFoundException for a type not currently built, such as any non-login type while
    /// only the login window exists.
    /// </summary>
    public GUIWindowBase GetWindow(GUIWindowType type) { return m_windows[type]; }
    /// <summary>
    /// Changes only the static type, not m_currentWindow, so the next Start opens this window;
    /// until then OnGUI and Update already branch on the new type.
    /// </summary>
    public void SetComeBackWindowType(GUIWindowType type) { s_currentWindowType = type; }
    /// <summary>
    /// The (-1, -1, null) triple means no pending offer; Update checks all three fields before
    /// showing one and resets to this value afterwards.
    /// </summary>
    private GUIWindowShop.ShopOffer m_shopOffer = new GUIWindowShop.ShopOffer(-1, -1, null);

    /// <summary>
    /// List of all windows.
    /// </summary>
    private Dictionary<GUIWindowType, GUIWindowBase> m_windows = new Dictionary<GUIWindowType, GUIWindowBase>();

    /// <summary>
    /// The current window. Drawn one at a time.
    /// </summary>
    private GUIWindowBase m_currentWindow;

    /// <summary>
    /// Dressing room helper class.
    /// </summary>
    private GUIWindowDressingRoom m_dressingRoomWindow;

    /// <summary>
    /// Info about if facebook is liked, loggedin, etc.
    /// </summary>
    private GUIMyFacebookInfo m_facebookInfo = null;

    /// <summary>
    /// List of windows that needs at next Update() a rebuild.
    /// </summary>
    private List<GUIWindowType> m_rebuildWindows = new List<GUIWindowType>();
    /// <summary>
    /// True until the dressing room reports the character loaded, when Update switches the camera
    /// out of its loading state; set again when returning to login.
    /// </summary>
    private bool m_isFirstCharLoading = true;

    /// <summary>
    /// Set to true when the rate popup was shown.
    /// </summary>
    private static bool s_isRatePopupShown = false;
    public GUIMainMenu() { }

    /// <summary>
    /// Two paths: leaving login drops the login window and builds all menu windows; entering login
    /// tears them down and leaves only the login window. Any other switch just picks an existing
    /// window, so the type must already be in m_windows or the lookup below throws.
    /// </summary>
    public void SetNextWindow(GUIWindowType type)
    {
        if (m_windows.ContainsKey(GUIWindowType.LOGIN))
        {
            m_windows.Remove(GUIWindowType.LOGIN);
            s_currentWindowType = type;
            initWindows();
        }
        else
        {
            if (type == GUIWindowType.LOGIN)
            {
                // The camera stays in its loading state until the next character load clears
                // m_isFirstCharLoading in Update.
                MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_LOADING);
                m_isFirstCharLoading = true;
                // removeWindows destroys the dressing room; Update only ticks it outside LOGIN,
                // which the type set below ensures.
                removeWindows();
                m_windows.Add(GUIWindowType.LOGIN, new GUIWindowLogin(this));
            }
        }
        m_currentWindow = m_windows[type];
        s_currentWindowType = type;
    }

    /// <summary>
    /// Destroys every window before the scene changes; the dictionary itself is left filled.
    /// </summary>
    protected override void BeforeLevelLoad()
    {
        if (m_windows != null)
        {
            foreach (GUIWindowBase window in m_windows.Values)
            {
                if (window != null) window.Destroy();
            }
        }
    }

    /// <summary>
    /// Queued instead of rebuilt at once; Update rebuilds each queued entry at the start of its
    /// next run, once per occurrence, so a type queued twice is rebuilt twice.
    /// </summary>
    public void RebuildWindow(GUIWindowType type)
    {
        m_rebuildWindows.Add(type);
    }

    /// <summary>
    /// Defaults to LOGIN, so the first menu load shows only the login window.
    /// </summary>
    private static GUIWindowType s_currentWindowType = GUIWindowType.LOGIN;

    /// <summary>
    /// Start function, called by unity engine.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        UtilityGhost.OnMainMenuLoaded();
        PlayerController.GameOverMessage = null;

        useGUILayout = true;
        MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_LOADING);

        // A level scene may leave Time.timeScale changed; 1 restores normal speed for the menu.
        Time.timeScale = 1;

        if (s_instance != null)
        {
            Debug.LogError("GUIMainMenu: Instance already set!");
        }
        s_instance = this;

        // While LOGIN is current only the login window exists; the other windows are built when
        // login ends, through SetNextWindow.
        if (s_currentWindowType == GUIWindowType.LOGIN)
        {
            m_windows.Add(GUIWindowType.LOGIN, new GUIWindowLogin(this));
        }
        else
        {
            initWindows();
        }

        PlayerSkills playerSkills = new PlayerSkills();
        // Returning to PLAY with unspent skill points redirects to SKILLS, e.g. 5 overall and 3
        // used leaves 2 and switches; the redirect is stored in the static type too.
        if (s_currentWindowType == GUIWindowType.PLAY &&
            playerSkills.OverallSkillPoints - playerSkills.UsedSkillPoints > 0 &&
            DatabaseHelper.IsSkillsUnlocked)
        {
            s_currentWindowType = GUIWindowType.SKILLS;
        }
        m_currentWindow = m_windows[s_currentWindowType];

        if (s_lastMission != null)
        {
            GUIMyContainer popupContainer = new GUIMyContainer();
            if (s_lastMission.IsComplete())
            {
                popupContainer.Add(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, s_lastMission.Name,
                    "PopupTextBig"));
                popupContainer.Add(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, s_lastMission.RewardDescription,
                    "PopupText"));

                // XP badge: 40 px tall, ending 60 px above the popup's bottom, 10 px in from the
                // left, 82.5 px wide.
                Rect xpRect = new Rect(GUIConst.MF_POPUP_BIG_RECT);
                xpRect.yMax -= 60;
                xpRect.yMin = xpRect.yMax - 40;
                xpRect.xMin += 10;
                xpRect.width = 82.5f;
                popupContainer.Add(new GUIMyBox(xpRect, "+" + s_lastMission.XPReward + "XP",
                    "LevelAndXPInfo"));

                Rect moneyRect = new Rect(xpRect);
                // Same size as the XP badge, mirrored to sit 10 px in from the popup's right edge.
                moneyRect.x = GUIConst.MF_POPUP_BIG_RECT.xMax - moneyRect.width - 10;
                popupContainer.Add(new GUIMyBox(moneyRect, "+" +
                    UtilityRPG.XPtoMoney(s_lastMission.XPReward) + "$",
                    "MoneyInfo"));

                // The popup is not stored here; its constructor receives m_currentWindow as the
                // window it belongs to.
                new GUIWindowPopup(this, m_currentWindow, GUIConst.MF_POPUP_BIG_RECT,
                    "MISSION COMPLETED", popupContainer,
                    new string[] { "Continue" });

                // Only missions that unlock something chain a reward popup, shown when this one
                // closes.
                if (s_lastMission.UnlockedFeature.Length > 0)
                {
                    m_rewardPopupMissionCopy = s_lastMission;
                    m_currentWindow.OnPopupClose += this.OnMissionPopupClose;
                }
            }
            else
            {
                popupContainer.Add(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT,
                    s_lastMission.Name, "PopupTextBigFail"));

                new GUIWindowPopupFail(this, m_currentWindow, GUIConst.MF_POPUP_BIG_RECT,
                    "MISSION FAILED", popupContainer,
                    new string[] { "Continue" });
            }
            // Cleared so the popup appears once per mission result.
            s_lastMission = null;
        }

        // find best affordable item of all categories to offer it to the player
        if (s_currentWindowType == GUIWindowType.PLAY && DatabaseHelper.IsShopUnlocked)
        {
            GUIWindowShop.ShopOffer bestAffordableItems = GUIWindowShop.GetBestAffordableShopItem();
            // Only a complete offer, with both indices set and an item, replaces the empty
            // default; Update then shows it once.
            if (bestAffordableItems.CategoryIndex != -1 &&
                bestAffordableItems.ItemIndex != -1 &&
                bestAffordableItems.Item != null)
            {
                m_shopOffer = bestAffordableItems;
            }
        }

        MusicPlayer.Instance.Play();
    }

    /// <summary>
    /// Unsubscribes itself first, so later popup closes on this window don't show the reward again.
    /// </summary>
    private void OnMissionPopupClose()
    {
        m_currentWindow.OnPopupClose -= this.OnMissionPopupClose;
        if (m_rewardPopupMissionCopy != null)
        {
            m_currentWindow.SetPopup(new GUIWindowRewardPopup(this,
                m_rewardPopupMissionCopy.UnlockedFeature));
            m_rewardPopupMissionCopy = null;
        }
        else
        {
            Debug.LogError("m_rewardPopupMissionCopy is null!");
        }
    }

    /// <summary>
    /// Add throws on an existing key, so this must run only while m_windows holds no menu windows.
    /// </summary>
    private void initWindows()
    {
        m_dressingRoomWindow = new GUIWindowDressingRoom(this);
        m_windows.Add(GUIWindowType.DRESSING_ROOM, m_dressingRoomWindow);
        m_windows.Add(GUIWindowType.MAIN, new GUIWindowMain(this));
        m_windows.Add(GUIWindowType.PLAY, new GUIWindowPlay(this));
        m_windows.Add(GUIWindowType.SETTINGS, new GUIWindowSettings(this));
        m_windows.Add(GUIWindowType.CONTROLS, new GUIWindowControls(this));
        m_windows.Add(GUIWindowType.CREDITS, new GUIWindowCredits(this));
        m_windows.Add(GUIWindowType.SKILLS, new GUIWindowSkills(this));
        m_windows.Add(GUIWindowType.SHOP, new GUIWindowShop(this));

        // The ranking box is filled asynchronously when the server answers; until then
        // m_rankingGUI is empty and OnGUI draws nothing for it.
        if (isGlobalRankingUnlocked)
        {
            m_rankingGUI = new GUIMyContainer();
            PlayerGlobalRank.LoadFromServer(this,
            delegate (string globalRank, string globalRespect)
            {
                // The label sits 10 px below the heading texture and is 40 px tall; the button
                // below reuses its size, 5 px lower.
                Rect rankingLabelRect = new Rect(GUIConst.MF_HEADING_TEX_RECT);
                rankingLabelRect.y = rankingLabelRect.yMax + 10;
                rankingLabelRect.height = 40;
                m_rankingGUI.Add(new GUIMyBox(rankingLabelRect,
                    "Global Ranking:\n" +
                    globalRank + " with " + globalRespect + " respect points",
                    "LevelAndXPInfo"));

                Rect btnRect = new Rect(rankingLabelRect);
                btnRect.y = btnRect.yMax + 5;
                m_rankingGUI.Add(new GUIMyButton(btnRect, "More about Global Ranking",
                    delegate ()
                    {
                        // Opens on whatever window is current at click time, not the window that
                        // was current when this was built.
                        m_currentWindow.SetPopup(new GUIWindowHighscoresPopup(
                        this, m_currentWindow, false,
                        WebDatabase.GlobalRankTableName, false
                        ));
                    }));
            });
        }
    }

    /// <summary>
    /// Requires initWindows to have run, since m_dressingRoomWindow is dereferenced.
    /// </summary>
    private void removeWindows()
    {
        m_windows.Clear();
        m_dressingRoomWindow.Destroy();
        m_dressingRoomWindow = null;
    }

    private void OnHighscoresCloseBtn()
    {
        if (m_currentWindow.Popup != null)
        {
            m_currentWindow.Popup.Close();
        }
    }

    /// <summary>
    /// Update function, called by unity engine.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // check if a rebuild is needed
        if (m_rebuildWindows.Count > 0)
        {
            // Rebuilds happen before the windows update and draw this frame; Rebuild must not call
            // RebuildWindow, since adding to the list during foreach throws.
            foreach (GUIWindowType type in m_rebuildWindows)
            {
                m_windows[type].Rebuild();
            }
            m_rebuildWindows.Clear();
        }

        // The dressing room exists only outside LOGIN.
        if (s_currentWindowType != GUIWindowType.LOGIN)
        {
            m_dressingRoomWindow.Update();
            // Runs once: the first time the character finishes loading, the camera leaves its
            // loading state.
            if (m_isFirstCharLoading && m_dressingRoomWindow.IsCharacterLoaded)
            {
                MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_DEFAULT);
                m_isFirstCharLoading = false;
            }
        }
        m_currentWindow.Update();

        // check if popups should be shown
        if (!m_currentWindow.IsPopupDrawn)
        {
            // first check if level up popup has to be drawn
            if (PlayerSkills.IsNextLevel)
            {
                GUIMyContainer container = new GUIMyContainer();
                Rect levelLabelRect = new Rect(GUIConst.MF_POPUP_BIG_RECT);
                levelLabelRect.yMax -= 80;
                levelLabelRect.yMin = levelLabelRect.yMax - 40;
                // Note: 165 magic value is combination of level text width + these 10 pixels
                //       from xMax/xMin of the rect
                levelLabelRect.xMin = levelLabelRect.xMin + 0.5f * (levelLabelRect.width - 165);
                levelLabelRect.width = 165;
                container.Add(new GUIMyBox(levelLabelRect, "LEVEL UP", "LevelAndXPInfo"));

                new GUIWindowPopup(this, m_currentWindow, GUIConst.MF_POPUP_BIG_RECT, "Congrats, you have\nreached the next level!",
                    container, new string[] { "Continue" });

                // Cleared so the popup appears once per level gained.
                PlayerSkills.IsNextLevel = false;
            }
            else if (m_shopOffer.CategoryIndex != -1 &&
              m_shopOffer.ItemIndex != -1 &&
              m_shopOffer.Item != null)
            {
                // Copied and then reset before the popup is built, so the offer shows once and the
                // button delegates keep the copied indices.
                GUIWindowShop.ShopOffer shopOfferCopy = m_shopOffer;
                m_shopOffer = new GUIWindowShop.ShopOffer(-1, -1, null);

                // if the player is still on main menu, draw avaialble offers
                GUIMyContainer container = new GUIMyContainer();
                container.Add(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, "New stuff available! Wanna buy?", "PopupTextBig"));
                // Placed 32 px left of the popup's horizontal centre and 134 px (30 + 40 + 64)
                // above its bottom.
                Vector2 itemPos = new Vector2(GUIConst.MF_POPUP_BIG_RECT.xMin + 0.5f * GUIConst.MF_POPUP_BIG_RECT.width - 32f, GUIConst.MF_POPUP_BIG_RECT.yMax - 30 - 40 - 64);
                container.Add(new GUIMyItemIcon(itemPos, shopOfferCopy.Item.ID, shopOfferCopy.Item.ShortDescription, null));

                Rect priceRect = new Rect(new Vector2(GUIConst.MF_POPUP_BIG_RECT.xMin + 0.5f * (GUIConst.MF_POPUP_BIG_RECT.width - 10) - 70.2f, GUIConst.MF_POPUP_BIG_RECT.yMax - 10 - 30 - 0.4f), new Vector2(135, 40));
                GUIMyText price = new GUIMyText(priceRect, shopOfferCopy.Item.Price.ToString(), "label");
                price.color = Color.green;
                container.Add(price);

                GUIWindowPopup popup = new GUIWindowPopup(this, m_currentWindow, GUIConst.MF_POPUP_BIG_RECT, "SHOP OFFER", container, new string[] { "Buy         $", "Shop" });
                popup.AddCloseButton();
                // This string must stay identical to the button label given above, spaces
                // included.
                popup.AddOnButtonFunction("Buy         $", delegate () {
                    ((GUIWindowShop)GetWindow(GUIWindowType.SHOP)).buyCallback(shopOfferCopy.CategoryIndex, shopOfferCopy.ItemIndex);
                });
                // Preselects the offered item in the shop through its static selection fields,
                // then switches to the shop window.
                popup.AddOnButtonFunction("Shop", delegate() { GUIWindowShop.s_selectedItemCategoryIndex = shopOfferCopy.CategoryIndex; GUIWindowShop.s_selectedItemIndex = shopOfferCopy.ItemIndex; SetNextWindow(GUIWindowType.SHOP); });
            }
        }

        // ignore the rate popup while an ad will be shown
        if (AdsManager.Instance == null || !AdsManager.Instance.WasInterstitialAdShown)
        {
            // let the player rate the game - currently kinda annoying (thats how modern games work)
            if (GUILevelBase.WasAnyLevelEnded &&
                !DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.HAS_RATED) &&
                DatabaseHelper.IsReadyToRate && !s_isRatePopupShown && !m_currentWindow.IsPopupDrawn) {

                // The flag is static and is set even when the 50% roll below fails, so the prompt
                // is tried at most once per run of the application.
                if (s_currentWindowType == GUIWindowType.MAIN || s_currentWindowType == GUIWindowType.PLAY)
                {
                    s_isRatePopupShown = true;
                    if (Random.value < 0.5f)
                    {
                        GUIWindowPopup popup = new GUIWindowPopup(
                            this, m_currentWindow, GUIConst.MF_POPUP_WIDE_RECT,
                            "You like the game?\nWhy not rate it?", null,
                            new string[] { "Rate :)", "Remind me later", "No, thanks!" });
                        popup.AddOnButtonFunction("Rate :)", delegate ()
                        {
                            UtilityPlatform.RateBtn();
                        });
                        // A refusal is stored through HAS_RATED; "Remind me later" has no action
                        // registered.
                        popup.AddOnButtonFunction("No, thanks!", delegate ()
                        {
                            DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.HAS_RATED, true);
                        });

                        if (GUIConst.IsAds)
                        {
                            // The button spans the popup width minus 20 px on each side, is 40 px
                            // tall and starts 100 px above the bottom.
                            Rect adsBtn = new Rect(GUIConst.MF_POPUP_WIDE_RECT);
                            adsBtn.yMin = adsBtn.yMax - 100;
                            adsBtn.height = 40;
                            adsBtn.xMin += 20;
                            adsBtn.xMax -= 20;
                            GUIMyButton btn = new GUIMyButton(adsBtn, "Remove Ads",
                                delegate ()
                                {
                                    UtilityPlatform.RemoveAdsBtn();
                                });
                            btn.color = Color.green;
                            popup.AddElement(btn);
                        }
                    }
                }
            }
        }
    }

    private bool isGlobalRankingUnlocked {
        // Local profiles never see global ranking.
        get { return !DatabaseDeprecated.IsLocalProfile && DatabaseHelper.IsGlobalRankingUnlocked; }
    }
    private bool isGlobalRanking {
        get {
            // The ranking box is drawn only on the MAIN window.
            return isGlobalRankingUnlocked && s_currentWindowType == GUIWindowType.MAIN;
        }
    }
    private GUIMyContainer m_rankingGUI = new GUIMyContainer();

    /// <summary>
    /// Draw the Heading and current window and current popup.
    /// </summary>
    protected override void OnGUI()
    {
        base.OnGUI();
        // Nothing is drawn while starting or while an exit dialog is open.
        if (IsStarting)
        {
            return;
        }
        if (m_isExitDialog)
        {
            return;
        }
        // SHOP gets its own heading, PLAY none, and every other window the default heading.
        if (s_currentWindowType == GUIWindowType.SHOP)
        {
            GUI.DrawTexture(GUIConst.MF_HEADING_TEX_RECT, GUIConst.Textures.MF_HEADING_SHOP, ScaleMode.ScaleToFit);
        }
        else
            if (s_currentWindowType != GUIWindowType.PLAY)
        {
            GUI.DrawTexture(GUIConst.MF_HEADING_TEX_RECT, GUIConst.Textures.MF_HEADING, ScaleMode.ScaleToFit);
        }
        if (isGlobalRanking)
        {
            // GUI.enabled is global state; restoring the saved value keeps the disabled state
            // under a popup from reaching later drawing.
            bool savedEnabledState = GUI.enabled;
            // display nothing if popup is displayed
            if (m_currentWindow.IsPopupDrawn)
            {
                GUI.enabled = false;
            }
            m_rankingGUI.Draw(this);
            GUI.enabled = savedEnabledState;
        }
        if (s_currentWindowType != GUIWindowType.LOGIN &&
            s_currentWindowType != GUIWindowType.SHOP &&
            s_currentWindowType != GUIWindowType.DRESSING_ROOM &&
            DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET)
            )
        {
            // Created the first time the character is set, with the current like state; afterwards
            // only the star icon is dropped once a like is recorded.
            if (m_facebookInfo == null)
            {
                m_facebookInfo = new GUIMyFacebookInfo(GUIConst.FACEBOOK_INFO_TOP_LEFT,
                    DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED));
            }
            else
            {
                // remove the star icon if it is loaded from cache
                if (m_facebookInfo.m_starIcon != null &&
                    DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_FACEBOOK_LIKED))
                {
                    m_facebookInfo.m_starIcon = null;
                }
            }

            m_facebookInfo.Draw(this);
        }

        m_currentWindow.Draw();

        // Unity GUI tooltip bug workaround:
        // works on all platforms for custom and predefined GUIStyle objects
        if (!string.IsNullOrEmpty(GUI.tooltip))
        {

            Color tooltipFixCol = GUI.color;
            // Tooltip strings carry a one-character kind prefix; kind 0 encodes an item tooltip as
            // name|mouseX|mouseY, and any other kind is shown as plain text near the top-left.
            string tooltipKind = GUI.tooltip.Substring(0, 1);
            string tooltipText = GUI.tooltip.Substring(1);
            switch (tooltipKind)
            {
              case "0":
                string[] tooltipParts = tooltipText.Split(new char[] { '|' }); // 0 name, 1 mouseX, 2 mouseY
                    ItemDescription itemDescr = DatabaseHelper.GetItem(tooltipParts[0]);
                    Vector2 descriptionSize = GUI.skin.GetStyle("ItemTooltip").CalcSize(new GUIContent(itemDescr.Description));
                    // Height adds 55 px per boost row and width is at least 150; e.g. a 120x60
                    // description with 2 boosts gives a 150x170 rect, placed so its bottom sits at
                    // the mouse y.
                    float tooltipHeight = descriptionSize.y + itemDescr.Boosts.Length * 55;
                    float tooltipWidth = descriptionSize.x;
                    tooltipWidth = Mathf.Max(150, tooltipWidth);
                    // The tint applies only to the description box and separator; the saved colour
                    // is restored before the boost labels.
                    GUI.color = itemDescr.TintColor;
                    Rect tooltipRect = new Rect(float.Parse(tooltipParts[1]), float.Parse(tooltipParts[2]) - tooltipHeight, tooltipWidth, tooltipHeight);
                    GUI.Label(tooltipRect, itemDescr.Description, "ItemTooltip");
                    if (itemDescr.Boosts.Length > 0)
                    {
                        Rect sepLine = new Rect(tooltipRect);
                        sepLine.yMin += 32;
                        sepLine.yMax = sepLine.yMin + 2;
                        sepLine.xMin += 10;
                        sepLine.xMax -= 10;
                        GUI.Label(sepLine, "", "BoxHeadingSeparatorLine");
                    }
                    GUI.color = tooltipFixCol;
                    Rect boostLabelRect = new Rect(tooltipRect);
                    // Boost labels are centred horizontally and start under the description, one
                    // every 55 px, matching the height reserved above.
                    boostLabelRect.xMin += 0.5f * (tooltipWidth - GUIConst.ITEM_BOOST_LABEL_WIDTH);
                    boostLabelRect.yMin += descriptionSize.y;
                    boostLabelRect.width = GUIConst.ITEM_BOOST_LABEL_WIDTH;
                    boostLabelRect.height = GUIConst.ITEM_BOOST_LABEL_HEIGHT;
                    for (int boostIndex = 0; boostIndex < itemDescr.Boosts.Length; boostIndex++)
                    {
                        GUI.Label(boostLabelRect, itemDescr.Boosts[boostIndex].ToString(), "BoostSkillPoints");
                        boostLabelRect.y += 55;
                    }
                    break;
              default:
                GUI.Label(new Rect(10, 40, 200, 100), tooltipText, "MusicInfoError");
                break;
            }
        }
    }
}
