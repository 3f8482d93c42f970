/*
 * Builds a login panel from boxes and buttons: a background box, a square logo, a text box, a
 * visible button on the right and a star icon on that button. An invisible button covers the rest
 * of the panel and shares the same callback, so a click anywhere on the panel triggers it. The
 * constructor derives each rect from the panel rect, and DrawActive draws the children back to
 * front.
 */
using UnityEngine;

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

        Rect logoRect = new Rect(p_rect);
        // The logo is a square whose side is the panel height minus 40, inset 20 from the top-left
        // corner.
        logoRect.height -= 40;
        logoRect.x += 20;
        logoRect.y += 20;
        logoRect.width = logoRect.height;
        m_fbLogo = new GUIMyBox(logoRect, string.Empty, "FacebookLogo");

        Rect textRect = new Rect(logoRect);
        textRect.y -= 10;
        // The text box is 10 pixels taller than the logo at top and bottom, so it is 20 pixels
        // shorter than the panel.
        textRect.height += 20;
        textRect.xMin = textRect.xMax + 20;
        // This uses the height set just above, so the space left for the button equals the text
        // box height plus 20.
        textRect.xMax = p_rect.xMax - textRect.height - 20;
        m_fbText = new GUIMyBox(textRect, p_descr, "FacebookInfoBox");

        Rect btnRect = new Rect(textRect);
        btnRect.xMin = btnRect.xMax + 10;
        btnRect.xMax = p_rect.xMax - 10;
        m_fbBtn = new GUIMyButton(btnRect, p_btnText, p_onClick);

        // Spans from the panel's left edge to the button's left edge at full height, covering the
        // logo and text.
        Rect invisibleBtnRect = new Rect(p_rect);
        invisibleBtnRect.xMax = btnRect.xMin;
        m_fbBtnInv = new GUIMyButton(invisibleBtnRect, string.Empty, p_onClick, true, "Invisible");

        Rect starRect = new Rect(btnRect);
        // The star is a square 0.385 of the button height, at the button's top-right corner, then
        // moved 10 right and 10 up so it overhangs the corner.
        starRect.height *= 0.385f;
        starRect.xMin = btnRect.xMax - starRect.height;
        starRect.width = starRect.height;
        starRect.x += 10;
        starRect.y -= 10;
        m_starIcon = new GUIMyIcon(starRect, GUIConst.Textures.MF_ICON_STAR, true);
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
