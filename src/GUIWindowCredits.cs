/*
 * Builds the Credits window from fixed-position elements: a text box, a small-print block laid
 * over the box's lower part, a homepage link above the Back button, and four sponsor banners in
 * the box's corners. Each banner is an icon with an invisible button of the same rect on top of
 * it, so clicking the image opens its link.
 */
using UnityEngine;

public class GUIWindowCredits : GUIWindowBase
{
    public GUIWindowCredits(GUIBase parent)
        : base(parent)
    {
        AddWindowTitle("Credits");
        Rect backButtonRect = new Rect(317.5f, 400f, 165f, 40f);
        GUIMyButton backBtn = new GUIMyButton(backButtonRect, "Back", delegate { OnBackButtonClick(GUIWindowType.MAIN); });
        AddElement(backBtn);

        // Starts 10 px below the title and ends at y = 380, which leaves 20 px above the Back
        // button at y = 400.
        Rect textRect = new Rect(30f, GUIConst.MF_WINDOW_TITLE_RECT.yMax + 10f, 740f, 380f - GUIConst.MF_WINDOW_TITLE_RECT.yMax);
        GUIMyBox box = new GUIMyBox(textRect, "GAME BY\nAlex Example\n\nTHANKS TO:\nSam Sample (Webhosting, Music)\nChris Demo (SFX selection)\nJordan Placeholder (2d Arts)\nTaylor Test/Sample Band (Music)\n\nTHANKS FOR THE FREE TOOLS:\nEasy Roads 3D\nTHANKS FOR FREE ASSETS:\nMorgan Mock\n\n\n\n\n\n\n");
        AddElement(box);

        Rect thanksRect = new Rect(textRect);
        // Covers the bottom 31% of the box, where the trailing blank lines of the box text leave
        // room.
        thanksRect.y += thanksRect.height * 0.69f;
        thanksRect.height *= 0.31f;
        GUIMyText textThanks = new GUIMyText(thanksRect, "GREAT THANKS TO ANYONE WHO HAS HELPED TO CREATE 'FREEBORD THE GAME':\nCasey One, Robin Two, Drew Three\n      freesound.org: user01,user02,user03,user04,user05,user06,user07,user08,user09,user10,\nuser11,user12,user13,user14,user15,user16,user17,user18           .\nwww.grungetextures.com", "CreditsSmall");
        AddElement(textThanks);

        Rect facebookRect = new Rect(backButtonRect);
        // yMax is set first, to 390, which is 10 px above the Back button. yMin then reads the
        // unchanged 400 and becomes 370, leaving a 20 px rect from 370 to 390.
        facebookRect.yMax = facebookRect.yMin - 10f;
        facebookRect.yMin -= 30f;
        AddElement(new GUIMyButton(facebookRect, "Game-Homepage.example", () => { Application.OpenURL("http://www.game-homepage.example"); }, true, "Link"));

        Texture2D bannerFBGermany = (Texture2D)Resources.Load("Textures/Adds/Sponsor_FBGermany");
        // Flush with the box's top-left corner.
        addSponsor(bannerFBGermany, "http://www.sponsor-one.example", new Vector2(textRect.xMin, textRect.yMin));

        Texture2D bannerFB = (Texture2D)Resources.Load("Textures/Adds/Sponsor_FB");
        // 5 px in from the lower-left corner; the texture's height sets how far up it starts.
        addSponsor(bannerFB, "http://www.sponsor-two.example", new Vector2(textRect.xMin + 5, textRect.yMax - 5 - bannerFB.height));

        Texture2D bannerNimike = (Texture2D)Resources.Load("Textures/Adds/Sponsor_Nimike");
        // 5 px in from the top-right corner, offset by the texture's width.
        addSponsor(bannerNimike, "http://www.sponsor-three.example", new Vector2(textRect.xMax - 5 - bannerNimike.width, textRect.yMin + 5));
        Texture2D bannerYouSpots = (Texture2D)Resources.Load("Textures/Adds/Sponsor_YouSpots");
        // 5 px in from the bottom-right corner, offset by both texture dimensions.
        addSponsor(bannerYouSpots, "http://www.sponsor-four.example/", new Vector2(textRect.xMax - 5 - bannerYouSpots.width, textRect.yMax - 5 - bannerYouSpots.height));
    }

    private void addSponsor(Texture2D sponsorTex, string URL, Vector2 upLeft)
    {
        // Uses the texture's pixel size, so the banner is drawn unscaled and the button covers
        // exactly the banner.
        Rect rect = new Rect(upLeft.x, upLeft.y, sponsorTex.width, sponsorTex.height);
        AddElement(new GUIMyIcon(rect, sponsorTex, false));
        // Each lambda captures its own URL, so every banner opens its own link.
        AddElement(new GUIMyButton(rect, string.Empty, () => { Application.OpenURL(URL); }, true, "Invisible"));
    }
}
