/*
 * Previews a level before it loads. It shows the level's title and description, switches the menu
 * camera to the TV view and asks any TV object to show the level, and offers Continue or Back to
 * Menu. A three-way game mode group (Trick, Race, Mini Game) lets the player choose trick or race
 * for ordinary levels. Continue writes that choice into GUILevelCreator.s_overrideGUIType and
 * loads the level, while Close restores the default camera and hides the TV preview.
 */
using UnityEngine;

public class GUIWindowLevelPreviewPopup : GUIWindowPopupBtnActionBase
{
    private GUIMyCheckButton mTrickModeCheckBtn;

    public GUIWindowLevelPreviewPopup(GUIBase parent, string levelName, GUILevelCreator.GUIType p_levelType, string overrideHeader, string overrideDescr, GUIMyButton.ButtonFunction p_onContinue)
        : base(parent, GUIConst.Rects.LEVEL_PREVIEW, new string[] {"Continue", "Back to Menu"})
    {
        AddElement(new GUIMyText(GUIConst.Rects.LEVEL_PREVIEW, overrideHeader == null ? levelName : overrideHeader, "PopupHead"));
        AddElement(new GUIMyText(GUIConst.Rects.LEVEL_PREVIEW, overrideDescr == null ? GUIConst.Levels.GetDescription(levelName) : overrideDescr, "PopupText"));

        // Any override text marks the level as a mission, whose mode is fixed by p_levelType.
        bool isMission = overrideHeader != null || overrideDescr != null;

        AddOnButtonFunction("Continue",
            delegate()
            {
                // p_onContinue runs before the mode override is set and before the level loads.
                if (p_onContinue != null)
                {
                    p_onContinue();
                }

                // For UNDEFINED (mini game) levels the static override is left untouched. Missions
                // use the given type, and other levels read the Trick check button, falling back
                // to RACE when it is unchecked.
                if (p_levelType != GUILevelCreator.GUIType.UNDEFINED)
                {
                    if (isMission)
                    {
                        GUILevelCreator.s_overrideGUIType = p_levelType;
                    }
                    else
                    {
                        GUILevelCreator.s_overrideGUIType = mTrickModeCheckBtn.IsChecked ? GUILevelCreator.GUIType.TRICK : GUILevelCreator.GUIType.RACE;
                    }
                }

                m_parent.LoadLevel(levelName);
            }
        );

        Rect gameModeBoxRect = new Rect(GUIConst.Rects.LEVEL_PREVIEW);
        // Setting yMin moves the top up by 150 while keeping the bottom. Cutting the height to 90
        // then leaves the box ending 60 (40 + 20) above the popup bottom.
        gameModeBoxRect.yMin = gameModeBoxRect.yMax - 90 - 40 - 20;
        gameModeBoxRect.height = 90;
        gameModeBoxRect.x += 10;
        gameModeBoxRect.width -= 20;

        AddElement(new GUIMyBox(gameModeBoxRect, "game mode:", "BoxWithHeading"));

        Rect gameModeBoxContentRect = new Rect(gameModeBoxRect);
        gameModeBoxContentRect.yMin += 30;
        gameModeBoxContentRect.xMin += 20;
        // Each check button is half the box width minus 40, and 30 tall. Trick sits top-left, Mini
        // Game top-right, and Race below Trick.
        gameModeBoxContentRect.width = gameModeBoxRect.width * 0.5f - 40;
        gameModeBoxContentRect.height = 30;
        mTrickModeCheckBtn = new GUIMyCheckButton(gameModeBoxContentRect, "Trick", null, p_levelType == GUILevelCreator.GUIType.TRICK);
        mTrickModeCheckBtn.IsNoSound = true;
        // For mini-game levels and missions, only the mode that is already checked stays active.
        // Ordinary levels keep both Trick and Race enabled, and Mini Game is enabled only for
        // UNDEFINED levels.
        if (!mTrickModeCheckBtn.IsChecked && (p_levelType == GUILevelCreator.GUIType.UNDEFINED || isMission))
        {
            mTrickModeCheckBtn.isActive = false;
        }
        
        gameModeBoxContentRect.x = gameModeBoxRect.xMax - 20 - gameModeBoxContentRect.width;
        GUIMyCheckButton miniGameModeCheckBtn = new GUIMyCheckButton(gameModeBoxContentRect, "Mini Game", null, p_levelType == GUILevelCreator.GUIType.UNDEFINED);
        miniGameModeCheckBtn.IsNoSound = true;
        if (!miniGameModeCheckBtn.IsChecked)
        {
            miniGameModeCheckBtn.isActive = false;
        }

        gameModeBoxContentRect.x = gameModeBoxRect.xMin + 20;
        gameModeBoxContentRect.y += gameModeBoxContentRect.height;
        GUIMyCheckButton raceModeCheckBtn = new GUIMyCheckButton(gameModeBoxContentRect, "Race", null, p_levelType == GUILevelCreator.GUIType.RACE);
        raceModeCheckBtn.IsNoSound = true;
        if (!raceModeCheckBtn.IsChecked && (p_levelType == GUILevelCreator.GUIType.UNDEFINED || isMission))
        {
            raceModeCheckBtn.isActive = false;
        }

        // Grouping the three buttons lets them act as one choice, so checking Trick or Race
        // switches the other off.
        GUIMyRadioButtonContainer gameModeButtonContainer = new GUIMyRadioButtonContainer();
        gameModeButtonContainer.Add(mTrickModeCheckBtn);
        gameModeButtonContainer.Add(raceModeCheckBtn   );
        gameModeButtonContainer.Add(miniGameModeCheckBtn);
        AddElement(gameModeButtonContainer);

        MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_TV);
        // The TV is looked up by type on each call, and the preview is skipped when none exists.
        TV tv = GameObject.FindObjectOfType(typeof(TV)) as TV;
        if (tv != null)
            tv.ShowLevelPreview(levelName);
    }

    public override void Close()
    {
        base.Close();

        //fixed force reset camera position
        MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_DEFAULT);

        TV tv = GameObject.FindObjectOfType(typeof(TV)) as TV;
        if (tv != null)
            tv.HideLevelPreview();
    }
}
