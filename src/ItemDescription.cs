/*
 * Holds an item's id, description, price and boosts. It builds a short description by joining each
 * boost's short label with newlines. TintColor follows the boost count unless m_color is set,
 * which nothing here changes from clear.
 */
using UnityEngine;

/// <summary>
/// Stores item data for displaying
/// </summary>
public class ItemDescription
{
  string m_id;

  string m_descr;
  string m_shortDescr;
  int m_price;

  BoostBase[] m_boosts;

  Color m_color = Color.clear;

  public ItemDescription(string pID, string pDescr, int pPrice, BoostBase[] pBoosts)
  {
    m_id = pID;
    m_descr = pDescr;
    m_price = pPrice;
    m_boosts = pBoosts;

    m_shortDescr = string.Empty;
    // pBoosts must not be null. A newline is added only after non-empty text, so labels "+2air"
    // and "" give "+2air\n".
    for (int i = 0; i < m_boosts.Length; i++)
    {
      if (m_shortDescr.Length > 0)
      {
        m_shortDescr += "\n";
      }
      m_shortDescr += m_boosts[i].ToStringShort();
    }
  }

  public string ID
  {
    get { return m_id; }
  }

  public string Description
  {
    get { return m_descr; }
  }

  public string ShortDescription
  {
    get { return m_shortDescr; }
  }

  public int Price
  {
    get { return m_price; }
  }

  public BoostBase[] Boosts
  {
    get { return m_boosts; }
  }

  public Color TintColor
  {
    get
    {
      if (m_color != Color.clear)
      {
        return m_color;
      }

      // No boosts give white, one gives green, and two or more give magenta.
      switch (Boosts.Length)
      {
        case 0:
          return Color.white;
        case 1:
          return Color.green;
        default:
          return new Color(1,0,1);
      }
    }
  }
}
