using UnityEngine;

/// <summary>
/// Login panel: Facebook logo, description, a login button with a star, and an invisible button
/// that covers the rest of the panel.
/// </summary>
public class GUIMyFacebookLogin : GUIMyElement
{

    private GUIMyBox m_fbBox;
    private GUIMyBox m_fbLogo;
    private GUIMyBox m_fbText;
    private GUIMyButton m_fbBtn;
    private GUIMyButton m_fbBtnInv;
    private GUIMyIcon m_starIcon;

    public GUIMyFacebookLogin(Rect p_rect, string p_btnText, string p_descr, GUIMyButton.ButtonFunction p_onClick) : base(p_rect, p_btnText, true)
    {
        m_fbBox = new GUIMyBox(p_rect, string.Empty, "MusicInfo");

        // The logo is a square inset 20 px, its side being the panel height minus 40.
        Rect r = new Rect(p_rect);
        r.height -= 40;
        r.x += 20;
        r.y += 20;
        r.width = r.height;
        m_fbLogo = new GUIMyBox(r, string.Empty, "FacebookLogo");

        Rect r_2 = new Rect(r);
        r_2.y -= 10;
        r_2.height += 20;
        r_2.xMin = r_2.xMax + 20;
        // The text box sits 20 px right of the logo and stops a text-box height plus 20 px before
        // the panel's right edge; the button gets that space.
        r_2.xMax = p_rect.xMax - r_2.height - 20;
        m_fbText = new GUIMyBox(r_2, p_descr, "FacebookInfoBox");

        Rect r_3 = new Rect(r_2);
        r_3.xMin = r_3.xMax + 10;
        r_3.xMax = p_rect.xMax - 10;
        m_fbBtn = new GUIMyButton(r_3, p_btnText, p_onClick);

        // The invisible button spans from the panel's left edge to the login button and shares its
        // handler, so a click anywhere on the panel logs in.
        Rect r2 = new Rect(p_rect);
        r2.xMax = r_3.xMin;
        m_fbBtnInv = new GUIMyButton(r2, string.Empty, p_onClick, true, "Invisible");

        Rect r_s = new Rect(r_3);
        // The star's side is 38.5% of the button height; it is shifted 10 px right and 10 px up so
        // it overhangs the button's top-right corner.
        r_s.height *= 0.385f;
        r_s.xMin = r_3.xMax - r_s.height;
        r_s.width = r_s.height;
        r_s.x += 10;
        r_s.y -= 10;
        m_starIcon = new GUIMyIcon(r_s, GUIConst.Textures.MF_ICON_STAR, true);
    }


    public override void DrawActive(GUIBase parent)
    {
        m_fbBox.DrawActive(parent);
        m_fbLogo.DrawActive(parent);
        m_fbText.DrawActive(parent);
        m_fbBtn.DrawActive(parent);
        m_fbBtnInv.DrawActive(parent);
        m_starIcon.DrawActive(parent);
    }


}
