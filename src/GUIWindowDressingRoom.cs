/*
 * Runs the item and character-customization window around a 3D character that CharacterGenerator
 * builds from the stored config string with the equipped items appended. UI actions (item popups,
 * gender and feature arrows) only change the generator's prepared config and clear
 * usingLatestConfig. Update then regenerates the model once: from scratch when
 * newCharacterRequested is set, otherwise by passing in the existing object. It also writes the
 * config without apparel back to the database. A static pending-animation name lets equip events
 * queue a one-shot clip, which Update cross-fades on layer 1, and the camera zooms to the category
 * that was just changed.
 */
using System.Collections.Generic;
using UnityEngine;

class GUIWindowDressingRoom : GUIWindowBase
{
    /// <summary>
    /// Maps apparel categories to the clip played when an item of that category is equipped. It is
    /// static so HandleAnimationOnEquip works without an instance, and each constructor refills it.
    /// </summary>
    private static Dictionary<string, string> s_categoryToAnim = new Dictionary<string, string>();
    private const float FADE_LENGTH = 0.6f;
    private const int TYPE_WIDTH = 80;
    private CharacterGenerator generator;
    private GameObject character;
    /// <summary>
    /// False while the generator holds a config not yet applied to the model. Its default of false
    /// makes the first Update build the character.
    /// </summary>
    private bool usingLatestConfig;
    /// <summary>
    /// Clip waiting for Update to cross-fade once; null means none is pending.
    /// </summary>
    private static string s_nonLoopingAnimationToPlay = null;
    /// <summary>
    /// When true, Update destroys the character and generates a new one instead of updating it. It
    /// starts true so the first build is a full one.
    /// </summary>
    private bool newCharacterRequested = true;
    private bool m_isCharLoaded = false;

    public GUIWindowDressingRoom(GUIBase parent)
        : base(parent)
    {
        s_nonLoopingAnimationToPlay = null;
        s_categoryToAnim.Clear();
        s_categoryToAnim["top"] = "item_shirt";
        s_categoryToAnim["pants"] = "item_pants";
        s_categoryToAnim["shoes"] = "item_boots";

        PlayerInventory inventory = new PlayerInventory();
        // The config is the stored body config with the equipped-items string appended; Rebuild
        // compares against the same concatenation.
        generator = CharacterGenerator.CreateWithConfig(DatabaseDeprecated.Instance.CharacterGeneratorConfigString + inventory.EquippedItemsString);
        Rebuild();
    }

    public bool IsCharacterLoaded { get { return m_isCharLoaded; } }

    public static void HandleAnimationOnEquip(string p_equippedCategory)
    {
        string anim = null;
        // Categories with no mapped clip, such as face or hair, leave anim null, so nothing is
        // queued.
        s_categoryToAnim.TryGetValue(p_equippedCategory, out anim);
        if (anim != null)
        {
            s_nonLoopingAnimationToPlay = anim;
        }
    }

    public override void Rebuild()
    {
        base.Rebuild();
        ClearElements();

        PlayerInventory inventory = new PlayerInventory();
        // Prepares a new config only when the body config or the equipped items changed, which
        // marks the model stale for the next Update.
        if (generator.GetConfig() != DatabaseDeprecated.Instance.CharacterGeneratorConfigString + inventory.EquippedItemsString)
        {
            generator.PrepareConfig(DatabaseDeprecated.Instance.CharacterGeneratorConfigString + inventory.EquippedItemsString);
            usingLatestConfig = false;
        }

        AddWindowTitle("Items");

        float minWidth;
        float maxWidth;
        GUIConst.FBGUISkin.GetStyle("BoxWithHeading").CalcMinMaxWidth(new GUIContent("Apparel"), out minWidth, out maxWidth);
        // The box is at least 90 px wide and widens to fit the "Apparel" heading in this style.
        float boxWidth = Mathf.Max(90f, maxWidth);

        Rect itemsRect = new Rect(10f, GUIConst.MF_HEADING_TEX_RECT.yMax + 40f, boxWidth, 270f);
        AddElement(new GUIMyBox(itemsRect, "Apparel", "BoxWithHeading"));

        // Centers a 70 px icon in the box; with a 90 px box the icon starts 10 px in.
        var xPointForItemIcon = itemsRect.xMin + (boxWidth - 70f) * 0.5f;
        Vector2 topIconPos = new Vector2(xPointForItemIcon, itemsRect.yMin + 30f);
        AddItemIcon(topIconPos, "top");

        // Icons are 70 px tall with a 10 px gap, so top, pants and shoes sit 80 px apart.
        Vector2 pantsIconPos = new Vector2(xPointForItemIcon, topIconPos.y + 70f + 10f);
        AddItemIcon(pantsIconPos, "pants");
        Vector2 shoesIconPos = new Vector2(xPointForItemIcon, pantsIconPos.y + 70f + 10f);
        AddItemIcon(shoesIconPos, "shoes");

        GUIMyButton backBtn = new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Back", delegate { OnBackButtonClick(GUIWindowType.PLAY); });
        AddElement(backBtn);
    }

    public override void Update()
    {
        // Refreshed every frame so the draw code can disable buttons until a character exists.
        m_isCharLoaded = character != null;
        if (usingLatestConfig)
        {
            return;
        }
        // Set before regenerating, so one config change leads to only one regeneration.
        usingLatestConfig = true;

        // Stores the current body choices without apparel; the equipped items are appended again
        // from PlayerInventory whenever the config is rebuilt.
        DatabaseDeprecated.Instance.CharacterGeneratorConfigString = generator.GetConfigWithoutApparel();
        if (newCharacterRequested)
        {
            // Full rebuild path, taken on the first build and after a gender change, and it
            // restarts the looping idle.
            Object.Destroy(character);
            character = generator.Generate(GUIMySettings.Quality);
            character.tag = "Player";
            character.animation.Play("idle1");
            character.animation["idle1"].wrapMode = WrapMode.Loop;
            newCharacterRequested = false;
        }
        else
        {
            // Passes in the current character and keeps the returned object, re-tagging it in case
            // it is a different object.
            character = generator.Generate(character, GUIMySettings.Quality);
            character.tag = "Player";

            if (s_nonLoopingAnimationToPlay != null)
            {
                // A clip that is already playing is not restarted, but the request is cleared
                // either way.
                if (!character.animation.IsPlaying(s_nonLoopingAnimationToPlay))
                {
                    // Layer 1 takes precedence over the idle on layer 0 while the clip plays.
                    character.animation[s_nonLoopingAnimationToPlay].layer = 1;
                    character.animation.CrossFade(s_nonLoopingAnimationToPlay, FADE_LENGTH);
                }
                s_nonLoopingAnimationToPlay = null;
            }
        }
    }

    private GUIMyItemIcon AddItemIcon(Vector2 itemPos, string categoryName)
    {
        PlayerInventory inventory = new PlayerInventory();
        // The icon shows the item currently equipped in this category; a missing description
        // leaves the summary empty.
        string itemId = inventory.GetEquippedItem(categoryName);
        ItemDescription itemDescr = DatabaseHelper.GetItem(itemId);

        string itemShortSummary = string.Empty;
        if (itemDescr != null)
        {
            itemShortSummary = itemDescr.ShortDescription;
        }

        GUIMyItemIcon itemIconGUI = new GUIMyItemIcon(itemPos, itemId, itemShortSummary, null);
        // Builds a fresh inventory on each click, so it sees items equipped since the icon was
        // created.
        itemIconGUI.m_funct = () =>
        {
            PlayerInventory currentInventory = new PlayerInventory();
            string equippedItemId = currentInventory.GetEquippedItem(categoryName);

            string[] itemArr = currentInventory.GetItems(categoryName);

            // Stays -1 when the equipped item is not in the list and is passed to the popup that
            // way.
            int selectedItemIndex = -1;
            for (int i = 0; i < itemArr.Length; i++)
            {
                if (itemArr[i] == equippedItemId)
                {
                    selectedItemIndex = i;
                    break;
                }
            }

            // The dropdown is shown only with two or more items; zero or one item opens the "no
            // items" popup instead.
            if (itemArr.Length > 1)
            {
                GUIWindowItemDropDownPopup itemPopup = new GUIWindowItemDropDownPopup(m_parent, itemPos, itemArr, selectedItemIndex);
                itemPopup.Callback = delegate(string selectedItemId)
                {
                    // equip item
                    new PlayerInventory().EquipItem(categoryName, selectedItemId);

                    // show next item
                    itemIconGUI.m_iconID = selectedItemId;

                    ItemDescription selectedItemDescr = DatabaseHelper.GetItem(selectedItemId);
                    string selectedItemShortSummary = string.Empty;
                    if (selectedItemDescr != null)
                    {
                        selectedItemShortSummary = selectedItemDescr.ShortDescription;
                    }

                    itemIconGUI.m_shortSummary = selectedItemShortSummary;
                    itemIconGUI.AddTooltip();

                    // update dressingroom char
                    generator.ChangeElement(categoryName, selectedItemId);
                    // Marks the model stale so the next Update applies the changed element and
                    // plays the queued clip.
                    usingLatestConfig = false;
                    HandleAnimationOnEquip(categoryName);
                    HandleZoomCamera(categoryName);

                    // rebuild skill window because stats influenced by items might have changed
                    GUIMainMenu.Instance.RebuildWindow(GUIWindowType.SKILLS);
                };
                SetPopup(itemPopup);
            }
            else
            {
                // Shown when the category offers nothing to switch to.
                new GUIWindowPopupFail(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, "You have no items",
                    new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, "You can buy some in the shop!", "PopupTextBigFail"), new string[] { "Ok" });
            }
        };
        itemIconGUI.AddTooltip();
        AddElement(itemIconGUI);
        return itemIconGUI;
    }

    public override void Draw()
    {
        base.Draw();
        // The rotation buttons are drawn after the base window every frame.
        DrawRotationGUI();
    }

    public override void Destroy()
    {
        base.Destroy();
        // The generated character is a scene object, so it is destroyed together with the window.
        Object.Destroy(character);
    }

    /// <summary>
    /// Draws the character GUI.
    /// </summary>
    public void DrawCharacterSelection()
    {
        // GUI.enabled is saved and restored so that disabling these controls until the character
        // loads does not carry over to later GUI code.
        bool prevEnable = GUI.enabled;
        GUI.enabled = m_isCharLoaded;

        Rect headingRect = new Rect(GUIConst.MF_HEADING_TEX_RECT);
        // Starts 10 px below the heading texture with a fixed height of 40 px and width of 225 px.
        headingRect.yMin = headingRect.yMax + 10f;
        headingRect.height = 40f;
        headingRect.width = 225f;
        GUI.Box(headingRect, "Customize your character");

        // Each row is a 40 px left button, a 5 px gap, a 135 px label, a 5 px gap and a 40 px
        // right button.
        Rect lButtonRect = new Rect(headingRect);
        lButtonRect.y = lButtonRect.yMax + 10f;
        lButtonRect.width = 40f;

        Rect boxRect = new Rect(lButtonRect);
        boxRect.x = boxRect.xMax + 5f;
        boxRect.width = 135f;

        Rect rButtonRect = new Rect(boxRect);
        rButtonRect.x = rButtonRect.xMax + 5f;
        rButtonRect.width = lButtonRect.width;

        if (GUI.Button(lButtonRect, "<"))
        {
            ChangeGender(false);
            HandleZoomCamera("gender");
        }

        GUI.Box(boxRect, "Gender");

        if (GUI.Button(rButtonRect, ">"))
        {
            ChangeGender(true);
            HandleZoomCamera("gender");
        }

        // Each row moves down by the 40 px row height plus 10 px.
        lButtonRect.y = lButtonRect.yMax + 10f;
        boxRect.y = lButtonRect.y;
        rButtonRect.y = lButtonRect.y;
        AddCategory("face", "Head", null, lButtonRect, boxRect, rButtonRect);

        lButtonRect.y = lButtonRect.yMax + 10f;
        boxRect.y = lButtonRect.y;
        rButtonRect.y = lButtonRect.y;
        AddCategory("eyes", "Eyes", null, lButtonRect, boxRect, rButtonRect);

        lButtonRect.y = lButtonRect.yMax + 10f;
        boxRect.y = lButtonRect.y;
        rButtonRect.y = lButtonRect.y;
        AddCategory("hair", "Hair", null, lButtonRect, boxRect, rButtonRect);

        boxRect.y += boxRect.height + 10f;
        DrawRotationGUI();
        GUI.enabled = prevEnable;
    }

    /// <summary>
    /// Face, eyes, hair and any unlisted category fall through to the face zoom; gender returns to
    /// the default view.
    /// </summary>
    private void HandleZoomCamera(string pZoomCat)
    {
        if (pZoomCat == "top")
        {
            MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_TOP);
        }
        else if (pZoomCat == "pants")
        {
            MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_PANTS);
        }
        else if (pZoomCat == "shoes")
        {
            MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_SHOES);
        }
        else  if (pZoomCat == "gender")
        {
            MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_DEFAULT);
        }
        else
        {
            MainMenuCamera.Instance.SetState(MainMenuCamera.State.STATE_ZOOM_FACE);
        }
    }

    private void DrawRotationGUI()
    {
        // Disabled until a character exists, since both buttons rotate the character's transform.
        GUI.enabled = m_isCharLoaded;

        // The label spans 332.5 to 467.5, so its centre is at x = 400.
        Rect textRect = new Rect(332.5f, 400f, 135f, 40f);
        Rect lButtonRect = new Rect(textRect);
        // Moving xMin left by 45 keeps xMax, and setting the width to 40 then gives 287.5 to
        // 327.5, 5 px left of the label.
        lButtonRect.xMin -= 40f + 5f;
        lButtonRect.width = 40f;

        Rect rButtonRect = new Rect(textRect);
        // xMin becomes 472.5 and the width is then set to 40, giving 472.5 to 512.5, 5 px right of
        // the label.
        rButtonRect.xMin = rButtonRect.xMax + 5f;
        rButtonRect.width = 40f;

        if (GUI.Button(lButtonRect, "<"))
        {
            // Each click turns the model 20 degrees about the vertical axis.
            character.transform.localEulerAngles += 20f * Vector3.up;
        }

        GUI.Box(textRect, "Rotation");

        if (GUI.Button(rButtonRect, ">"))
        {
            character.transform.localEulerAngles -= 20f * Vector3.up;
        }
    }

    private void AddCategory(string category, string displayName, string anim, Rect leftBtnRect, Rect boxRect, Rect rightBtnRect)
    {
        if (GUI.Button(leftBtnRect, "<"))
        {
            ChangeElement(category, false, anim);
            HandleZoomCamera(category);
        }

        GUI.Box(boxRect, displayName);

        if (GUI.Button(rightBtnRect, ">"))
        {
            ChangeElement(category, true, anim);
            HandleZoomCamera(category);
        }
    }

    /// <summary>
    /// Swaps in the other gender's fixed base config and resets the inventory, then asks for a full
    /// rebuild because the whole model changes.
    /// </summary>
    private void ChangeGender(bool next)
    {
        if (DatabaseHelper.IsFemale)
        {
            DatabaseDeprecated.Instance.CharacterGeneratorConfigString = "male|eyes|male_eyes_brown|face|male_face-1|hair|male_hair-1_brown";
        }
        else
        {
            DatabaseDeprecated.Instance.CharacterGeneratorConfigString = "female|eyes|female_eyes_brown|face|female_face-1|hair|female_hair-1_brown";
        }

        PlayerInventory inventory = new PlayerInventory();
        // The reset comes before PrepareConfig so that the appended equipped-items string reflects
        // the reset inventory.
        inventory.Reset();

        generator.PrepareConfig(DatabaseDeprecated.Instance.CharacterGeneratorConfigString + inventory.EquippedItemsString);
        usingLatestConfig = false;
        newCharacterRequested = true;
    }

    /// <summary>
    /// Steps the category to the next or previous option and marks the model stale for Update.
    /// </summary>
    private void ChangeElement(string category, bool next, string anim)
    {
        generator.ChangeElement(category, next);
        usingLatestConfig = false;

        if (!character.animation.IsPlaying(anim))
        {
            s_nonLoopingAnimationToPlay = anim;
        }
    }
}
