/*
 * Static helpers for the immediate-mode GUI. They build popups layered over a parent window, draw
 * buttons that play hover and click sounds, compute rectangles for a vertical button column, and
 * format times, ranks and user-typed text. All sound buttons share one static map of hover state
 * per rectangle, which persists until GUISoundButtonOnLevelWasLoaded clears it. Messages are shown
 * by spawning a new GameObject that carries a GUIMessage component.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

public class UtilityGUI
{
    #region CONSTANTS
    /// <summary>
    /// Default cap on the number of characters CleanUpString keeps.
    /// </summary>
    const int MAX_LENGTH = 75;
    #endregion

    /**
     * Shows a friends popup window once the server has answered.
     * @param - isRestartable - passed on to the friends popup
     * @param - tableName - passed on to the friends popup
     * @param - isNewRecord - passed on to the friends popup
     **/
    public static void ShowFriendsPopup(
        GUIBase parent, GUIWindowBase window,
        bool isRestartable, 
        string tableName, bool isNewRecord)
    {
        // The wait popup is opened before the request and captured by the callback, so the
        // callback can close it before the friends popup replaces it.
        GUIWindowPopup waitPopup = ShowWaitForServerPopup(parent, window);
        WebDatabase.GetFriends(
            parent, 
            delegate(string serverAnswer)
            {
                waitPopup.Close();

                // The raw server answer is handed to the friends popup unparsed.
                new GUIWindowFriendsPopup(parent, window,
                    serverAnswer, isRestartable, tableName, isNewRecord);
            }
        );
    }

    /**
     * Display an input box.
     * @param inputLabel - text to the right of the input text, ex Username:
     * @param headText - heading text
     * @param bottomText - text at the bottom with
     * Legal Agreement info for example
     */
    public static GUIWindowPopup ShowInputPopup(
        GUIBase parent, 
        GUIWindowBase parentWindow,
        string inputLabel,
        string headText,
        string bottomText,
        string[] buttons,
        out GUIMyInputBox inputBox)
    {
        GUIMyContainer content = new GUIMyContainer();

        // The input box takes the full huge-popup width minus 10 on each side, starts 70 below the
        // popup top and is 40 tall.
        Rect inputRect = new Rect(GUIConst.MF_POPUP_HUGE_RECT);
        inputRect.yMin += 70;
        inputRect.height = 40;
        inputRect.x += 10;
        inputRect.width -= 20;

        inputBox = new GUIMyInputBox(inputRect, inputLabel);
        content.Add(inputBox);
        
        // The bottom text is placed 10 below the input box.
        Rect textRect = new Rect(inputRect);
        textRect.y = textRect.yMax + 10;
        textRect.height = GUIConst.MF_POPUP_HUGE_RECT.height - 80 - 30 - 30;//35 each - name box and 2 buttons
        content.Add(new GUIMyText(textRect, bottomText,"MissionText"));

        // The caller reads the typed text through the out inputBox, because the returned popup
        // only exposes the window.
        return new GUIWindowPopup(parent, parentWindow, GUIConst.MF_POPUP_HUGE_RECT, 
            headText, content, buttons);
    }

    /**
     * Open an empty window with loading sprite and wait for server.
     * When done, close manually!
     **/
    public static GUIWindowPopup ShowWaitForServerPopup(
        GUIBase parent,
        GUIWindowBase parentWindow)
    {
        return new GUIWindowPopup(parent, parentWindow,
            GUIConst.MF_POPUP_SMALL_RECT, "Waiting for server answer...",
            null, new string[0]);
    }

    public static bool IsMouseOverRect(Rect pRect)
    {
        // Input.mousePosition has its origin at the bottom left while GUI rects use the top left,
        // so y is flipped before the point is mapped through GUIConst.GUI_MATRIX_INV into the same
        // space as the rects.
        Vector3 pos = Input.mousePosition;
        pos.y = Screen.height - pos.y;
        pos = GUIConst.GUI_MATRIX_INV * pos;

        return pRect.Contains(pos);
    }

    /// <summary>
    /// Tracks, per Rect value, whether the mouse was over it on the previous check, so the hover
    /// sound plays once on entering rather than every frame.
    /// </summary>
    static Dictionary<Rect, bool> s_overRects = new Dictionary<Rect, bool>();
    public static void GUISoundButtonOnLevelWasLoaded()
    {
        s_overRects.Clear();
    }

    public static bool GUISoundButton(Rect pRect, string pText, AudioSource pAudioSource)
    {
        return GUISoundButton(pRect, pText, pAudioSource, "Button");
    }

    public static bool GUISoundButton(Rect pRect, string pText, AudioSource pAudioSource, string pStyle)
    {
        // OverSound runs before GUI.Button on every call, so hover state updates even when there
        // is no click.
        OverSound(pRect, pAudioSource);

        if (GUI.Button(pRect, pText, pStyle))
        {

            if (pAudioSource != null)
            {
                // Click volume is 0.5, ten times the 0.05 used for the hover sound.
                pAudioSource.PlayOneShot(
                    GUIConst.Sounds.BTN_CLICK, 0.5f);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same as the string-style overload but takes a GUIStyle object.
    /// </summary>
    public static bool GUISoundButton(Rect pRect, string pText, AudioSource pAudioSource, GUIStyle pStyle)
    {
        OverSound(pRect, pAudioSource);

        if (GUI.Button(pRect, pText, pStyle))
        {

            if (pAudioSource != null)
            {
                pAudioSource.PlayOneShot(
                    GUIConst.Sounds.BTN_CLICK, 0.5f);
            }

            return true;
        }

        return false;
    }

    private static void OverSound(Rect pRect, AudioSource pAudioSource)
    {
        // With a null audio source, no hover state is recorded at all.
        if (pAudioSource != null)
        {
            if (UtilityGUI.IsMouseOverRect(pRect))
            {
                // The sound plays only on a false-to-true transition, so a rect seen for the first
                // time counts as not previously hovered.
                if (s_overRects.ContainsKey(pRect) == false ||
                    s_overRects[pRect] == false)
                {
                    pAudioSource.PlayOneShot(
                        GUIConst.Sounds.BTN_OVER, 0.05f);
                    s_overRects[pRect] = true;
                }
            }
            else
            {
                s_overRects[pRect] = false;
            }
        }
    }

    public static string GetTimeString(float pTime)
    {
        // For 125.5 s this gives minutes 2, seconds 5 and a third field of 50 hundredths, which
        // formats as "02:05:50".
        int minutes = (int)(pTime / 60);
        int seconds = ((int)pTime) % 60;
        int millis = ((int)(pTime * 100 )) % 100;
        string m = minutes.ToString();
        // Each field is padded to two digits, but minutes above 99 are not clamped and grow to
        // three or more digits.
        if (m.Length == 1) m = "0" + m;
        string s = seconds.ToString();
        if (s.Length == 1) s = "0" + s;
        string mil = millis.ToString();
        if (mil.Length == 1) mil = "0" + mil;
        return m + ":" + s + ":" + mil;
    }

    /**
     * Get the rect of specific button
     */
    public static float ButtonLeft { get { return 615; } }
    public static Rect GetButtonRect(int buttonIndex)
    {
        return GetButtonRect(buttonIndex, ButtonLeft);
    }

    public static Rect GetButtonRect(
        int buttonIndex, float left)
    {
        return GetButtonRect(buttonIndex, left, 10);

    }

    /// <summary>
    /// Buttons stack downward 50 units apart; for example, index 2 with the defaults (left 615, top
    /// 10) sits at y 110.
    /// </summary>
    public static Rect GetButtonRect(
        int buttonIndex, float left, float top)
    {
        return new Rect(left, top + buttonIndex * 50, GUIConst.BTN_WIDTH, GUIConst.BTN_HEIGHT);
    }

    public static string CleanUpString(string str)
    {
        return CleanUpString(str, MAX_LENGTH);
    }

    /**
     * Remove characters we can't use!
     **/
    public static string CleanUpString(string str, int max_length)
    {
        // Remove all characters that
        // arent [0-9][a-z][A-Z]
        // . @ _ * + $ < > - and space

        string result = Regex.Replace(
            str, @"[^\w\.@_*+$<> \-]", string.Empty);
        // In .NET, \w also keeps underscore and letters and digits from other alphabets. After
        // filtering, the result is cut to at most max_length characters, and shorter strings pass
        // through whole.
        return result.Substring(0, Mathf.Min(max_length, result.Length));
    }
    
    /**
     * Use GUIMessage instead!
     */
    public static GUIMessage ShowMessage(string p_text)
    {
        // Each call creates a separate GameObject named "MsgGO".
        GUIMessage msg = new GameObject("MsgGO").AddComponent<GUIMessage>();
        msg.mText = p_text;
        return msg;
    }

    public static GUIMessage ShowErrorMessage(string p_error)
    {
        // The error is logged before the message is shown and then restyled with "MusicInfoError".
        Debug.LogError("ShowErrorMessage: " + p_error);
        GUIMessage msg = ShowMessage(p_error);
        msg.mStyle = "MusicInfoError";
        return msg;
    }


    /** 
     * Because numbers like this don't make sense: 21th, 31nd, 43rd, 
     **/
    public static string FormatRank(string playerRank)
    {
        // The input is a zero-based rank, so "0" becomes 1. int.Parse throws on text that is not a
        // number.
        int rank = int.Parse(playerRank) + 1;
        playerRank = rank.ToString();
        // 11, 12 and 13, including 111 to 113 and so on, take "th" even though their last digit is
        // 1 to 3. For example, "110" gives 111 and then "111th", while "20" gives "21st".
        if (rank % 100 >= 11 && rank % 100 <= 13)
        {
            return playerRank + "th";
        }

        switch (rank % 10)
        {
            case 1:
                playerRank += "st";
                break;
            case 2:
                playerRank += "nd";
                break;
            case 3:
                playerRank += "rd";
                break;
            default:
                playerRank += "th";
                break;
        }

        return playerRank;
    }
}
