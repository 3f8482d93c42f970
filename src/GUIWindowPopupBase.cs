/*
 * Adds a closed flag that the owning window checks on its next Draw to release the popup;
 * CancelClose undoes a Close before that happens.
 */
using UnityEngine;


public abstract class GUIWindowPopupBase : GUIWindowBase {
  protected bool m_isClosed;

  public GUIWindowPopupBase(GUIBase parent)
    : base(parent) {
  }

  public virtual void Close() {
    this.m_isClosed = true;
  }

  public bool IsClosed {
    get {
      return this.m_isClosed;
    }
  }

  public void CancelClose() {
    if(m_isClosed) {
      m_isClosed = false;
    } else {
      UnityEngine.Debug.LogError("GUIWindowPopupBase: CancelClose: popup was not closed!");
    }
  }
}
