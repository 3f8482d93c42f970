/// <summary>
/// Boosts are typed bonuses. The base class keeps the BoostType and turns its enum name into a
/// lowercase label, while subclasses supply a short label and the bonus for a queried type.
/// BoostSkill pays out its skill points, scaled by PlayerSkills.SKILL_POINT_VALUE, only when asked
/// for its own type.
/// </summary>
public abstract class BoostBase
{
  BoostType m_type;
  
  public BoostBase(BoostType pType)
  {
    m_type = pType;
  }

  public BoostType Type
  {
    get { return m_type; }
  }

  public override string ToString()
  {
    // The double underscore is replaced first so it survives as "&", e.g. GROUND_SPIN__GRIP
    // becomes "ground spin&grip".
    return m_type.ToString().Replace("__", "&").Replace("_", " ").ToLower();
  }

  public abstract string ToStringShort();
  public abstract float GetBoost(BoostType pType);


}

public class BoostSkill : BoostBase
{
  int m_sp;

  public BoostSkill(BoostType pType, int pSP) : base(pType)
  {
    m_sp = pSP;
  }

  public int SP
  {
    get { return m_sp; }
  }

  public override string ToString()
  {
    return base.ToString() + "\n+" + m_sp + "sp";
  }

  public override string ToStringShort()
  {
    switch (Type)
    {
      case BoostType.AIR_SPIN:
        return "+" + m_sp + "air";
      case BoostType.GROUND_SPIN__GRIP:
        return "+" + m_sp + "ground";
      case BoostType.JUMP_POWER:
        return "+" + m_sp + "jump";
      case BoostType.SPEED:
        return "+" + m_sp + "speed";
      // Any other boost type gets an empty short label.
      default:
        return string.Empty;
    }
  }

  public override float GetBoost(BoostType pType)
  {
    if (Type == pType)
    {
      return m_sp * PlayerSkills.SKILL_POINT_VALUE;
    }
    // Every other type yields zero, so summing GetBoost over several boosts gives the total for
    // one type.
    return 0;
  }
}
