/*
 * Draws one tile in the level selection window with a preview image, the level type, a status icon
 * and label, and a click handler. The constructor works out the lock state from the given flag and
 * from a check of the player's stored level against the level's requirement. It also sizes the
 * icon and insets the preview. DrawActive tints locked tiles dark, chooses a lock, star or check
 * icon with a matching label, shows a red "lvl<N" label when the level is too low, and calls the
 * callback only for unlocked tiles.
 */
using UnityEngine;

/// <summary>
/// Represents one level button with a preview image in the level selection window
/// </summary>
public class GUIMyLevelButton : GUIMyElement {

    private bool mIsFinished;
    private bool mIsUnlocked;
    private bool mIsLevelTooLow;
    private int mReqLevel;
    private string mLevelType;

    private ButtonFunction mFunction;

    private Rect mIconRect;
    private Rect mPreviewImageRect;

    public delegate void ButtonFunction();

    public GUIMyLevelButton(Rect pRect, string pLevelName, bool pIsFinished, bool pIsUnlocked, GUILevelCreator.GUIType pLevelType, ButtonFunction pFunction)
        : base(pRect, pLevelName, true)
    {
        this.mIsFinished = pIsFinished;
        this.mIsUnlocked = pIsUnlocked;
        if (pLevelType == GUILevelCreator.GUIType.UNDEFINED)
        {
            this.mLevelType = "mini game";
        }
        else
        {
            this.mLevelType = pLevelType.ToString().ToLower();
        }
        this.mFunction = pFunction;

        mIconRect = new Rect(rect);
        // Icon size as a share of the tile height is 0.25 for locked tiles, 0.2 for finished ones
        // and 0.175 otherwise. It uses the unlock flag as passed in, before the level check below
        // can clear it.
        mIconRect.height *= (!mIsUnlocked) ? 0.25f : (pIsFinished) ? 0.2f : 0.175f;
        mIconRect.xMin = rect.xMax - mIconRect.height;
        mIconRect.width = mIconRect.height;
        // Places the square icon in the top-right corner, 4 pixels in from the right and top.
        mIconRect.x -= 4;
        mIconRect.y += 4;

        mPreviewImageRect = new Rect(rect);
        // As with the controls image, the preview is inset by OVERLAY_IMG_BORDER on all four
        // sides.
        mPreviewImageRect.xMin += GUIConst.OVERLAY_IMG_BORDER;
        mPreviewImageRect.yMin += GUIConst.OVERLAY_IMG_BORDER;
        mPreviewImageRect.width -= GUIConst.OVERLAY_IMG_BORDER;
        mPreviewImageRect.height -= GUIConst.OVERLAY_IMG_BORDER;

        mReqLevel = GUIConst.Levels.GetLevelRequirement(pLevelName);
        // The 0.01 margin lets a stored float just below a whole number pass. For example, a level
        // of 2.995 meets a requirement of 3, while a level of 2 does not, which locks the tile.
        if (DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.LEVEL, 0) + 0.01f < this.mReqLevel)
        {
            mIsLevelTooLow = true;
            mIsUnlocked = false;
        }
    }

    /// <summary>
    /// Dark grey used in place of the element color when drawing locked tiles.
    /// </summary>
    private static Color LOCKED_COLOR = new Color(0.2f, 0.2f, 0.2f, 1);

    public override void DrawActive(GUIBase parent)
    {
        Color oldC = GUI.color;
        // Multiplies by the incoming GUI.color, so a parent's fade still applies to the tile.
        Color elementColor = ((mIsUnlocked) ? this.color : LOCKED_COLOR) * oldC;
        GUI.color = elementColor;

        //Preview Image
        Texture2D texture = (Texture2D) Resources.Load("Textures/Level Preview/" + this.text + "0");
        if (texture != null)
        {
            GUI.DrawTexture(mPreviewImageRect, texture, ScaleMode.ScaleAndCrop);
        }
        GUI.Box(rect, string.Empty, "ControlsImgOverlay");

        HelperGUIMyElements.DrawOutlinedLabel(rect, mLevelType, "LevelType");

        GUI.color = oldC;

        //overlay icon
        if (!mIsUnlocked)
        {
            // Locked tiles show only the lock, with no status label.
            GUI.DrawTexture(mIconRect, GUIConst.Textures.MF_ICON_LOCK);
        }
        else if (!mIsFinished)
        {
            GUI.DrawTexture(HelperGUIMyElements.AnimateRect(mIconRect), GUIConst.Textures.MF_ICON_STAR);
            HelperGUIMyElements.DrawOutlinedLabel(rect, "mission", "LevelMission");
        }
        else
        {
            GUI.DrawTexture(mIconRect, GUIConst.Textures.MF_ICON_CHECK);
            HelperGUIMyElements.DrawOutlinedLabel(rect, "free play", "LevelFreePlay");
        }

        //draw small label in case of lvl to low
        GUI.color = oldC * Color.red;
        if (mIsLevelTooLow)
        {
            GUI.Label(rect, "lvl<" + mReqLevel, "LeftSkillPointsBtn");
        }

        GUI.color = oldC;

        //button 
        if (mIsUnlocked && UtilityGUI.GUISoundButton(rect, string.Empty, parent.audio, GUIStyle.none))
        {
            if (mFunction != null)
            {
                mFunction();
            }
        }
    }


}
