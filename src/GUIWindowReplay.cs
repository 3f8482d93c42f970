/// <summary>
/// Shows a replay control panel with a background box, a pause/play toggle and an "Exit Replay"
/// button that stops PlayerReplay. The toggle's label starts empty. Update sets it to "Play" or
/// "Pause" only while a replay is playing.
/// </summary>
public class GUIWindowReplay : GUIWindowBase {
    private GUIMyButton m_pauseContinueBtn;

    public GUIWindowReplay(GUILevelBase parent) : base(parent) {
        Rebuild();
    }

    public override void Update() {
        base.Update();

        if (m_pauseContinueBtn != null && PlayerReplay.IsPlaying) {
            m_pauseContinueBtn.text = PlayerReplay.IsPaused ? "Play" : "Pause";
        }
    }

    public override void Rebuild() {
        ClearElements();

        float fCurrentY = 5;

        AddElement(new GUIMyBox(new UnityEngine.Rect(5, fCurrentY, GUIConst.LEVEL_MENU_BOX_WIDTH, 100), string.Empty));
        fCurrentY += 5;

        // The toggle reads the pause state when clicked, and Update refreshes its label
        // afterwards.
        m_pauseContinueBtn = new GUIMyButton(new UnityEngine.Rect(10, fCurrentY, 100, 40), string.Empty,
            new GUIMyButton.ButtonFunction(() => { if (PlayerReplay.IsPaused) {
                        PlayerReplay.Continue();
                    } else {
                        PlayerReplay.Pause();
                    } }));

        AddElement(m_pauseContinueBtn);

        fCurrentY += 50;

        AddElement(new GUIMyButton(new UnityEngine.Rect(10, fCurrentY, 100, 40), "Exit Replay",
            new GUIMyButton.ButtonFunction(() => { PlayerReplay.Stop(); })));
    }
}
