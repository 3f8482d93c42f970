/*
 * Holds a window's GUI elements and draws them through the parent GUIBase, with at most one popup
 * window on top. While a popup is set, Draw greys out and disables the window's own elements and
 * then draws the popup. Once the popup reports closed, it is dropped and OnPopupClose fires.
 * Helper methods build buttons with lock or star icons and hand out stacked button rects from a
 * counter that ClearElements resets.
 */
using System;
using UnityEngine;

public abstract class GUIWindowBase  {
  protected System.Collections.Generic.List<GUIMyElementBase> m_elements = new System.Collections.Generic.List<GUIMyElementBase>();
  protected GUIBase m_parent;
  private GUIWindowPopupBase m_popup;
  public GUIWindowBase(GUIBase parent) {
    this.m_parent = parent;
  }

  protected int m_nextButtonRectIndex;
  protected bool m_isEnabled = true;

  public bool IsEnabled {
    get {
      return this.m_isEnabled;
    }
    set {
      this.m_isEnabled = value;
    }
  }

  public bool IsPopupDrawn {
    get {
      return this.m_popup != null;
    }
  }

  public GUIWindowPopupBase Popup {
    get {
      return this.m_popup;
    }
  }

  /// <summary>
  /// Replacing an existing popup fires OnPopupClose for the old one, whether or not it had closed;
  /// if it was still open, a warning is also logged.
  /// </summary>
  public void SetPopup(GUIWindowPopupBase popup) {
    if(this.m_popup != null) {
      if(!this.m_popup.IsClosed) {
        UnityEngine.Debug.LogWarning("GUIWindowBase: SetPopup: popup was already set and was still open! " + this.m_popup.GetType().FullName);
      }
      if(this.OnPopupClose != null) {
        this.OnPopupClose();
      }
    }
    this.m_popup = popup;
  }

  public Action OnPopupClose { get; set; }

  public void AddWindowTitle(string title) {
    this.AddElement(new GUIMyBox(GUIConst.MF_WINDOW_TITLE_RECT, title, "WindowTitle"));
  }

  public void AddElement(GUIMyElementBase element) {
    this.m_elements.Add(element);
  }

  public void RemoveElement(GUIMyElementBase element) {
    this.m_elements.Remove(element);
  }

  /// <summary>
  /// If oldElement is not in the list, index stays 0 and the first element is the one replaced.
  /// </summary>
  public void ReplaceElement(GUIMyElementBase oldElement, GUIMyElementBase newElement) {
    int index = 0;
    if(this.m_elements.Contains(oldElement)) {
      index = this.m_elements.IndexOf(oldElement);
    }
    this.m_elements.RemoveAt(index);
    this.m_elements.Insert(index, newElement);
  }

  public GUIMyIcon AddElementWithIcon(GUIMyElement element, Texture2D iconTexture, bool isIconAnimated) {
    this.m_elements.Add(element);
    GUIMyIcon icon = this.GetIcon(element.rect, element.isActive, iconTexture, isIconAnimated);
    if(icon != null) {
      this.m_elements.Add(icon);
    }
    return icon;
  }

  /// <summary>
  /// Places a square icon, half the element's height, against the element's right edge at its top;
  /// e.g. pRect (0,0,200,60) gives (170,0,30,30). Without a texture it returns null, so callers add
  /// no icon.
  /// </summary>
  public GUIMyIcon GetIcon(Rect pRect, bool pIsActive, Texture2D iconTexture, bool isIconAnimated) {
    if(iconTexture != null) {
      Rect buttonRect = new Rect(pRect);
      buttonRect.height *= 0.5f;
      buttonRect.xMin = pRect.xMax - buttonRect.height;
      buttonRect.width = buttonRect.height;
      return new GUIMyIcon(buttonRect, iconTexture, isIconAnimated) {
        isActive = pIsActive
      };
    }
    return null;
  }

  public void AddButtonWithLockIcon(GUIMyElement element, bool isUnlocked) {
    if(isUnlocked) {
      this.AddElement(element);
    } else {
      element.isActive = false;
      this.AddElementWithIcon(element, GUIConst.Textures.MF_ICON_LOCK, false);
    }
  }

  /// <summary>
  /// Locked buttons get a lock icon and are inactive; unlocked but not yet visited ones get an
  /// animated star. A click marks the variable visited and rebuilds the given window, so the star
  /// goes away, and then runs pFunction.
  /// </summary>
  public void AddUnlockableButton(Rect pRect, string pName, GUIMyButton.ButtonFunction pFunction, bool isUnlocked, DatabaseDeprecated.Variable isVisitedVariable, GUIWindowType pWindowToRebuild) {
    bool isStar = false;
    Texture2D icon = null;
    if(!isUnlocked) {
      icon = GUIConst.Textures.MF_ICON_LOCK;
    } else if(!DatabaseDeprecated.Instance.GetBool(isVisitedVariable)) {
      icon = GUIConst.Textures.MF_ICON_STAR;
      isStar = true;
    }
    this.AddElementWithIcon(new GUIMyButton(pRect, pName, () => {
        DatabaseDeprecated.Instance.SetBool(isVisitedVariable, true);
        GUIMainMenu.Instance.RebuildWindow(pWindowToRebuild);
        pFunction();
      }, isUnlocked), icon, isStar);
  }

  /// <summary>
  /// Same icon choice, but the visited flag is passed in and a click only runs pFunction.
  /// </summary>
  public void AddUnlockableButton(Rect pRect, string pName, GUIMyButton.ButtonFunction pFunction, bool isUnlocked, bool isVisited) {
    bool isStar = false;
    Texture2D icon = null;
    if(!isUnlocked) {
      icon = GUIConst.Textures.MF_ICON_LOCK;
    } else if(!isVisited) {
      icon = GUIConst.Textures.MF_ICON_STAR;
      isStar = true;
    }
    this.AddElementWithIcon(new GUIMyButton(pRect, pName, pFunction, isUnlocked), icon, isStar);
  }

  public void ClearElements() {
    this.m_elements.Clear();
    // Reset so that GetNextButtonRect starts again from the first slot when the window is rebuilt.
    this.m_nextButtonRectIndex = 0;
  }

  public virtual void Update() {
    if(this.m_popup != null) {
      this.m_popup.Update();
    }
  }

  public virtual void Draw() {
    bool guiEnabled = GUI.enabled;
    // Own elements draw disabled while the window is disabled, while a popup is shown, or when the
    // caller had already disabled GUI.
    GUI.enabled = (this.m_isEnabled == true && this.m_popup == null && guiEnabled == true);
    System.Collections.Generic.List<GUIMyElementBase>.Enumerator enumerator = this.m_elements.GetEnumerator();
    Color color = GUI.color;
    if(!GUI.enabled) {
      GUI.color = GUIConst.DISABLED_COLOR;
    }
    while(enumerator.MoveNext()) {
      enumerator.Current.Draw(this.m_parent);
    }
    // Restored before the popup draws, so the popup uses the caller's enabled state and colour.
    GUI.enabled = guiEnabled;
    GUI.color = color;
    if(this.m_popup != null) {
      this.m_popup.Draw();
      // A closed popup is removed on the first Draw after it closes, and the close callback runs
      // then.
      if(this.m_popup.IsClosed) {
        this.m_popup = null;
        if(this.OnPopupClose != null) {
          this.OnPopupClose();
        }
      }
    }
  }

  public virtual void Rebuild() {
  }

  public virtual void Destroy() {
  }

  protected void OnBackButtonClick(GUIWindowType lastMenu) {
    GUIMainMenu.Instance.SetNextWindow(lastMenu);
  }

  /// <summary>
  /// Each call takes the next slot from UtilityGUI.GetButtonRect and advances the index.
  /// </summary>
  protected Rect GetNextButtonRect() {
    Rect result = UtilityGUI.GetButtonRect(this.m_nextButtonRectIndex);
    this.m_nextButtonRectIndex++;
    return result;
  }
}
