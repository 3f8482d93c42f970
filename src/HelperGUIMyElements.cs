/*
 * Static GUI helpers: one makes a rect pulse, and one draws text with a dark outline.
 */
using UnityEngine;

public static class HelperGUIMyElements
{
  public static Rect AnimateRect(Rect pRect)
  {
    // Uses 150 steps per second wrapped to 0–0.99 and folded to 0–0.5, then scaled to 0–5 px per
    // side. The rect grows by up to 10 px and back every 0.67 s.
    float bitTime = (int)(Time.realtimeSinceStartup * 150) % 100 * 0.01f;
    if (bitTime > 0.5f)
    {
      bitTime = 1 - bitTime;
    }
    bitTime *= 10;

    Rect result = new Rect(pRect);
    result.xMin -= bitTime;
    result.yMin -= bitTime;

    result.xMax += bitTime;
    result.yMax += bitTime;
    
    return result;
  }

  public static void DrawOutlinedLabel(Rect pRect, string pText, string pStyle)
  {
    Color myColor = GUI.color;

    // Black keeps the current alpha and is drawn offset by +1 and −1 px, then the text is drawn in
    // the original colour on top.
    GUI.color = Color.black * myColor;
    Rect rect = new Rect(pRect);
    rect.x += 1; rect.y += 1;
    GUI.Label(rect, pText, pStyle);
    rect.x -= 2; rect.y -= 2;
    GUI.Label(rect, pText, pStyle);
    GUI.color = myColor;
    GUI.Label(pRect, pText, pStyle);
  }
}
