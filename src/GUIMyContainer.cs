/*
 * Holds an ordered list of elements and draws them in insertion order, so later elements are drawn
 * over earlier ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIMyContainer : GUIMyElementBase
{
    private List<GUIMyElementBase> m_elements = new List<GUIMyElementBase>();

    public void Add(GUIMyElementBase element)
    {
        m_elements.Add(element);
    }

    /// <summary>
    /// Appends the elements in enumeration order; AddRange rejects a null sequence.
    /// </summary>
    public void Add(IEnumerable<GUIMyElementBase> element)
    {
        m_elements.AddRange(element);
    }

    public int Count
    {
        get
        {
            return m_elements.Count;
        }
    }

    /// <summary>
    /// Returns null instead of throwing for an index outside 0 to Count-1.
    /// </summary>
    public GUIMyElementBase Get(int pIndex)
    {
        if (pIndex >= 0 && pIndex < m_elements.Count)
        {
            return m_elements[pIndex];
        }
        return null;
    }

    public override void Draw(GUIBase parent)
    {
        foreach (GUIMyElementBase element in m_elements)
        {
            element.Draw(parent);
        }
    }

}
