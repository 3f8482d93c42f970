using UnityEngine;

/// <summary>
///  This window is currently used for pausing
/// </summary>
public class GUIWindowLevel : GUIWindowBase
{
    /// <summary>
    /// Initializes a new instance of the GUIWindowLevel class.
    /// </summary>
    /// <param name="parent">The owner of the window</param>
    /// <param name="pIsSetGhostHidden">True to disable the ability to set a ghost</param>
    public GUIWindowLevel(GUILevelBase parent, bool pIsSetGhostHidden)
        : base(parent)
    {
        PlayerInput.Create();

        // The ghost button is offered only when the level can be replayed, the profile is not
        // local, and the caller did not hide it; this flag also sizes the box and decides whether
        // a third row is added.
        bool displayReplayButton = parent.IsReplayable() && !DatabaseDeprecated.IsLocalProfile && !pIsSetGhostHidden;

        float currentY = 5;
        // Each row takes 50 units, so the box is 100 high for two buttons and 150 for three.
        AddElement(new GUIMyBox(new Rect(5, currentY, GUIConst.LEVEL_MENU_BOX_WIDTH, 50 * (displayReplayButton ? 3 : 2)), string.Empty));
        currentY += 5;

        AddElement(new GUIMyButton(
            new Rect(10, currentY, 100, 40),
            "Restart Level",
            delegate() { parent.RestartLevel(); }));
        currentY += 50;

        // Return 
        AddElement(new GUIMyButton(
            new Rect(10, currentY, 100, 40),
            "Back to Menu",
            delegate() { parent.LoadMainMenu(); }));

        if (displayReplayButton)
        {
            currentY += 50;
            AddElement(new GUIMyButton(
                new Rect(10, currentY, 100, 40),
                "Set Ghost",
                () => { new GUIWindowSetGhostPopup(parent, this); }));
        }
    }

    /// <summary>
    /// Call to Draw the Level Window
    /// </summary>
    public override void Draw()
    {
        base.Draw();

        // Player input is hidden while a popup is drawn.
        if (!this.IsPopupDrawn)
            PlayerInput.Draw();
    }
}
