/*
 * Builds a tutorial panel that shows one of four looping control animations (movement, air trick,
 * slide trick, grab) and lets the player page through them with ">>" and "<<" buttons. The
 * constructor fills mAnimArray, takes the union of the animations' rects, and places the two arrow
 * buttons just outside that area. Their click delegates only change mCurrAnim, and DrawActive
 * draws the animation at that index and then sets each arrow inactive and tinted when mCurrAnim is
 * at its end of the array.
 */
using UnityEngine;

public class GUIMyControls : GUIMyElement
{
    /// <summary>
    /// Index order is the paging order; mCurrAnim indexes into it.
    /// </summary>
    public GUIMyControlsAnim[] mAnimArray;

    int mCurrAnim = 0;
    GUIMyButton mBtnLeft, mBtnRight;

    public GUIMyControls()
        : base(new Rect(), string.Empty, true)
    {
        //setup anim array
        mAnimArray = new GUIMyControlsAnim[4];
        // Each static property builds a new GUIMyControlsAnim whenever it is read, so every
        // GUIMyControls owns separate instances with their own timers.
        mAnimArray[0] = MOVEMENT_ANIM;
        mAnimArray[1] = AIR_TRICK_ANIM;
        mAnimArray[2] = SLIDE_TRICK_ANIM;
        mAnimArray[3] = GRAB_ANIM;

        //calc bounding box
        Rect tUnionRect = new Rect(400, 225, 0, 0);
        // The union starts as the zero-size rect at (400, 225), so that point always lies inside
        // the result even if the animations sit elsewhere.
        for (int i = 0; i < mAnimArray.Length; i++)
        {
            tUnionRect.xMin = Mathf.Min(tUnionRect.xMin, mAnimArray[i].rect.xMin);
            tUnionRect.yMin = Mathf.Min(tUnionRect.yMin, mAnimArray[i].rect.yMin);
            tUnionRect.xMax = Mathf.Max(tUnionRect.xMax, mAnimArray[i].rect.xMax);
            tUnionRect.yMax = Mathf.Max(tUnionRect.yMax, mAnimArray[i].rect.yMax);
        }

        // Its x equals the union's xMax plus 10, and its top is at the union's vertical center.
        Rect tSubRectRight = new Rect(tUnionRect.center.x + (tUnionRect.width * 0.5f) + 10, tUnionRect.center.y, GUIConst.CONTROLS_LR_BTN_SIZE, GUIConst.CONTROLS_LR_BTN_SIZE);
        mBtnRight = new GUIMyButton(tSubRectRight, ">>", delegate()
        {
            mCurrAnim++;
        }, true, "ControlsRLbtn");

        Rect tSubRectLeft = new Rect(tSubRectRight);
        // Mirrors the right button: its right edge sits 10 pixels left of the union's xMin.
        tSubRectLeft.x = tUnionRect.center.x - (tUnionRect.width * 0.5f) - 10 - GUIConst.CONTROLS_LR_BTN_SIZE;
        mBtnLeft = new GUIMyButton(tSubRectLeft, "<<", delegate()
        {
            mCurrAnim--;
        }, true, "ControlsRLbtn");
    }



    /// <summary>
    /// Frames, descriptions and durations line up by index; all three arrays must be the same
    /// length because GUIMyControlsAnim indexes them together. Here a full cycle lasts about 4 ×
    /// 0.6 = 2.4 seconds.
    /// </summary>
    public static GUIMyControlsAnim MOVEMENT_ANIM
    {
        get
        {
            return new GUIMyControlsAnim(
                        "Movement",
                        new string[] { "MoveLeft", "MoveRight", "MoveForward", "MoveStop" },
                        new string[] { "ArrowPadLeft", "ArrowPadRight", "ArrowPadUp", "ArrowPadDown" },
                        new float[] { 0.6f, 0.6f, 0.6f, 0.6f });
        }
    }

    public static GUIMyControlsAnim AIR_TRICK_ANIM
    {

        get
        {
            // Thirteen entries, one for each of the thirteen images and durations below; a
            // description may join several parts with '|'.
            string[] tKeyCommands = new string[]{
                "JumpBtn",
                "JumpBtnDown",
                "ArrowPad",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPadLeft",
                "ArrowPad",
                "ArrowPad"
            };

            return new GUIMyControlsAnim(
                        "Air Trick",
                        new string[] { "Jump1", "Jump2", "Jump3", "AirSpin1", "AirSpin2", "AirSpin3", "AirSpin4", "AirSpin5", "AirSpin6", "AirSpin7", "AirSpin8", "AirSpin9", "Jump1" },
                        tKeyCommands,
                        new float[] { 0.5f, 0.5f, 0.5f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.25f });
        }
    }

    public static GUIMyControlsAnim SLIDE_TRICK_ANIM
    {
        get
        {
            // "SlideBtn|ArrowPad" splits into two parts, so those frames show two pictures side by
            // side.
            string[] tKeyCommands = new string[]{
                "SlideBtn|ArrowPad",
                "SlideBtnDown|ArrowPad",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtnDown|ArrowPadLeft",
                "SlideBtn|ArrowPad",
            };

            return new GUIMyControlsAnim(
                        "Slide Trick",
                        new string[] { "GroundSpin1", "GroundSpin2", "GroundSpin3", "GroundSpin4", "GroundSpin5", "GroundSpin6", "GroundSpin7", "GroundSpin8", "GroundSpin9", "GroundSpin10", "GroundSpin11" },
                        tKeyCommands,
                        new float[] { 0.5f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.5f });

        }
    }

    public static GUIMyControlsAnim GRAB_ANIM
    {
        get
        {
            string[] tKeyCommands = new string[]{
                "GrabBtn",
                "GrabBtnDown",
                "GrabBtnDown",
                "GrabBtnDown",
                "GrabBtn",
            };

            // The cycle lasts about 0.5 + 3 × 0.35 + 0.5 = 2.05 seconds before it wraps.
            return new GUIMyControlsAnim(
                        "Grab",
                        new string[] { "Grab1", "Grab2", "Grab3", "Grab4", "Grab5" },
                        tKeyCommands,
                        new float[] { 0.5f, 0.35f, 0.35f, 0.35f, 0.5f });

        }
    }



    public override void DrawActive(GUIBase parent)
    {
        Color tRestoreColor = GUI.color;
        mAnimArray[mCurrAnim].Draw(parent);

        // At the last index the right arrow becomes inactive and is tinted DISABLED_COLOR.
        mBtnRight.isActive = (mCurrAnim < mAnimArray.Length - 1);
        if (!mBtnRight.isActive)
        {
            GUI.color = GUIConst.DISABLED_COLOR;
        }
        mBtnRight.Draw(parent);

        mBtnLeft.isActive = (mCurrAnim > 0);
        // Both branches set GUI.color here, so the right button's disabled tint never carries over
        // to the left button.
        if (!mBtnLeft.isActive)
        {
            GUI.color = GUIConst.DISABLED_COLOR;
        }
        else
        {
            GUI.color = tRestoreColor;
        }
        mBtnLeft.Draw(parent);

        // Restores the color saved on entry so elements drawn after this panel are not tinted.
        GUI.color = tRestoreColor;
    }
}
