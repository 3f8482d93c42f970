/*
 * Plays one control animation as a timed slideshow: each frame has an image from Resources, a
 * description under it and its own duration. The constructor lays out the image inside an overlay
 * frame, builds a DescrRenderer per frame, and sizes rect to enclose the frame and the lowest
 * description. DrawActive runs only on repaint events. It advances the frame by real time, so a
 * paused Time.timeScale does not stop it, and it restarts from the first frame after a gap in
 * drawing. DescrRenderer splits a description on '|' into key labels or textures and arranges them
 * under the image.
 */
using UnityEngine;

public class GUIMyControlsAnim : GUIMyElement
{
    /// <summary>
    /// When set, DrawActive first dims the whole screen so only this panel stands out.
    /// </summary>
    private bool mBlackScreen;

    private Rect mImgRect;
    private Rect mOverlayRect;
    private Texture2D[] mImgTex;
    private DescrRenderer[] mDescRenderer;
    private float[] mDurations;

    private int mCurrFrame;
    private float mTimer;
    /// <summary>
    /// Real time of the last timer update; it can be set ahead of the current time to hold the
    /// first frame longer.
    /// </summary>
    private float mLastRealtimeSinceStartup;

    /// <summary>
    /// Extra transform applied on top of GUI.matrix while drawing; identity means none.
    /// </summary>
    public Matrix4x4 mGUIMatrix = Matrix4x4.identity;


    public GUIMyControlsAnim(string pAnimName, string[] pImgNames, string[] pDesc, float[] pDurations)
        : base(new Rect(), pAnimName, true)
    {
        mOverlayRect = new Rect(256 + 16, GUIConst.MF_WINDOW_TITLE_RECT.yMax + 10, GUIConst.CONTROLS_IMG_SIZE, GUIConst.CONTROLS_IMG_SIZE);
        mImgRect = new Rect(mOverlayRect);
        // Moving xMin already moves the left edge in, and the width subtraction then moves the
        // right edge in, so the image is inset by OVERLAY_IMG_BORDER on all four sides (likewise
        // for top and bottom).
        mImgRect.xMin += GUIConst.OVERLAY_IMG_BORDER;
        mImgRect.yMin += GUIConst.OVERLAY_IMG_BORDER;
        mImgRect.width  -= GUIConst.OVERLAY_IMG_BORDER;
        mImgRect.height -= GUIConst.OVERLAY_IMG_BORDER;
        // The outer box gets 5 pixels of padding at the left, right and top; its bottom is
        // extended below to cover the descriptions.
        rect = new Rect(mOverlayRect);
        rect.xMin -= 5;
        rect.xMax += 5;
        rect.yMin -= 5;

        mDurations = pDurations;

        // pDesc and pDurations are indexed with the same frame index as pImgNames, so they need at
        // least as many entries.
        mImgTex = new Texture2D[pImgNames.Length];
        mDescRenderer = new DescrRenderer[pImgNames.Length];
        for (int i = 0; i < pImgNames.Length; i++)
        {
            mImgTex[i] = (Texture2D)Resources.Load("Textures/Controls/" + pImgNames[i]);
            mDescRenderer[i] = new DescrRenderer(mOverlayRect, pDesc[i]);
            // Keeps rect tall enough for the longest description, then 5 more pixels are added
            // after the loop.
            rect.yMax = Mathf.Max(rect.yMax, mDescRenderer[i].yMax);
        }
        rect.yMax += 5;
        mLastRealtimeSinceStartup = Time.realtimeSinceStartup;
    }


    public void SetBlackScreen(bool pIsBlackScreen)
    {
        mBlackScreen = pIsBlackScreen;
    }


    public override void DrawActive(GUIBase parent)
    {
        // Timing and drawing happen once per repaint, so the other GUI events in the same frame do
        // not advance the animation.
        if (Event.current.type == EventType.Repaint)
        {
            bool tIsEnabled = GUI.enabled;
            Color tColor = GUI.color;
            // Forced on so the panel is drawn at full strength even inside a disabled GUI; the old
            // state is restored at the end.
            GUI.enabled = true;

            if (mBlackScreen) //fadeout elements OTHER than controls
            {
                GUI.color = new Color(1, 1, 1, 0.825f);
                // Drawn before the custom matrix is applied, so the dimming box is not
                // transformed.
                GUI.Box(GUIConst.Rects.FULL_SCREEN_OVERSIZED, string.Empty, "BlackScreen");
            }
            GUI.color = Color.white;

            Matrix4x4 tOldMatrix = GUI.matrix;
            if (this.mGUIMatrix != Matrix4x4.identity)
            {
                // Multiplies onto the current matrix instead of replacing it, so a parent's
                // scaling is kept.
                GUI.matrix *= this.mGUIMatrix;
            }

            GUI.Box(rect, string.Empty);

            //if more than 1.5 seconds of realtime passed since the last draw, restart the animation
            if (mLastRealtimeSinceStartup < Time.realtimeSinceStartup - 1.5f)
            {
                // Setting the time 0.5 seconds ahead makes both branches fail for the next half
                // second, so the first frame stays up that much longer. For example, returning at
                // t = 10 sets it to 10.5 and the timer stays at 0 until then.
                mTimer = 0;
                mCurrFrame = 0;
                //make current duration longer, doesn't matter if frame was unrealtimely interrupted
                mLastRealtimeSinceStartup = Time.realtimeSinceStartup + 0.5f;
            }
            else if (mLastRealtimeSinceStartup < Time.realtimeSinceStartup)
            {
                // The timer builds up only real elapsed time between repaints.
                mTimer += Time.realtimeSinceStartup - mLastRealtimeSinceStartup;
                mLastRealtimeSinceStartup = Time.realtimeSinceStartup;
            }

            // inc timer
            if (mTimer > mDurations[mCurrFrame])
            {
                // Any time past the duration is dropped and at most one frame is stepped per
                // repaint. Example for grab: frame 1 (0.35 s) ends at the first repaint after the
                // timer passes 0.35, and after frame 4 the index wraps to 0.
                mTimer = 0;
                mCurrFrame++;
                if (mCurrFrame >= mImgTex.Length)
                {
                    mCurrFrame = 0;
                }
            }

            GUI.DrawTexture(mImgRect, mImgTex[mCurrFrame]);
            GUI.Box(mOverlayRect, string.Empty, "ControlsImgOverlay");
            GUI.Label(mOverlayRect, text, "ControlsNameLabel");
            // Description parts are drawn after the overlay and name label, so they appear on top.
            mDescRenderer[mCurrFrame].Draw();

            if (this.mGUIMatrix != Matrix4x4.identity)
            {
                GUI.matrix = tOldMatrix;
            }

            GUI.color = tColor;
            GUI.enabled = tIsEnabled;
        }
    }



    /// <summary>Renders one frame's worth of description</summary>
    private class DescrRenderer
    {
        /// <summary>
        /// Parallel arrays, one entry per '|' part: a rect, and either a texture or a key label
        /// text.
        /// </summary>
        private Rect[] mDescRect;
        private Texture2D[] mDescTex;
        private string[] mDescText;
        /// <summary>
        /// Shared by all key parts; when there are several, the last key part processed sets the
        /// style.
        /// </summary>
        private string mDescTextStyle;

        /// <summary>
        /// Starts at 0 and ends as the lowest bottom edge among the parts; the outer constructor
        /// reads it through yMax.
        /// </summary>
        private float mYMax;

        public DescrRenderer(Rect imgRect, string pDesc)
        {
            string[] tDescArray = pDesc.Split(new char[] { '|' });

            mDescTex = new Texture2D[tDescArray.Length];
            mDescRect = new Rect[tDescArray.Length];
            mDescText = new string[tDescArray.Length];

            for (int i = 0; i < tDescArray.Length; i++)
            {
                // A part counts as a key label if it contains "Key". For example "JumpKeyDown"
                // becomes "JumpDown", then "Jump", and is shown as "Space" in the key-down style.
                if (tDescArray[i].Contains("Key"))
                {
                    //it's a key label
                    mDescTex[i] = null;
                    mDescText[i] = tDescArray[i].Replace("Key", string.Empty).Replace("Down", string.Empty);
                    switch (mDescText[i])
                    {
                        case "Jump": mDescText[i] = "Space"; break;
                        case "Slide": mDescText[i] = "Ctrl"; break;
                        case "Grab": mDescText[i] = "V"; break;
                        default: break;
                    }
                    mDescTextStyle = tDescArray[i].Contains("Down") ? "ControlsKeyDownLabel" : "ControlsKeyLabel";
                    // Size is measured with the plain key style even when the down style is used;
                    // the rect is centered on the text width, then widened by 6 and heightened by
                    // 2.
                    Vector2 keyDim = GUIConst.FBGUISkin.GetStyle("ControlsKeyLabel").CalcSize(new GUIContent(mDescText[i]));
                    mDescRect[i] = new Rect(imgRect.center.x - (keyDim.x * 0.5f), imgRect.yMax + 5, keyDim.x + 6, keyDim.y + 2);
                }
                else
                {
                    //it's a PNG
                    mDescText[i] = null;
                    // Any other part is a texture path under Textures; its rect gets the texture's
                    // own pixel size, centered under the image.
                    mDescTex[i] = (Texture2D)Resources.Load("Textures/" + tDescArray[i]);
                    {
                        float tYOffset = imgRect.yMax + 5;
                        float tWidth = mDescTex[i].width;
                        float tHeight = mDescTex[i].height;
                        //make sure image doesn't exceed window at the bottom
                        if (tYOffset + tHeight + 20 > GUIConst.SCREEN_HEIGHT)
                        {
                            // Shrinks proportionally so the bottom keeps 20 pixels of room. If
                            // SCREEN_HEIGHT were 480, an offset of 400 with a height of 200 gives
                            // scale (480 − 400 − 20) / 200 = 0.3, so a height of 60.
                            float scale = (GUIConst.SCREEN_HEIGHT - tYOffset - 20) / tHeight;
                            tWidth *= scale;
                            tHeight *= scale;
                        }
                        mDescRect[i] = new Rect(imgRect.center.x - (tWidth * 0.5f), tYOffset, tWidth, tHeight);
                    }
                }
                mYMax = Mathf.Max(mYMax, mDescRect[i].yMax);
            }

            ArrangeRects();
        }

        /// <summary>Gets the y-maximum of all rectangles</summary>
        public float yMax { get { return mYMax; } }

        /// <summary>Arranges the different description texture in the correct position</summary>
        private void ArrangeRects()
        {
            //align all rectangles to the lowest rectangle
            if (mDescRect.Length > 1)
            {
                for (int i = 0; i < mDescRect.Length; i++)
                {
                    // Parts shorter than the tallest move down so their bottoms sit 2 pixels above
                    // mYMax. For example, bottoms at 100 and 80 move the second down by 18, to 98.
                    if (mDescRect[i].yMax != mYMax)
                    {
                        mDescRect[i].y += mYMax - mDescRect[i].yMax - 2;
                    }
                }
            }

            //if there are 2 rectangles, space them further apart (f.e. keys)
            if (mDescRect.Length == 2)
            {
                // Both parts start centered on the same point, and each is moved by the other's
                // share of the width. With widths 40 and 60: w = 100, offset = 55, the left part
                // moves 33 left and the right part 22 right, leaving a 5-pixel gap.
                float w = mDescRect[0].width + mDescRect[1].width;
                float offset = w * 0.5f + 5;
                mDescRect[0].x -= offset * (mDescRect[1].width / w);
                mDescRect[1].x += offset * (mDescRect[0].width / w);
            }
        }

        public void Draw()
        {
            for (int i = 0; i < mDescRect.Length; i++)
            {
                // A part with a texture is drawn as a picture; a key part, whose texture is null,
                // is drawn as a labeled box.
                if (mDescTex[i] != null)
                {
                    GUI.DrawTexture(mDescRect[i], mDescTex[i]);
                }
                else
                {
                    GUI.Box(mDescRect[i], mDescText[i], mDescTextStyle);
                }
            }
        }
    }
}
