/*
 * Draws a GUIMyContainer's elements inside a Unity scroll view. The scroll position is kept in
 * m_scrollPos between frames.
 */
using UnityEngine;

public class GUIMyScrollView : GUIMyElementBase
{
    public Rect m_rect;
    public Rect m_viewRect;

    private GUIMyContainer m_elements = new GUIMyContainer();
    public Vector2 m_scrollPos;

    public GUIMyScrollView(Rect pRect, Rect pViewRect)
    {
        m_rect = pRect;
        m_viewRect = pViewRect;
        m_scrollPos = Vector2.zero;
    }

    public void Add(GUIMyElementBase element)
    {
        m_elements.Add(element);
    }

    public override void Draw(GUIBase parent)
    {
        // BeginScrollView must be matched by EndScrollView in the same pass, so the elements are
        // drawn between the two.
        m_scrollPos = GUI.BeginScrollView(m_rect, m_scrollPos, m_viewRect);

        m_elements.Draw(parent);

        GUI.EndScrollView();
    }

}
