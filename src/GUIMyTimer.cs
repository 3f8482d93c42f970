/*
 * A GUI box whose text is a formatted time and whose style name follows its State. Setting
 * TimerState re-picks the style, while SetTime changes only the text.
 */
using UnityEngine;

public class GUIMyTimer : GUIMyBox
{
  public enum State
  {
    RED,
    YELLOW,
    NORMAL,
    FINISHED,
    TIME_OUT
  }

  State m_state = State.NORMAL;

  public GUIMyTimer(Rect rect, float currTime) : base(rect, UtilityGUI.GetTimeString(currTime))
  {
    // The initial NORMAL state never passes through the setter, so the style is set here.
    style = getStyle();
  }

  public State TimerState
  {
    get
    {
      return m_state;
    }
    set
    {
      m_state = value;
      style = getStyle();
    }
  }

  public void SetTime(float currTime) 
  { 
    text = UtilityGUI.GetTimeString(currTime); 
  }

  string getStyle()
  {
    switch (m_state)
    {
      case State.RED:
        return "TimerRed";
      case State.YELLOW:
        return "TimerYellow";
      case State.FINISHED:
        return "TimerFinished";
      case State.TIME_OUT:
        return "TimerTimeOut";
      default: 
        // NORMAL and any unlisted state use the plain style.
        return "Timer";
    }
  }
}
