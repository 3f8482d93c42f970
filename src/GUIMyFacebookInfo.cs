/*
 * Draws a "share" button with a text line underneath and, when nothing has been shared yet, a star
 * badge on the button's corner. Every draw it checks the current main-menu window: the button is
 * active only when that window shows no popup and FacebookMyStartup reports its init as completed.
 * A click opens a share popup on that window.
 */
using UnityEngine;


/// <summary>GUI Element: Displays a Facebook Login Information Box</summary>
public class GUIMyFacebookInfo : GUIMyElement
{

    private Rect m_btnRect;
    private Rect m_textRect;
    public GUIMyIcon m_starIcon;

    public GUIMyFacebookInfo(Vector2 p_topLeft, bool p_isAlreadyShared)
        : base(new Rect(), string.Empty, true)
    {
        m_btnRect = new Rect(p_topLeft.x, p_topLeft.y, 135, 40);
        m_textRect = new Rect(m_btnRect);
        // The text area has the button's width and runs from the button's bottom down to the
        // bottom of the screen.
        m_textRect.yMin = m_btnRect.yMax;
        m_textRect.yMax = GUIConst.SCREEN_HEIGHT;

        if (!p_isAlreadyShared)
        {
            Rect starRect = new Rect(m_btnRect);
            // The star is a square half the button's height, in its top-right corner.
            starRect.height *= 0.5f;
            starRect.xMin = m_btnRect.xMax - starRect.height;
            starRect.width = starRect.height;
            m_starIcon = new GUIMyIcon(starRect, GUIConst.Textures.MF_ICON_STAR, true);
        }

    }


    public override void DrawActive(GUIBase parent)
    {
        GUIWindowBase tCurrentWindow = GUIMainMenu.Instance.GetWindow(GUIMainMenu.CurrentWindowType);
        // Recomputed on every draw, so the button turns back on as soon as the popup closes or the
        // init finishes.
        isActive = (!tCurrentWindow.IsPopupDrawn) && FacebookMyStartup.IsInitCompleted;
        bool tIsEnabled = isActive && GUI.enabled;

        if (UtilityGUI.GUISoundButton(m_btnRect, "share", tIsEnabled ? parent.audio : null, "FacebookButton"))
        {
            tCurrentWindow.SetPopup(new GUIWindowFacebookSharePopup(parent));
        }

        HelperGUIMyElements.DrawOutlinedLabel(m_textRect, "and get $ for free!", "FacebookButtonDescrText");

        if (m_starIcon != null)
        {
            m_starIcon.Draw(parent);
        }
    }


}
