/*
 * Builds a popup with a background box, a headline box and a row of named buttons along the
 * bottom. Each button runs an action kept per name, which starts as Close and can be extended with
 * AddOnButtonFunction. When there is only one button, releasing Enter also triggers it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public abstract class GUIWindowPopupBtnActionBase : GUIWindowPopupBase {
  private Dictionary<string, System.Action> m_btnActions = new Dictionary<string, System.Action>();
  private Dictionary<string, GUIMyButton> m_btns = new Dictionary<string, GUIMyButton>();
  private GUIMyButton m_closeButton;
  private Rect m_rect;
  public GUIWindowPopupBtnActionBase(GUIBase parent, Rect rect, string[] buttonNames) : base(parent) {
    m_rect = rect;
    GUIMyBox box = new GUIMyBox(rect, string.Empty);
    AddElement(box);
    AddElement(box);
    box = new GUIMyBox(rect, string.Empty);
    box.AddHeadline(32, 2, 10);
    AddElement(box);
    float buttonY = rect.yMax - GUIConst.PADDING - GUIConst.BTN_HEIGHT;
    float buttonX;
    // Buttons are 145 apart and the row is centred: with one button, buttonX is the centre minus
    // half a button width; with three, the middle button sits there.
    if(buttonNames.Length % 2 == 0) {
      buttonX = 0.5f * (rect.xMin + rect.xMax - 10) - GUIConst.BTN_WIDTH_POPUP - (0.5f * buttonNames.Length - 1) * 145;
    } else {
      buttonX = 0.5f * (rect.xMin + rect.xMax - GUIConst.BTN_WIDTH_POPUP) - 0.5f * (buttonNames.Length - 1) * 145;
    }
    for(int i = 0; i < buttonNames.Length; i++) {
      string buttonName = buttonNames[i];
      var buttonRect = new Rect(buttonX + i * 145, buttonY, GUIConst.BTN_WIDTH_POPUP, GUIConst.BTN_HEIGHT);
      System.Action action = null;
      action += this.Close;
      m_btnActions.Add(buttonNames[i], action);
      // The lambda reads the dictionary at click time, so functions added later through
      // AddOnButtonFunction still run.
      GUIMyButton button = new GUIMyButton(buttonRect, buttonName, () => {
          System.Action invoke = m_btnActions[buttonName];
          if(invoke != null)
            invoke();
        });
      m_btns.Add(buttonNames[i], button);
      AddElement(button);
    }
  }
  public GUIMyButton GetButton(string buttonName) {
    return m_btns[buttonName];
  }
  public void AddOnButtonFunction(string buttonName, GUIMyButton.ButtonFunction function) {
    System.Action action = m_btnActions[buttonName];
    // Appended after Close, so the popup is already marked closed when function runs.
    action += () => {
        function();
      };
    m_btnActions[buttonName] = action;
  }
  public void AddCloseButton() {
    if(m_closeButton == null) {
      var closeButtonRect = new Rect(m_rect);
      // Square of CLOSE_BTN_SIZE in the top-right corner, then shrunk by 5 from the right and top
      // edges.
      closeButtonRect.xMin = closeButtonRect.xMax - GUIConst.CLOSE_BTN_SIZE;
      closeButtonRect.xMax -= 5;
      closeButtonRect.yMax = closeButtonRect.yMin + GUIConst.CLOSE_BTN_SIZE;
      closeButtonRect.yMin += 5;
      m_closeButton = new GUIMyButton(closeButtonRect, string.Empty, Close, true, "CloseButton");
      AddElement(m_closeButton);
    }
  }
  /// <summary>
  /// Static and shared by all such popups, so one Enter release fires the button of at most one
  /// popup per frame.
  /// </summary>
  private static int s_keyPressedFrameNum = -1;
  public override void Update() {
    base.Update();
    if(this.m_btnActions.Count == 1 && IsEnabled) {
      bool isPressed = Input.GetKeyUp(KeyCode.Return) && !(s_keyPressedFrameNum == Time.frameCount);
      if(isPressed) {
        s_keyPressedFrameNum = Time.frameCount;
        // With a single entry, the first value is that button's action.
        var enumerator = m_btnActions.Values.GetEnumerator();
  			enumerator.MoveNext();
        enumerator.Current();
        if(m_parent.audio != null)
          m_parent.audio.PlayOneShot(GUIConst.Sounds.BTN_CLICK, 0.5f);
      }
    }
  }
}
