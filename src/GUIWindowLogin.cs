/*
 * Drives the login screen. A Facebook login element is shown at once, and the name/password
 * fields, sign-up and offline buttons appear only after the player declines Facebook. Both login
 * paths send credentials to the server, verify the returned saved game against a SHA1 checksum,
 * and cache the credentials. They then call onLoggedIn, which loads the save and moves the main
 * menu on to the main window. A static flag lets an automatic login, from an existing Facebook
 * session or from stored name and password, fire only until one has run, and mIsClosed stops late
 * server callbacks from acting once this window is left.
 */
using UnityEngine;

public class GUIWindowLogin : GUIWindowBase
{
    /// <summary>
    /// Set when the window hands off to another one. Each server callback checks it and returns
    /// early, closing its wait popup where it holds one.
    /// </summary>
    private bool        mIsClosed;

    private GUIMyButton mNoFBLoginBtn;
    private GUIMyBox    mNamePassBGBox;
    private GUIMyButton mNamePassLoginBtn;
    private GUIMyInputBox mName;
    private GUIMyInputPassBox mPass;
    private GUIMyCheckButton mMemNameCheck;
    private GUIMyCheckButton mMemPassCheck;

    /// <summary>
    /// Static so that reopening the login window does not start another automatic login. onLoggedIn
    /// also sets it.
    /// </summary>
    private static bool sIsAutoLoginExecuted = false;

    public GUIWindowLogin(GUIBase parent) : base(parent)
    {
        AddWindowTitle("Login");

        // Created with an empty rect and sized further down, once the field and check-button rects
        // are known.
        mNamePassBGBox = new GUIMyBox(new Rect(), string.Empty, "MusicInfo");

        Rect textFieldRect = new Rect(165.5f, 290, 232, 40f);
        mName = new GUIMyInputBox(textFieldRect, "Name:");
        mName.mMaxLength = 22;
        // Prefilled from stored values, which checkValidAndRememberInput writes while the save
        // checks are on.
        mName.mInputText = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.ACCOUNT_NAME, string.Empty);

        Rect passFieldRect = new Rect(textFieldRect);
        passFieldRect.y += 50f;
        mPass = new GUIMyInputPassBox(passFieldRect, "Password:");
        mPass.mInputText = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.ACCOUNT_PASS, string.Empty);

        Rect loginBtnRect = new Rect(textFieldRect);
        // The login button spans both fields: 290 to 380 is 90 tall, so the width is set to 90 as
        // well, making it square.
        loginBtnRect.yMax = passFieldRect.yMax;
        loginBtnRect.xMin = loginBtnRect.xMax + 10;
        loginBtnRect.width = loginBtnRect.height;
        mNamePassLoginBtn = new GUIMyButton(loginBtnRect, "name&pass\nLOGIN", delegate() { onLoginBtn(true); });

        Rect rememberNameCheckBtnRect = new Rect(loginBtnRect);
        // The check buttons go right of the login button. The name check starts 10 below its top
        // and is 128 wide (90 + 38) and 30 tall, and the password check sits 10 below it.
        rememberNameCheckBtnRect.x = rememberNameCheckBtnRect.xMax + 10;
        rememberNameCheckBtnRect.y += 10f;
        rememberNameCheckBtnRect.width += 38;
        rememberNameCheckBtnRect.height = 30f;

        Rect rememberPassCheckBtnRect = new Rect(rememberNameCheckBtnRect);
        rememberPassCheckBtnRect.y = rememberPassCheckBtnRect.yMax + 10;

        mMemNameCheck = new GUIMyCheckButton(rememberNameCheckBtnRect, "save name", onRememberNameBtn);
        // Both save options start checked, so entered name and password are stored by default.
        mMemNameCheck.IsChecked = true;
        mMemPassCheck = new GUIMyCheckButton(rememberPassCheckBtnRect, "save password", onRememberPassBtn);
        mMemPassCheck.IsChecked = true;

        // The background spans from 10 left of the name field to 10 right of the check buttons,
        // and 10 above and below the two fields.
        mNamePassBGBox.rect.xMin = textFieldRect.xMin - 10;
        mNamePassBGBox.rect.xMax = rememberNameCheckBtnRect.xMax + 10;
        mNamePassBGBox.rect.yMin = textFieldRect.yMin - 10;
        mNamePassBGBox.rect.yMax = passFieldRect.yMax + 10;

        // This button is removed when the name/password controls are added. Sign up and Play
        // offline, 165 wide each with a 10 gap, then fill the same 340-wide slot.
        Rect noFBLoginRect = new Rect(230, 400, 340, 40f);
        mNoFBLoginBtn = new GUIMyButton(noFBLoginRect, "I do not want to use Facebook Login!", OnDontUseFacebookLogin);
        AddElement(mNoFBLoginBtn);
                
        // Copies the finished background rect, grows it by 3 and moves it up by its new height
        // plus 10, so it sits just above the background box.
        Rect fbLoginRect = new Rect(mNamePassBGBox.rect);
        fbLoginRect.height += 3;
        fbLoginRect.y -= fbLoginRect.height + 10;
        
        AddElement(new GUIMyFacebookLogin(fbLoginRect, "Facebook\nLOGIN", 
                                          "<color=red>- DAILY LOGIN REWARD</color>\n" +
                                          "- challenge friends\n" +
                                          "- see friend's highscores\n" +
                                          "- never forget password",
                                          delegate() { onFacebookBtn(true); }));
        
        // Auto login prefers an existing Facebook session and tries stored name and password only
        // when there is none. Both pass false, so failures are logged rather than shown.
        if (!sIsAutoLoginExecuted)
        {
            if (FB.IsLoggedIn)
            {
                sIsAutoLoginExecuted = true;
                onFacebookBtn(false);
            }
            else if (!string.IsNullOrEmpty(mName.mInputText) && !string.IsNullOrEmpty(mPass.mInputText))
            {
                sIsAutoLoginExecuted = true;
                onLoginBtn(false);
            }
        }
    }

    private void OnDontUseFacebookLogin()
    {
        // Run through the parent's coroutine so the element swap waits for the end of the frame
        // instead of happening during the click that triggered it.
        m_parent.StartCoroutine(OnDontUseFacebookLoginLate());
    }

    System.Collections.IEnumerator OnDontUseFacebookLoginLate()
    {
        yield return new WaitForEndOfFrame();
        RemoveElement(mNoFBLoginBtn);
        AddElement(mNamePassBGBox);
        AddElement(mName);
        AddElement(mPass);
        AddElement(mNamePassLoginBtn);
        AddElement(mMemNameCheck);
        AddElement(mMemPassCheck);
        Rect signupBtnRect = new Rect(230, 400, 165, 40f);
        GUIMyButton signUpBtn = new GUIMyButton(signupBtnRect, "Sign up", onSignupBtn);
        // The sign-up button carries a star icon until some login succeeds, because onLoggedIn
        // sets IS_SIGN_UP_VISITED.
        if (DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_SIGN_UP_VISITED))
        {
            AddElement(signUpBtn);
        }
        else
        {
            AddElementWithIcon(signUpBtn, GUIConst.Textures.MF_ICON_STAR, true);
        }

        Rect playOfflineBtnRect = new Rect(signupBtnRect);
        playOfflineBtnRect.x += signupBtnRect.width + 10;
        GUIMyButton playOfflineBtn = new GUIMyButton(playOfflineBtnRect, "Play offline", onPlayOfflineBtn);
        AddElement(playOfflineBtn);
    }

    public override void Update()
    {
        base.Update();

        // Picks up a Facebook session that appears after the window opened, as long as no
        // automatic login has run yet.
        if (!sIsAutoLoginExecuted && FB.IsLoggedIn)
        {
            sIsAutoLoginExecuted = true;
            onFacebookBtn(false);
        }
    }

    /// <summary>
    /// p_isNotAutoLogin is true when the player pressed the button. Then errors appear as popups
    /// and a missing account is created; on auto login, failures are only logged and no account is
    /// created.
    /// </summary>
    private void onFacebookBtn(bool p_isNotAutoLogin)
    {
        FacebookMyHelper.ExecuteWhenLoggedIn(
            () =>
            {
                if (mIsClosed) { return; }

                FacebookMyHelper.GetName(delegate(string p_name) {
                    if (mIsClosed) { return; }

                    // An empty token after login counts as a failed Facebook login.
                    if (!string.IsNullOrEmpty(FB.AccessToken))
                    {
                        GUIWindowPopup waitPopup = UtilityGUI.ShowWaitForServerPopup(m_parent, this);

                        // The wait popup is closed here only when the window has already closed;
                        // otherwise OnLogInServerAnswer closes it.
                        WebDatabase.LoadAccountData(m_parent, FB.AccessToken, delegate(string pServerAnswer) {
                            if (mIsClosed)
                            {
                                waitPopup.Close();
                                return;
                            }

                            // OnLogInServerAnswer returns false for an error answer or a failed
                            // checksum. Only a player-started login then tries creating a Facebook
                            // account with the token, and its last argument is false, so its own
                            // errors are logged, not shown.
                            if (!OnLogInServerAnswer(waitPopup, pServerAnswer, true, p_name, FB.AccessToken, false)
                                    && p_isNotAutoLogin)
                            {
                                waitPopup = UtilityGUI.ShowWaitForServerPopup(m_parent, this);

                                WebDatabase.CreateAccount(m_parent, FB.AccessToken, delegate(string serverAnswerCreate) {
                                    waitPopup.Close();
                                    
                                    if (mIsClosed) { return; }

                                    // As elsewhere, "OK" means success, null means no connection,
                                    // and any other text is shown inside the failure popup.
                                    if (serverAnswerCreate == "OK")
                                    {
                                        // A new account has no saved game, so onLoggedIn gets an
                                        // empty string. The account data load that follows
                                        // discards its answer.
                                        WebDatabase.CacheAccountFacebook(p_name, FB.AccessToken);
                                        onLoggedIn(string.Empty);

                                        WebDatabase.LoadAccountData(m_parent, FB.AccessToken, delegate(string p_ignoredAnswer) {} );
                                    }
                                    else if (serverAnswerCreate == null)
                                    {
                                        new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nPlease check\nyour internet connection!", null, new string[] { "Ok" });
                                    }
                                    else
                                    {
                                        new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Sorry,\nfacebook login failed,\nplease try again!\n("+serverAnswerCreate+")", null, new string[] { "Ok" });
                                    }
                                });
                            }
                        });
                    }
                    else if (p_isNotAutoLogin)
                    {
                        new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Sorry,\nfacebook login failed,\nplease try again!", null, new string[] { "Ok" });
                    }
                    else
                    {
                        Debug.LogError("AccessToken not set!");
                    }
                });
            },
            () =>
            {
                // The Facebook login itself failed, and this is shown only when the player started
                // it.
                if (p_isNotAutoLogin)
                {
                    new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nPlease check\nyour internet connection!", null, new string[] { "Ok" });
                }
                else
                {
                    Debug.LogError("Could not login to facebook!");
                }
            }
        );
    }

    /// <summary>
    /// checkValidAndRememberInput both validates the fields and stores them. p_isShowErrors false,
    /// used by auto login, keeps server errors out of popups.
    /// </summary>
    private void onLoginBtn(bool p_isShowErrors)
    {
        if (checkValidAndRememberInput())
        {
            GUIWindowPopup waitPopup = UtilityGUI.ShowWaitForServerPopup(m_parent, this);

            // Copied before the request so the callback caches exactly the values that were sent,
            // even if the fields are edited meanwhile.
            string name = mName.mInputText;
            string pass = mPass.mInputText;

            WebDatabase.LoadAccountData(m_parent, name, pass, delegate(string pServerAnswer) {
                OnLogInServerAnswer(waitPopup, pServerAnswer, false, name, pass, p_isShowErrors);
            });
        }
    }

    private void onSignupBtn()
    {
        if (checkValidAndRememberInput())
        {
            GUIWindowPopup waitPopup = UtilityGUI.ShowWaitForServerPopup(m_parent, this);

            string name = mName.mInputText;
            string pass = mPass.mInputText;

            // "OK" means the name is free, null means no connection, and anything else is read as
            // the name already being taken.
            WebDatabase.CheckIfAccountExists(m_parent, name, delegate(string serverAnswer) {
                waitPopup.Close();

                if (mIsClosed) { return; }

                if (serverAnswer == "OK")
                {
                    GUIMyInputBox emailInputBox;
                    GUIWindowPopup emailPopup = UtilityGUI.ShowInputPopup(m_parent, this, "e-mail (optional)", "Create account\n"+name,
                                                                      "You dont need to provide an email but you CAN!\nYour email CAN be used to:\n -reset account password\n -receive lorronix news",
                                                                      new string[] { "Create account" }, out emailInputBox);
                    emailPopup.AddOnButtonFunction("Create account", delegate() {
                        string emailAddr = emailInputBox.mInputText;

                        // The e-mail is optional, but a non-empty one must contain both "@" and
                        // "." or an error popup is shown and nothing is sent. An empty one is sent
                        // as "undefined".
                        if (!string.IsNullOrEmpty(emailAddr) && (!emailAddr.Contains("@") || !emailAddr.Contains(".")))
                        {
                            new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nPlease enter\na valid e-mail address!", null, new string[] { "Ok" });
                            return;
                        }

                        if (string.IsNullOrEmpty(emailAddr))
                        {
                            emailAddr = "undefined";
                        }

                        // The captured waitPopup variable is reassigned, so the create callback
                        // closes this new wait popup.
                        waitPopup = UtilityGUI.ShowWaitForServerPopup(m_parent, this);
                        WebDatabase.CreateAccount(m_parent, name, pass, emailAddr, delegate(string serverAnswerCreate) {
                            waitPopup.Close();
                        
                            if (mIsClosed) { return; }
                        
                            if (serverAnswerCreate == "OK")
                            {
                                // As on the Facebook path, a new account starts with an empty
                                // saved game.
                                WebDatabase.CacheAccountNamePass(name, pass);
                                onLoggedIn(string.Empty);
                            }
                            else
                            {
                                new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Sorry,\naccount registration failed,\nplease try again!\n("+serverAnswerCreate+")", null, new string[] { "Ok" });
                            }
                        });
                    });
                }
                else if (serverAnswer == null)
                {
                    new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nPlease check\nyour internet connection!", null, new string[] { "Ok" });
                }
                else
                {
                    new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Sorry,\n'"+name+"'\nis already registered,\nplease try another name...", null, new string[] { "Ok" });
                }

            });
        }
    }

    /// <returns>true if the test for validity succeeded</returns>
    private bool OnLogInServerAnswer(GUIWindowPopup pWaitPopup, string pServerAnswer, bool pIsFacebook, string pCacheArg1, string pCacheArg2, bool p_isShowErrors)
    {
        // The wait popup is closed first on every path. After the window has closed, true is
        // returned so the Facebook caller does not go on to create an account.
        pWaitPopup.Close();
        if (mIsClosed)
        {
            return true;
        }

        // A non-error answer must look like "<hash>;<content>" with a non-empty hash, or it counts
        // as corrupted. It is accepted only when the hash equals the SHA1 of the content followed
        // by the third string of the MissionInfo resource. For "ab12;data", "ab12" is compared
        // with GetSHA1Hash("data" + that string).
        if (!WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
        {
            bool isValidDBData = false;

            // Message structure: "<SHA1 sum>;<db content>"
            int delimiterIndex = pServerAnswer.IndexOf(";");
            if (delimiterIndex > 0)
            {
                string SHA1HashString = pServerAnswer.Substring(0, delimiterIndex);
                pServerAnswer = pServerAnswer.Substring(delimiterIndex + 1);        // Now pServerAnswer is without the SHA1 checksum.
                if (SHA1HashString == WebDatabase.GetSHA1Hash(pServerAnswer + ((StringHolder) Resources.Load("Missions/MissionInfo")).content[2]))
                {
                    // pCacheArg1 and pCacheArg2 hold name and token for Facebook, and name and
                    // password otherwise.
                    if (pIsFacebook)
                    {
                        WebDatabase.CacheAccountFacebook(pCacheArg1, pCacheArg2);
                    }
                    else
                    {
                        WebDatabase.CacheAccountNamePass(pCacheArg1, pCacheArg2);
                    }
                    
                    onLoggedIn(pServerAnswer);

                    isValidDBData = true;
                }
            }
            
            if (isValidDBData)
            {
                return true;
            }

            if (p_isShowErrors)
            {
                new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Error\n\nServer message corrupted!", null, new string[] { "Ok" });
            }
            else
            {
                Debug.LogError("ServerMessageCorrupted: " + pServerAnswer);
            }

            return false;
        }
        else
        {
            // For error answers, null means no connection, the wrong-password code gets a plainer
            // text, and any other answer is shown as is.
            if (p_isShowErrors)
            {
                string message;
                if (pServerAnswer == null)
                {
                    message = "Error\n\nPlease check\nyour internet connection!"; 
                }
                else if (pServerAnswer == "ERROR: WRONG PASSWORD!")
                {
                    message = "Error\n\ngiven name and password\ndo not match!";
                }
                else
                {
                    message = pServerAnswer;
                }
                new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, message, null, new string[] { "Ok" });
            }
            else
            {
                Debug.LogError("ServerError: " + pServerAnswer);
            }
        }

        return false;
    }

    /// <summary>
    /// Marks the window closed, blocks further auto login, removes the sign-up star for later
    /// visits, switches to the online profile and loads the given save. It then adds the web save
    /// handler to OnSave so later saves are sent to the server.
    /// </summary>
    private void onLoggedIn(string pSavedGame)
    {
        mIsClosed = true;
        
        sIsAutoLoginExecuted = true;
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_SIGN_UP_VISITED, true);
        DatabaseDeprecated.IsLocalProfile = false;

        DatabaseDeprecated.Instance.LoadSavedGame(pSavedGame);
        DatabaseDeprecated.Instance.OnSave += DatabaseHelper.SaveDatabaseInWeb;
        GUIMainMenu.Instance.SetNextWindow(GUIWindowType.MAIN);
    }

    /// <summary>
    /// Offline play needs confirmation. On yes, the local profile flag is set and the menu moves on
    /// without loading a saved game or caching credentials.
    /// </summary>
    private void onPlayOfflineBtn()
    {
        GUIMyContainer windowContent = new GUIMyContainer();
        windowContent.Add(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, "1. no highscores & rankings\n\n2. no account back up in the cloud\n\n3. progress saved only on this device",
                                        "PopupTextBigFail"));

        GUIWindowPopupFail window = new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, 
                                                          "Offline, are you sure?", windowContent, new string[] { "Yes play offline", "Back" });
        window.AddOnButtonFunction("Yes play offline", delegate() {
            mIsClosed = true;
            DatabaseDeprecated.IsLocalProfile = true;
            GUIMainMenu.Instance.SetNextWindow(GUIWindowType.MAIN);
        });
    }

    /// <summary>
    /// Unchecking deletes the stored name at once. Checking again stores nothing until the next
    /// login or sign-up attempt.
    /// </summary>
    private void onRememberNameBtn()
    {
        if (!mMemNameCheck.IsChecked)
        {
            DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.ACCOUNT_NAME);
        }
    }

    private void onRememberPassBtn()
    {
        if (!mMemPassCheck.IsChecked)
        {
            DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.ACCOUNT_PASS);
        }
    }

    /// <summary>
    /// Both fields must be non-empty. The checked fields are stored before any request is sent, so
    /// they stay saved even if the login then fails.
    /// </summary>
    private bool checkValidAndRememberInput()
    {
        if (!string.IsNullOrEmpty(mName.mInputText) && !string.IsNullOrEmpty(mPass.mInputText))
        {
            if (mMemNameCheck.IsChecked)
            {
                DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.ACCOUNT_NAME, mName.mInputText);
            }
            if (mMemPassCheck.IsChecked)
            {
                DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.ACCOUNT_PASS, mPass.mInputText);
            }

            return true;
        }
        else
        {
            new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "Empty name or password\n\nPlease enter\nname and password!", null, new string[] { "Ok" });
        }

        return false;
    }
}
