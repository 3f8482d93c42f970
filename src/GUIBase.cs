/*
 * Abstract Unity GUI base that draws a loading screen while a scene is starting or a level load is
 * pending, and an exit dialog opened with Escape. A subclass calls LoadLevel to record a target
 * level; OnGUI then waits for the fade time, the end of the starting window and the level becoming
 * streamable, calls the subclass's BeforeLevelLoad and hands off to ApplicationLoadLevel. The
 * static tip index and restart flag outlive the instance, so the tip rotates between loads and a
 * same-level restart shows a smaller overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

[RequireComponent (typeof(AudioSource))]
public abstract class GUIBase : MonoBehaviour
{
	#region Fields
	private const float LOAD_LEVEL_FADE_TIME = 0.2f;
	/// <summary>
	/// Frame number recorded in Awake; IsStarting counts its 20-frame window from here.
	/// </summary>
	private int m_startFrame;
	private string m_levelToLoad = string.Empty;
	protected bool m_isExitDialog;
	private float m_levelLoadStartTime;
	
	private string[] GAME_TIPS = new string[] { "In 'Trick' mode the remaining time will be converted to a multiplier and increase your score.",
		"Grabbing in air gives more points for your tricks.",
		"Accomplish 'Story' missions to unlock new features.",
		"Some 'Freebord The Game' levels require a certain character level to be played.",
		"'Freebord The Game' levels are the classic crazy tracks of the first 3D Freebording game.",
		"Buy items in the shop.\nItems give an extra boost for your skills.",
		"Do not forget to equip bought items.",
		"Doing tricks improves your style.\nStyle increases money income, XP gain and respect points.",
		"Good 'Ground Spin & Grip' skills allow to corner sharply and do slide tricks faster.",
		"'Speed' skill increases acceleration and reduces ground and air drag forces.",
		"Riding fast will improve your 'Ride Style'" };
	/// <summary>
	/// -1 means no tip has been chosen yet, so OnGUI picks a random one; LoadLevel then steps it
	/// forward and wraps it.
	/// </summary>
	private static int s_gameTipIndex = -1;

	/// <summary>
	/// Set by LoadLevel and static so the next scene's instance still sees it in Start,
	/// LoadingMessage and OnGUI.
	/// </summary>
	private static bool s_isRestartingALevel;
	#endregion // Fields

	#region Properties
	protected bool IsStarting
	{
		get
		{
			// If Awake ran at frame 100, this stays true through frame 119, but only while a
			// loading message is set.
			return (!string.IsNullOrEmpty(UtilityQuality.s_currentLoadingMessage) && m_startFrame + 20 > Time.frameCount);
		}
	}

	public bool IsExitDialog
	{
		get { return m_isExitDialog; }
	}

	public bool IsLoadingLevel
	{
		get { return !string.IsNullOrEmpty(m_levelToLoad); }
	}
	#endregion // Properties

	#region Methods
	protected virtual void Awake ()
	{
		m_startFrame = Time.frameCount;
		useGUILayout = false;
	}

	protected virtual void Start ()
	{
		// A restart passes false to the quality handling; any other start passes true.
		StartCoroutine( UtilityQuality.HandleQuality( !s_isRestartingALevel ) );
	}

	protected virtual void Update ()
	{
		if (Input.GetKeyUp( KeyCode.Escape ))
		{
			m_isExitDialog = true;
		}
    }

    protected virtual void ApplicationLoadLevel( string p_levelName )
    {
        // "Menu" and any different level go through the loading scene; reloading the current
        // non-menu level loads it directly.
        if (p_levelName == "Menu" || p_levelName != Application.loadedLevelName)
        {
            // Async loading ...
            GUIStart.s_levelToLoad = p_levelName;
            // Stops this behaviour's coroutines, such as the quality handling and Quit, before the
            // scene is replaced.
            StopAllCoroutines();
            Application.LoadLevel( "_LoadingScene" );
        }
        else
        {
            // Sync loading
            StopAllCoroutines();
            Application.LoadLevel( p_levelName );
        }
    }

    protected virtual string LoadingMessage
    {
        get
        {
            if( s_isRestartingALevel )
            {
                return "\nLOADING...";
            }

            // Any pending load shows the memory-clearing text; otherwise the quality handler's
            // current message is shown.
            return IsLoadingLevel ?
                "\n\n" +
                "LOADING...\n" +
                "clearing memory\n"
                :
                UtilityQuality.s_currentLoadingMessage;
        }
    }

	protected virtual void OnGUI ()
	{
        GUI.skin = GUIConst.FBGUISkin;
		GUI.matrix = GUIConst.GUI_MATRIX;
		
		// The loading screen
		if (IsStarting || IsLoadingLevel)
		{
            // Fade-ish in
            float fadeAlpha = 1.0f;
			string percentMsgPostfix =
				"\n";

			// The fade alpha ramps from 0 to 1 over LOAD_LEVEL_FADE_TIME after the first LoadLevel
			// call, e.g. 0.1 s in gives 0.5.
			if ( IsLoadingLevel )
			{
                // The load fires only after the starting window, the fade time and the level being
                // streamable have all been reached.
                if ( !IsStarting && m_levelLoadStartTime + LOAD_LEVEL_FADE_TIME <= Time.realtimeSinceStartup && Application.CanStreamedLevelBeLoaded( m_levelToLoad ) )
				{
                    BeforeLevelLoad();

                    ApplicationLoadLevel( m_levelToLoad );
				}
				
				// Shows stream progress while the level is unavailable, e.g. 0.456 becomes "45%".
				if ( ! Application.CanStreamedLevelBeLoaded( m_levelToLoad ) )
				{
					percentMsgPostfix += (int)(100.0f * Application.GetStreamProgressForLevel( m_levelToLoad )) + "%";
				}

                // NOTE: Immediately fade from the menu in
                fadeAlpha = Mathf.Clamp01( (Time.realtimeSinceStartup - m_levelLoadStartTime) / LOAD_LEVEL_FADE_TIME );
			}

			// More GUI fixes
			if ( UtilityQuality.LatestResolutionChangeFrame == Time.frameCount )
			{
                // On the frame the resolution changed, the matrix is rebuilt from the desired
                // resolution instead of using GUI_MATRIX.
                Vector2 desiredResolution = UtilityQuality.getDesiredResolution();
				float width = desiredResolution.x / GUIConst.SCREEN_WIDTH;
				float height = desiredResolution.y / GUIConst.SCREEN_HEIGHT;
				GUI.matrix = Matrix4x4.TRS( Vector3.zero, Quaternion.identity, new Vector3( width, height, 1.0f) );
			}

			// Fade-ish in
			GUI.color = Color.Lerp( Color.clear, Color.white, fadeAlpha );

            if (!s_isRestartingALevel)
            {
                GUI.Box(GUIConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty, "BlackScreen");

                GUI.DrawTexture(GUIConst.MF_HEADING_TEX_RECT, GUIConst.Textures.MF_HEADING, ScaleMode.ScaleToFit);

                // The preview is looked up as the level name with "0" appended and is drawn only
                // if that resource exists.
                Texture2D previewTexture = (Texture2D)Resources.Load("Textures/Level Preview/" + m_levelToLoad + "0");

                if (previewTexture != null)
                {
                    float width = previewTexture.width;
                    // Height follows a 4:3 ratio from the texture width, e.g. 400 wide gives 300
                    // high.
                    float height = width / (800.0f / 600.0f);

                    // The picture sits 4 units inside the overlay box, which is 10 units from the
                    // top and right edges.
                    Rect previewBorderRect = new Rect(
                        GUIConst.SCREEN_WIDTH - width - 10.0f + 4.0f,
                        14.0f,
                        width - 8.0f,
                        height - 8.0f);

                    Rect boxRect = new Rect(
                        GUIConst.SCREEN_WIDTH - width - 10.0f,
                        10.0f,
                        width,
                        height);

                    GUI.DrawTexture(previewBorderRect, previewTexture);
                    GUI.Box(boxRect, string.Empty, "ControlsImgOverlay");
                }

                GUI.color = Color.white;

                if (s_gameTipIndex == -1)
                {
                    s_gameTipIndex = Random.Range(0, GAME_TIPS.Length);
                }

                GUI.Label(GUIConst.Rects.GAME_TIP, "Game tip:\n" + GAME_TIPS[s_gameTipIndex], "GameTip");
            }

			GUI.color = Color.white;

            Rect boxRectLoadingMsg = GUIConst.Rects.LOADING_MSG;
            
            // A restart shows only the message box, at half the usual height.
            if (s_isRestartingALevel)
            {
                boxRectLoadingMsg = new Rect(boxRectLoadingMsg);
                boxRectLoadingMsg.height *= 0.5f;
            }

			GUI.Box( boxRectLoadingMsg, LoadingMessage + percentMsgPostfix, "LoadingLevel" );

			// Leaves the GUI color at the inverse of the fade for the GUI drawn after this block.
			GUI.color = Color.Lerp( Color.white, Color.clear, fadeAlpha );
		}

		if (m_isExitDialog)
		{
			GUI.color = Color.black;
			// Three black full-screen boxes are stacked to darken the scene behind the popup.
			GUI.Box(GUIConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty);
			GUI.Box(GUIConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty);
			GUI.Box(GUIConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty);
			
			GUI.color = Color.white;
			GUI.Box(GUIConst.MF_POPUP_BIG_RECT, string.Empty);
			GUI.Label(GUIConst.MF_POPUP_BIG_RECT, "EXIT GAME?", "PopupHead");
			if (GUILevelBase.WasAnyLevelEnded)
			{
				GUI.Label(GUIConst.MF_POPUP_BIG_RECT, "If you like the game please rate it =)", "PopupText");
			}
			
			Rect exitBtn = new Rect(GUIConst.MF_POPUP_BIG_RECT);
			// The button row sits 10 units above the popup bottom; Rate and Exit share the width
			// left after the margins and the fixed Back button, e.g. 500 wide and 200 for Back
			// gives (490-20-200)/2 = 135 each.
			exitBtn.yMin = exitBtn.yMax - GUIConst.BTN_HEIGHT - 10.0f;
			exitBtn.height = GUIConst.BTN_HEIGHT;
			exitBtn.xMin += 10.0f;
			exitBtn.width = (exitBtn.width - 10.0f - 10.0f - GUIConst.BTN_WIDTH_POPUP) / 2;
			
			// The Rate slot keeps its width even when hidden, so Exit does not move.
			if (GUILevelBase.WasAnyLevelEnded && GUI.Button(exitBtn, "Rate"))
			{
				UtilityPlatform.RateBtn();
			}
			
			exitBtn.x += exitBtn.width + 5.0f;
			
			if (GUI.Button(exitBtn, "Exit"))
			{
				StartCoroutine( Quit() );
			}
			
			exitBtn.x += exitBtn.width + 5.0f;
			exitBtn.width = GUIConst.BTN_WIDTH_POPUP;
			
			if (GUI.Button(exitBtn, "Back To Game"))
			{
				m_isExitDialog = false;
			}
			
			if ( GUIConst.IsAds )
			{
				// Sits one button height plus 5 above the row, spanning the popup width less 10 on
				// each side.
				Rect removeAdsBtn = new Rect( GUIConst.MF_POPUP_BIG_RECT.xMin + 10.0f, exitBtn.yMin - exitBtn.height - 5.0f, GUIConst.MF_POPUP_BIG_RECT.width - 20.0f, GUIConst.BTN_HEIGHT );
				
				Color cachedColor = GUI.color;
				GUI.color = Color.green;
				if ( GUI.Button( removeAdsBtn, "Remove Ads" ) )
				{
					UtilityPlatform.RemoveAdsBtn();
				}
				
				GUI.color = cachedColor;
			}
		}
	}
	
	public void LoadLevel( string pLevelName )
	{
		// Only the first request sets the start time, so repeated calls do not restart the fade.
		if (string.IsNullOrEmpty( m_levelToLoad ))
		{
			m_levelLoadStartTime = Time.realtimeSinceStartup;
		}

        m_levelToLoad = pLevelName;

        // Marks a restart when the requested level is already loaded and is not "Menu".
        s_isRestartingALevel = ( m_levelToLoad != "Menu" && Application.loadedLevelName == m_levelToLoad);

        // From -1 this gives 0; past the last tip it wraps to 0.
        ++s_gameTipIndex;
        if (s_gameTipIndex >= GAME_TIPS.Length)
        {
            s_gameTipIndex = 0;
        }
	}
	
	IEnumerator Quit ()
	{
		// Five end-of-frame waits let a few frames render before the process is killed.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		Process.GetCurrentProcess().Kill();
	}

    /// <summary>
    /// Called from OnGUI just before ApplicationLoadLevel once the load conditions hold.
    /// </summary>
    protected abstract void BeforeLevelLoad();
	#endregion // Methods
}
