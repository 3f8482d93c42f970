/*
 * Asks what to post to Facebook and maps each of its three buttons to a feed post linking the
 * Android store page, the iOS store page or the game's web page. All three posts share the
 * description and picture and differ only in link and link name. The friend ID given to the
 * constructor becomes the feed target of whichever post is chosen.
 */
using UnityEngine;

public class GUIWindowFacebookShareWhatPopup : GUIWindowPopupBtnActionBase
{
    /// <summary>
    /// This value is passed to FB.Feed as toId, and GUIWindowFacebookSharePopup supplies
    /// string.Empty.
    /// </summary>
    private string m_friendID;

    public GUIWindowFacebookShareWhatPopup(GUIBase p_parent, string p_friendID)
        : base(p_parent, RECT, BUTTONS)
    {
        m_friendID = p_friendID;
        
        AddElement(new GUIMyText(RECT, "What do you want to share?", "PopupHead"));
        // Handlers are attached by caption text, so BUTTONS[i] is used rather than retyping the
        // string. The order ties index 0 to Android, 1 to iOS and 2 to the web page.
        AddOnButtonFunction(BUTTONS[0], OnShareAndroid            );
        AddOnButtonFunction(BUTTONS[1], OnShareIOS                );
        AddOnButtonFunction(BUTTONS[2], OnSharePage               );
    }
    
    /// <summary>
    /// BUTTONS and RECT are static so they can be used in the base constructor call. BUTTONS builds
    /// a new array on every read.
    /// </summary>
    private static string[] BUTTONS
    {
        get
        {
            return new string[] {"Share\nAndroid version", "Share\niOS version", "Share page\nFreebord-Game"};
        }
    }
    
    private static Rect RECT
    { 
        get
        {
            return GUIConst.MF_POPUP_WIDE_SMALL_RECT;
        }
    }
    
    private void OnShareAmazon()
    {
        FB.Feed(
            toId: 			m_friendID,
            link: 			"http://www.amazon.com/gp/mas/dl/android?p=com.LorroNix.MadFreebordingFree",
            linkName: 		"Mad Freebording on Amazon for FREE!",
            linkCaption:	string.Empty,
            linkDescription: "Snowboard the streets! Over 30 missions on 18 realistic "+
                "levels, large variety of clothes and items. Ride, level up, improve your "+
                "skills and customize your clothes!",
            picture: 		"http://www.boardplay.example/images/img-genesis/content/MF_Main_300w.png",
            mediaSource: 	string.Empty,
            actionName:		string.Empty,
            actionLink: 	string.Empty,
            reference:	string.Empty
                );
    }

    /// <summary>
    /// Posts a feed entry with the Android store link and leaves caption, media source, action and
    /// reference empty.
    /// </summary>
    private void OnShareAndroid()
    {
        FB.Feed(
            toId: 			m_friendID,
            link: 			"https://play.google.com/store/apps/details?id=com.LorroNix.MadFreebordingFree",
            linkName: 		"Mad Freebording on Android for FREE!",
            linkCaption:	string.Empty,
            linkDescription: "Snowboard the streets! Over 30 missions on 18 realistic "+
                "levels, large variety of clothes and items. Ride, level up, improve your "+
                "skills and customize your clothes!",
            picture: 		"http://www.boardplay.example/images/img-genesis/content/MF_Main_300w.png",
            mediaSource: 	string.Empty,
            actionName:		string.Empty,
            actionLink: 	string.Empty,
            reference:	    string.Empty
    		);
    }

    /// <summary>
    /// Same post as OnShareAndroid, with the iOS store link and name instead.
    /// </summary>
    private void OnShareIOS()
    {
        FB.Feed(
            toId: 			m_friendID,
            link: 			"https://itunes.apple.com/app/mad-freebording-snowboarding/id649387920?mt=8",
            linkName: 		"Mad Freebording on iOS for FREE!",
            linkCaption:	string.Empty,
            linkDescription: "Snowboard the streets! Over 30 missions on 18 realistic "+
                "levels, large variety of clothes and items. Ride, level up, improve your "+
                "skills and customize your clothes!",
            picture: 		"http://www.boardplay.example/images/img-genesis/content/MF_Main_300w.png",
            mediaSource: 	string.Empty,
            actionName:		string.Empty,
            actionLink: 	string.Empty,
            reference:	    string.Empty
    		);
    }

    /// <summary>
    /// Same post, linking the game's web page under a name that lists all three platforms.
    /// </summary>
    private void OnSharePage()
    {
        FB.Feed(
            toId: 			m_friendID,
            link: 			"http://www.boardplay.example/",
            linkName: 		"Mad Freebording Android,iOS,Web for FREE!",
            linkCaption:	string.Empty,
            linkDescription: "Snowboard the streets! Over 30 missions on 18 realistic "+
                "levels, large variety of clothes and items. Ride, level up, improve your "+
                "skills and customize your clothes!",
            picture: 		"http://www.boardplay.example/images/img-genesis/content/MF_Main_300w.png",
            mediaSource: 	string.Empty,
            actionName:		string.Empty,
            actionLink: 	string.Empty,
            reference:	    string.Empty
    		);
    }
}
