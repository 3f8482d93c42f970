/*
 * Runs the shared in-level GUI for a level scene: it owns the level and replay windows and shows
 * the mission, calibration, game-over, level-end and highscore popups in sequence. It also pauses
 * time whenever a popup is open, warns about a sustained low frame rate, and spawns a ghost
 * replay. Static state (finished and failed flags, the current mission, extra prefab paths, the
 * level-end event) is shared across scenes and reset in OnLevelWasLoaded and LoadMainMenu.
 * GUILevelCreator runs first in a level scene: it places the player, spawns per-scene prefabs,
 * adds a trick or race level component and calls its OnLevelWasLoaded by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GUILevelBase : GUIBase
{
    #region Const
    /// <summary>
    /// Frame count that a one-second window must exceed to count as healthy; see Update.
    /// </summary>
    private const int MIN_FPS = 23;
    /// <summary>
    /// Seconds of continuous low frame rate before OnGUI starts fading in the warning.
    /// </summary>
    private const float MIN_FPS_TIME_BEFORE_MESSAGE = 5f;
    #endregion

    #region Private
    /// <summary>
    /// Tracks whether PauseGame has changed Time.timeScale, so PauseGame and ContinueGame only
    /// write timeScale when the state actually changes.
    /// </summary>
    private bool m_isPaused = false;
    #endregion

    #region Protected
    /// <summary>
    /// When set, OnGUI keeps the game paused even with no popup open, unless
    /// m_forceContinueAfterFinish applies and the level has finished.
    /// </summary>
    protected bool m_forcePause = false;
    protected bool m_forceContinueAfterFinish = false;

    /// <summary>
    /// Seconds since the last one-second window that had more than MIN_FPS frames; it keeps growing
    /// while every window stays at or below MIN_FPS.
    /// </summary>
    private float m_minFPSTime;
    private int m_FPSCounter;
    private float m_timePassed;
    /// <summary>
    /// Scaled game time since this component started updating; ReplaceGhost uses it to align a new
    /// ghost with the player.
    /// </summary>
    private float m_timeSinceLevelStart;

    protected GUIWindowLevel m_levelWindow;
    protected GUIWindowReplay m_replayWindow;

    /// <summary>
    /// Set on the first unpaused OnGUI frame so CreateGhost runs once, only after the opening
    /// popups have closed.
    /// </summary>
    protected bool m_isGhostCreated = false;
    protected PlayerReplayWorker m_ghost;
    protected GUIMyElementBase m_ghostText;
    /// <summary>
    /// Set by the server's NEW RECORD answer and passed to the highscores popup.
    /// </summary>
    protected bool m_isNewRecord = false;
    #endregion

    #region Events
    /// <summary>
    /// Cleared on every level load, then re-subscribed by Start with this level's OnLevelEnd;
    /// EndLevel invokes it.
    /// </summary>
    public static Action s_onLevelEnd;
    #endregion

    #region Abstracts
    protected abstract bool isTrickLevel { get; }
    // Override this to apply some logic at the end of the level
    protected abstract void OnLevelEnd();
    #endregion

    #region Privates - Destroy
    protected override void BeforeLevelLoad()
    {
        // Both windows are created in Awake, so they can be null only if a load happens before
        // Awake has run.
        if (m_levelWindow != null)
            m_levelWindow.Destroy();
        if (m_replayWindow != null)
            m_replayWindow.Destroy();
    }
    #endregion

    #region Properties
    public GUIWindowLevel LevelWindow
    {
        get { return m_levelWindow; }
    }
    #endregion

    #region Statics
    /// <summary>
    /// Copied from the isTrickLevel override in Awake, so it describes the most recently awakened
    /// level.
    /// </summary>
    protected static bool s_isTrickDetectedLevel = true;

    protected static bool s_isLevelFinished = false;
    private static bool s_isLevelFailed = false;
    /// <summary>
    /// Only returned while s_isLevelFailed is true; Update shows it in the game-over popup when it
    /// is not null.
    /// </summary>
    private static string s_gameOverMessage = null;

    protected static GUIMissionBase s_levelMission = null;
    /// <summary>
    /// Resource paths added through AddPrefabToLevel; Awake loads and instantiates each one, and
    /// LoadMainMenu clears the list, so the entries survive restarts of the same level.
    /// </summary>
    protected static List<string> s_prefabs = new List<string>();

    /// <summary>
    /// Set by EndLevel and never reset by this class, so it reports whether any level has ended
    /// since the program started.
    /// </summary>
    private static bool s_wasAnyLevelEnded = false;
    #endregion

    #region Static Methods
    public static bool IsLevelFinished
    {
        get { return s_isLevelFinished; }
    }

    /// <summary>
    /// Only records the failure; Update sees the flag on a later frame and builds the game-over
    /// popup.
    /// </summary>
    public static void SetLevelFailed(string gameOverMessage)
    {
        s_isLevelFailed = true;
        s_gameOverMessage = gameOverMessage;
    }

    public static string GameOverMessage
    {
        get { return s_isLevelFailed ? s_gameOverMessage : null; }
    }

    public static bool IsLevelFailed
    {
        get { return s_isLevelFailed; }
    }

    public static bool IsTrickDetectedLevel
    {
        get { return s_isTrickDetectedLevel; }
    }

    public static GUIMissionBase LevelMission
    {
        set
        {
            // A mission still set here was not cleared through LoadMainMenu; the new one replaces
            // it anyway.
            if (s_levelMission != null)
                Debug.LogWarning("GUILevelBase: Set LevelMission s_levelMission was not null!");

            s_levelMission = value;
        }
    }

    public static void AddPrefabToLevel(string prefabPath)
    {
        s_prefabs.Add(prefabPath);
    }

    public static bool WasAnyLevelEnded
    {
        get { return s_wasAnyLevelEnded; }
    }

    /// <summary>
    /// Order matters: the finished flag is set before the handlers run, so OnLevelEnd overrides and
    /// OnGUI already see the level as finished, and the mission is notified last.
    /// </summary>
    public static void EndLevel()
    {
        s_wasAnyLevelEnded = true;

        s_isLevelFinished = true;
        s_onLevelEnd();

        if (s_levelMission != null)
        {
            s_levelMission.IsLevelFinished = true;
            s_levelMission.EndLevel();
        }
    }
    #endregion

    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        // Stored statically so other code can query the level type through IsTrickDetectedLevel
        // without a reference to this component.
        s_isTrickDetectedLevel = isTrickLevel;

        // Only race and trick levels are replayable; a server profile also asks for the selected
        // ghost's data here, and CreateGhost later reads it from UtilityGhost.
        if (IsReplayable())
        {
            UtilityGhost.OnReplayableLevelLoaded();
            if (!DatabaseDeprecated.IsLocalProfile)
                UtilityGhost.RequestGhostData(this, null); // Request selected ghost
        }

        // True only when the mission is a GUIMissionStartFunctBase that reports a specific ghost;
        // the level window receives this flag.
        bool isSpecificGhostSet =
            (s_levelMission != null) &&
            (s_levelMission is GUIMissionStartFunctBase) &&
            (((GUIMissionStartFunctBase)s_levelMission).IsSpecificGhostSet);

        m_levelWindow = new GUIWindowLevel(this, isSpecificGhostSet);
        m_replayWindow = new GUIWindowReplay(this);

        if (s_levelMission != null)
        {
            s_levelMission.StartLevel();

            // The mission popup is skipped when the mission was restarted, so the player sees the
            // briefing only on the first attempt.
            if (!s_levelMission.IsRestarted)
            {
                Rect popupRect = GUIConst.MF_POPUP_BIG_RECT;
                if (s_levelMission.ControlsToShow != null)
                {
                    // With controls to show, the popup moves right so the popup, the controls
                    // panel and 20 units of spacing fit together, and the controls panel is
                    // centred horizontally and shifted 10 units left.
                    popupRect.x = GUIConst.SCREEN_WIDTH - popupRect.width - s_levelMission.ControlsToShow.rect.width - 20; // 20 spacing
                    s_levelMission.ControlsToShow.mGUIMatrix.m03 = (GUIConst.SCREEN_WIDTH - s_levelMission.ControlsToShow.rect.width) * 0.5f - 10f;
                }

                GUIMyContainer container = new GUIMyContainer();
                container.Add(new GUIMyText(popupRect, s_levelMission.Name, "PopupTextBig"));
                container.Add(new GUIMyText(popupRect, s_levelMission.Description, "PopupText"));

                // Creating the popup with m_levelWindow is what makes m_levelWindow.IsPopupDrawn
                // true further down.
                GUIWindowPopup missionPopup = new GUIWindowPopup(this, m_levelWindow, popupRect, "MISSION", container, new string[] { "Continue" }); // popup coordinates are with regard to the main window...for sub-windows it doesn't matter

                if (s_levelMission.ControlsToShow != null)
                {
                    s_levelMission.ControlsToShow.SetBlackScreen(true);
                    missionPopup.AddElement(s_levelMission.ControlsToShow);
                    missionPopup.IsEnabled = false; // there was a problem with the slider of mission menu for first few seconds after starting the level and it was caused by the calibration popup appearing...had to delay it...it doesn't happen anymore for some other reason...but this way looks more tutorial-ish anyway...no dividing attention...
                    // The popup stays disabled, with the controls panel blacked out, until the
                    // coroutine ends after about 3.25 seconds of real time.
                    StartCoroutine(ForceHowToWatch(missionPopup)); // so that it appears after 3 seconds...
                }

                // The calibration popup is chained to the mission popup's close; the handler
                // unsubscribes itself, so it runs once.
                m_levelWindow.OnPopupClose += new Action(OnMissionPopupCloseOpenCalibrate);
            }
        }

        // With no mission popup, calibration opens at once; the check after it then pauses the
        // game if either popup is now showing.
        if (!m_levelWindow.IsPopupDrawn)
            OnMissionPopupCloseOpenCalibrate();
        if (m_levelWindow.IsPopupDrawn)
            PauseGame();

        // Add prefabs only for broken style
        foreach (string pref in s_prefabs)
            Instantiate(Resources.Load(pref));

        // Clears any recording left from an earlier run before this attempt starts.
        PlayerReplay.Reset();
    }

    protected override void Start()
    {
        base.Start();

        // Loading the explosion effects here keeps the first load from happening at the moment
        // they are needed.
        Resources.Load("Effects/ScoreStarExplosion");
        Resources.Load("Effects/DeathStarExplosion");

        AudioClip levelClipEasy = GUIConst.Sounds.SCORE;
        AudioClip levelClipHard = GUIConst.Sounds.SCORE_HARD;

        levelClipHard = levelClipEasy = null;

        // Applies the saved volume setting to all audio in the scene.
        AudioListener.volume = GUIMySettings.Volume;

        // OnLevelWasLoaded clears s_onLevelEnd, and GUILevelCreator calls it right after adding
        // this component, which is before Start runs, so this subscription survives that clearing.
        s_onLevelEnd += new Action(OnLevelEnd);
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// Waits in real time, because the game is paused while the popup shows. The loop runs at least
    /// 25 frames and until 3.25 effective seconds have passed, but never more than 2000 frames. A
    /// frame gap over 0.3 s moves startTime forward by the excess, so a 1.0 s hitch counts as only
    /// 0.3 s.
    /// </summary>
    IEnumerator ForceHowToWatch(GUIWindowPopup pMissionPopup)
    {
        int fallback = 2000;
        float deltaTime = 0f;
        float lastTime = Time.realtimeSinceStartup;
        float startTime = Time.realtimeSinceStartup;
        while ((fallback > 2000 - 25/*frames*/ || Time.realtimeSinceStartup - startTime < 3.25f) && fallback > 0) // hacked if pause hap
        {
            deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            if (deltaTime > 0.3f)
                startTime += (deltaTime - 0.3f);
            fallback--;

            yield return new WaitForEndOfFrame();
        }

        if (pMissionPopup != null)
        {
            pMissionPopup.IsEnabled = true;
            // Uses the static mission, which Awake checked had ControlsToShow before starting this
            // coroutine.
            s_levelMission.ControlsToShow.SetBlackScreen(false);
        }
        else
        {
            Debug.LogError("ForceHowToWatch: Popup is null!");
        }
    }
    #endregion

    #region More Unity Methods
    protected override void Update()
    {
        base.Update();

        // Counts frames for the current one-second window. A window ends once m_timePassed reaches
        // 1; more than 23 frames in it resets the low-FPS timer, otherwise m_minFPSTime keeps
        // growing.
        m_FPSCounter++;
        m_timeSinceLevelStart += Time.deltaTime;

        m_timePassed += Time.deltaTime;
        m_minFPSTime += Time.deltaTime;
        if (m_timePassed >= 1f)
        {
            if (m_FPSCounter > MIN_FPS)
                m_minFPSTime = 0f;

            m_timePassed = 0f;
            m_FPSCounter = 0;
        }

        if (m_levelWindow.IsEnabled)
        {
            // The R key restarts only while the level window is enabled; showLevelEndPopup
            // disables it.
            if (Input.GetKeyUp(KeyCode.R)) // restarts level
                RestartLevel();
        }

        // A failed level builds a game-over popup with two buttons, either back to the menu or
        // restart. OnGUI does not pause for this popup, because its pause check excludes failed
        // levels.
        if (IsLevelFailed && !m_levelWindow.IsPopupDrawn && !IsLoadingLevel) // not drawn for avoid too frequent re-creation
        {
            GUIMyContainer container = new GUIMyContainer();
            if (s_gameOverMessage != null)
                container.Add(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, s_gameOverMessage, "PopupTextBigFail"));
            GUIWindowPopupFail gameOverPopup = new GUIWindowPopupFail(this, m_levelWindow, GUIConst.MF_POPUP_BIG_RECT, "GAME OVER", container, new string[] { "Back to Main Menu", "Restart Level" });
            gameOverPopup.AddOnButtonFunction("Back to Main Menu", LoadMainMenu);
            gameOverPopup.AddOnButtonFunction("Restart Level", RestartLevel);
        }

        // During replay playback only the replay window updates; otherwise only the level window
        // does.
        if (PlayerReplay.IsPlaying)
            m_replayWindow.Update();
        else
            m_levelWindow.Update();
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        // m_isExitDialog comes from the base class; while it is true, or while a level is loading
        // or starting, nothing below is drawn and the pause state is left as it is.
        if (m_isExitDialog)
            return;

        if (IsLoadingLevel || IsStarting)
            return;

        // if not in super low, show message if FPS < MIN_FPS
        if (GUIMySettings.Quality != GUIMySettings.QUALITY_LOW || GUIMySettings.ScreenResolution > GUIMySettings.SCREEN_MED) // if not low / hi
        {
            float delta = 5f;
            // The warning fades in over one second after the 5-second threshold: at m_minFPSTime
            // 5.5 the opacity is 0.5, and from 6 onward it is 1.
            if (m_minFPSTime >= MIN_FPS_TIME_BEFORE_MESSAGE)
            {
                float opacity = Mathf.Min(1f, m_minFPSTime - MIN_FPS_TIME_BEFORE_MESSAGE);
                GUI.color = new Color(1f, 1f, 1f, opacity);

                if (AD_AdsManager.IsShowingBannerAds)
                    delta = GUIConst.ADS_BANNER_PIXEL_HEIGHT * (450f/*GUI dynamically resizes to -W- 800 x -H- 450*/ / Screen.height);

                GUI.Label(new Rect(GUIConst.SCREEN_WIDTH * 0.5f - 150f, delta + 0f, 300f, 20f), "LOW FPS:", "LowFPS");
                GUI.Label(new Rect(GUIConst.SCREEN_WIDTH * 0.5f - 150f, delta + 20f, 300f, 20f), "Please try setting low quallity in Main Menu...", "LowFPS");

                // Restores full opacity so later GUI drawing is not faded.
                GUI.color = Color.white;
            }
        }

        if (PlayerReplay.IsPlaying)
            m_replayWindow.Draw();
        else
        {
            m_levelWindow.Draw();

            // !!pause handling - moved from OnGUIRefresh (that way it took 1 frame before time stopped!). Note: OnGUIRefresh was stopped working if set Time.timeScale 0...
            if ((!m_forceContinueAfterFinish || !s_isLevelFinished) && (m_forcePause || (m_levelWindow.IsPopupDrawn && !IsLevelFailed)))
            {
                PauseGame();
            }
            else
            {
                ContinueGame();
                // The ghost is created once, on the first frame the game runs unpaused, so it
                // starts together with actual play.
                if (!m_isGhostCreated)
                {
                    m_isGhostCreated = true;
                    CreateGhost();
                }
            }
        }
    }
    #endregion

    #region Level End Stuffs
    protected virtual void ShowHighscoreTable()
    {
        // isFinished is true when there is no mission or the mission is not complete.
        bool isFinished = (s_levelMission == null || !s_levelMission.IsComplete()); // if mission not complete then is still 'finished'
        m_levelWindow.SetPopup(new GUIWindowHighscoresPopup(this, m_levelWindow, isFinished, GetHighscoresTableName(), m_isNewRecord));
    }

    protected virtual void ShowLevelEndPopup(int levelXP, string scoreString, string levelSummary, int submitScore)
    {
        // The online path is asynchronous: the server callback shows the end popup later, while
        // the local best-score update at the end of this method runs right away.
        string myHighScoreTableName = GetHighscoresTableName();

        // Submit Score
        if(!DatabaseDeprecated.IsLocalProfile)
        {
            GUIWindowPopup waitPopup = UtilityGUI.ShowWaitForServerPopup(this, m_levelWindow); // Show wait popup
            WebDatabase.SubmitScore(this, submitScore, myHighScoreTableName,
                delegate(string serverAnswer)
                {
                    // The callback closes the wait popup first so it never stays on screen behind
                    // an error or end popup.
                    waitPopup.Close();

                    bool uploadReplay = false;
                    string recordMsg = string.Empty;

                    // A null answer means no reply. NEW RECORD and SUBMIT REPLAY trigger a replay
                    // upload, OK is accepted silently, and any other text is shown as a rejection.
                    // In every case the end popup is still shown below.
                    if(serverAnswer == null)
                    {
                        UtilityGUI.ShowErrorMessage("Could not submit highscores!\nPlease check your internet connection!");
                    }
                    else if(serverAnswer == "NEW RECORD")
                    {
                        // Player has now a new high score
                        if(submitScore != 0)
                        {
                            m_isNewRecord = true;
                            recordMsg += ">>> !!! NEW RECORD !!! <<<\n";
                            uploadReplay = true;
                        }
                    }
                    else if(serverAnswer == "SUBMIT REPLAY")
                    {
                        uploadReplay = true;
                    }
                    else if(serverAnswer != "OK")
                    {
                        UtilityGUI.ShowErrorMessage("Could not submit highscores!\nRejected by server...\n" + serverAnswer);
                    }

                    // Score accepted...
                    if(uploadReplay)
                    {
                        UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
                        // The worker runs the upload, so it must survive a scene change while the
                        // request is still pending; the callback destroys it.
                        GameObject.DontDestroyOnLoad(worker.gameObject);
                        
                        // Submit replay for all scores!
                        WebDatabase.SubmitReplay(worker, myHighScoreTableName, PlayerReplay.SaveToString(), submitScore,
                            delegate(string pServerAnswer)
                            {
                                UnityEngine.Object.Destroy(worker.gameObject);

                                if(WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
                                {
                                    if(pServerAnswer == null)
                                        UtilityGUI.ShowErrorMessage("Could not submit replay!\nPlease check your internet connection!");
                                    else
                                        UtilityGUI.ShowErrorMessage("Sorry!\nServer error!\n" + pServerAnswer);
                                }
                                else
                                {
                                    // OK - replay submitted...
                                    // Refresh downloaded replays
                                    UtilityGhost.ResetDownloadedList();
                                }
                            }
                        );
                    }

                    showLevelEndPopup(levelXP, scoreString, recordMsg + levelSummary);
                }
            );
        }
        else
        {
            string recordMsg = string.Empty;

            // Checked before the local score is saved below, so both calls see the same stored
            // value.
            if(isBetterLocalScore(myHighScoreTableName, submitScore))
                recordMsg += ">>> !!! NEW RECORD !!! <<<\n";

            showLevelEndPopup(levelXP, scoreString, recordMsg + levelSummary);
        }

        // Stores the new best score, and for replayable levels the replay too, under keys derived
        // from the highscores table name.
        if(isBetterLocalScore(myHighScoreTableName, submitScore))
        {
            DB.SetInt(DB.Vars.LocalScore(myHighScoreTableName), submitScore);
            if(IsReplayable())
                DB.SetString(DB.Vars.LocalReplay(myHighScoreTableName), PlayerReplay.SaveToString());
        }
    }

    // If betterScore then return true else return false.
    private bool isBetterLocalScore(string pHighscoresTableName, int pNewScore)
    {
        // Race levels rank lower scores higher; the 1999999999 default makes any realistic first
        // time a record, for example 1999999999 > 95 is true.
        if(this is GUIRaceLevel)
            return DB.GetInt(DB.Vars.LocalScore(pHighscoresTableName), 1999999999) > pNewScore; // if score undefined return true, lesser score is better
        else
            return DB.GetInt(DB.Vars.LocalScore(pHighscoresTableName), -9999) <= pNewScore; // if score undefined return true, else if score <= new score (display higher or the same here), can't display the one that has been achieved earlier...
    }

    private void showLevelEndPopup(int levelXP, string score, string levelSummary)
    {
        // Disabling the level window stops the R restart key in Update while the end popup is
        // showing.
        m_levelWindow.IsEnabled = false;
        m_levelWindow.SetPopup(new GUIWindowLevelEndPopup(this, levelXP, UtilityRPG.XPtoMoney(levelXP), s_levelMission, score, levelSummary, IsReplayable()));
        // Closing the end popup leads to the highscore table; the handler removes itself so it
        // fires once.
        m_levelWindow.OnPopupClose += new Action(OnLevelEndPopupClose);
    }

    private void OnMissionPopupCloseOpenCalibrate()
    {
        // Removing a new Action delegate works because delegates for the same method on the same
        // target compare equal.
        m_levelWindow.OnPopupClose -= new Action(OnMissionPopupCloseOpenCalibrate);

        // The calibration popup appears only in tilt control mode.
        if (GUIMySettings.ControlMode == ControlModeType.TILT)
            m_levelWindow.SetPopup(new GUIWindowCalibratePopup(this)); // can skip
    }

    private void OnLevelEndPopupClose()
    {
        m_levelWindow.OnPopupClose -= new Action(OnLevelEndPopupClose);
        ShowHighscoreTable();
    }

    public string GetHighscoresTableName()
    {
        // Removes every "GUI" and "Level" substring from the full type name and prefixes the scene
        // name: GUIRaceLevel in scene Canyon gives "CanyonRace".
        return Application.loadedLevelName + this.GetType().FullName.Replace("GUI", string.Empty).Replace("Level", string.Empty);
    }
    #endregion

    #region Unity Methods / Events
    public virtual void OnLevelWasLoaded(int level)
    {
        // Drops handlers from the previous level; Start adds this level's handler afterwards.
        s_onLevelEnd = null; // clear events of last level

        s_isLevelFinished = false;
        s_isLevelFailed = false;
        s_gameOverMessage = null;

        // If this component has already paused the game, the tiny timeScale is left as it is.
        if (!m_isPaused)
            Time.timeScale = 1f; // reset time scaling

        UtilityGUI.GUISoundButtonOnLevelWasLoaded();
    }
    #endregion

    #region GUI Methods
    public void OnHighscoresRestartBtn()
    {
        RestartLevel();
    }

    public void OnHighscoresCloseBtn()
    {
        LoadMainMenu();
    }

    public void RestartLevel()
    {
        // The mission is told about the restart before the scene reloads, so its next Awake sees
        // IsRestarted.
        if (s_levelMission != null)
            s_levelMission.RestartLevel();

        LoadLevel(Application.loadedLevelName);
    }

    public void LoadMainMenu()
    {
        string levelToLoad = "Menu";

        if (s_levelMission != null)
        {
            // A completed mission with a story scene goes to that story instead of the menu.
            if (s_levelMission.IsComplete() && !string.IsNullOrEmpty(s_levelMission.StoryToPlay))
                levelToLoad = s_levelMission.StoryToPlay;

            // Update last played mission
            GUIMainMenu.Instance.LastMission = s_levelMission;
            s_levelMission = null; // Clear level mission
        }

        // Reset
        s_prefabs.Clear();
        PlayerReplay.Reset();

        LoadLevel(levelToLoad);

        if (AdsManager.Instance != null)
            AdsManager.Instance.OnBeforeLoadMenuLevel();
    }

    public void PauseGame()
    {
        if (!m_isPaused)
        {
            // A tiny positive scale instead of zero stops gameplay for all practical purposes
            // while time stays nonzero.
            Time.timeScale = 0.00000001f;
            m_isPaused = true;
        }
    }
    public void ContinueGame()
    {
        if (m_isPaused)
        {
            Time.timeScale = 1f;
            m_isPaused = false;
        }
    }
    #endregion

    #region Ghost
    /**
     * Call this if selected ghost player was changed
     */
    public void ReplaceGhost()
    {
        // Destroys the current ghost object and removes its name label before building a new one
        // from the newly selected ghost data.
        if (m_ghost != null)
        {
            Destroy(m_ghost.gameObject);
            m_ghost = null;
        }
        if (m_ghostText != null)
        {
            m_levelWindow.RemoveElement(m_ghostText);
            m_ghostText = null;
        }

        CreateGhost();
        if (m_ghost != null)
        {
            // Starts the new ghost at the player's elapsed time, so both stay in step.
            m_ghost.SetTime(m_timeSinceLevelStart); // So start at the same time as player!
        }
    }

    public bool IsReplayable()
    {
        return (this is GUIRaceLevel || this is GUITrickLevel);
    }

    private void CreateGhost()
    {
        if (!IsReplayable())
            return;

        string ghostData = UtilityGhost.SelectedGhostData;
        // Without selected ghost data, no ghost is created and m_ghost stays null.
        if (!string.IsNullOrEmpty(ghostData))
        {
            m_ghost = new GameObject("GhostReplay").AddComponent<PlayerReplayWorker>();
            // The worker stays after its replay finishes; ReplaceGhost destroys it explicitly.
            m_ghost.DontDestroyAfterFinish = true;
            m_ghost.Init(ghostData);

            // The model is parented to the worker so destroying the worker removes the model too.
            GameObject ghostModel = UtilityPlayer.InstantiatePlayerModel(m_ghost.ModelString, -1);
            ghostModel.transform.parent = m_ghost.transform;

            m_ghost.Play(ghostModel);

            string ghostText = UtilityGhost.SelectedGhostName + "\n" + UtilityGhost.SelectedGhostScore; // HardCoded
            // The label follows the ghost model's transform and shows its name and score.
            m_ghostText = new GUIMy3DText(ghostText, "GhostText", ghostModel.transform);
            m_levelWindow.AddElement(m_ghostText);
        }
    }
    #endregion
}

// This class allows to detect whether level was loaded through "Play" key in Unity
// If so, it will select a level type and size depending on what games are there
// it allows to represent quick testing
public class GUILevelCreator : MonoBehaviour
{
    #region Structs
    /// <summary>
    /// UNDEFINED adds no level component and spawns no per-scene prefabs.
    /// </summary>
    public enum GUIType { TRICK, RACE, UNDEFINED };
    #endregion

    #region Statics
    /// <summary>
    /// Start-position and start-rotation values set statically override the per-scene inspector
    /// values, and persist until the Menu scene resets them.
    /// </summary>
    private static Vector3 s_startPos; // this is a hack for hooking player GO thought LevelCreator
    private static Quaternion s_startRot;
    private static bool s_isStartPosSet;
    private static bool s_isStartRotSet;
    private static bool s_isPrefabOverride = false;

    /// <summary>
    /// When not UNDEFINED, replaces the scene's m_guiType in every level scene loaded until the
    /// Menu scene resets it.
    /// </summary>
    public static GUIType s_overrideGUIType = GUIType.UNDEFINED;
    #endregion

    #region Variables
    public GUIType m_guiType = GUIType.TRICK; // setup per scene...
    public bool m_isStartPosSetTrick = false;
    public bool m_isStartRotSetTrick = false;
    public Vector3 m_startPosTrick;
    public float m_startYRotTrick;
    public bool m_isStartPosSetRace = false;
    public bool m_isStartRotSetRace = false;
    public Vector3 m_startPosRace;
    public float m_startYRotRace;

    /// <summary>
    /// Copied to the created level's LevelTime.
    /// </summary>
    public float m_levelTime;

    public GameObject[] m_prefabsTrick = new GameObject[0]; // prefabs per scene. can set prefabs for broken style here...
    public GameObject[] m_prefabsRace = new GameObject[0]; // prefabs per scene. can set prefabs for broken style here...
    #endregion

    #region Public Static Methods
    public static void SetSpecificStartPosition(Vector3 pSpecificStartPosition)
    {
        s_isStartPosSet = true;
        s_startPos = pSpecificStartPosition;
    }

    public static void SetSpecificStartRotation(Quaternion pSpecificStartRotation)
    {
        s_isStartRotSet = true;
        s_startRot = pSpecificStartRotation;
    }

    public static void SetPrefabOverride()
    {
        s_isPrefabOverride = true;
    }
    #endregion

    #region Private Methods
    void Awake()
    {
        // In the Menu scene all static overrides are reset, and the component removes itself
        // without adding a level.
        if (Application.loadedLevelName == "Menu")
        {
            s_overrideGUIType = GUIType.UNDEFINED;
            
            // Reset
            s_isStartPosSet = false;
            s_isStartRotSet = false;
            s_isPrefabOverride = false;
            Destroy(this);
            return;
        }

        if (s_overrideGUIType != GUIType.UNDEFINED)
            m_guiType = s_overrideGUIType;

        // Check player GO
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            // Start position hack
            if (s_isStartPosSet)
                player.transform.position = s_startPos;
            else
            {
                if (m_isStartPosSetTrick && m_guiType == GUIType.TRICK)
                    player.transform.position = m_startPosTrick;
                else if (m_isStartPosSetRace && m_guiType == GUIType.RACE)
                    player.transform.position = m_startPosRace;
            }

            // Start rotation hack
            if (s_isStartRotSet)
                player.transform.rotation = s_startRot;
            else
            {
                if (m_isStartRotSetTrick && m_guiType == GUIType.TRICK)
                    player.transform.rotation = Quaternion.Euler(Vector3.up * m_startYRotTrick);
                else if (m_isStartRotSetRace && m_guiType == GUIType.RACE)
                    player.transform.rotation = Quaternion.Euler(Vector3.up * m_startYRotRace);
            }
        }

        // !!prefab...if broken style then some prefabs handled...
        if (!s_isPrefabOverride)
        {
            GameObject[] prefabsToSet = null;
            if (m_guiType == GUIType.TRICK)
                prefabsToSet = m_prefabsTrick;
            if (m_guiType == GUIType.RACE)
                prefabsToSet = m_prefabsRace;

            if (prefabsToSet != null && prefabsToSet.Length > 0)
            {
                foreach (GameObject prefab in prefabsToSet)
                {
                    if (prefab != null)
                    {
                        Instantiate(prefab);
                    }
                    else
                        Debug.LogError("Added Prefab Reference Lost! " + m_guiType);
                }
            }
        }

        // Add level to GUI
        switch (m_guiType)
        {
            case GUIType.TRICK:
                GUITrickLevel trickLevel = gameObject.AddComponent<GUITrickLevel>();
                trickLevel.LevelTime = m_levelTime;
                // Called directly because the component is added after the scene load, and it
                // resets the static finished and failed state and the level-end event for this
                // level.
                trickLevel.OnLevelWasLoaded(Application.loadedLevel);
                break;
            case GUIType.RACE:
                GUIRaceLevel raceLevel = gameObject.AddComponent<GUIRaceLevel>();
                raceLevel.LevelTime = m_levelTime;
                raceLevel.OnLevelWasLoaded(Application.loadedLevel);
                break;
        }

        // Runs once per scene load; removing itself leaves only the added level component.
        Destroy(this); // Job done~
    }
    #endregion
}
