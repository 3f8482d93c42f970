/// <summary>
/// Four boost kinds, numbered 0 to 3 in declaration order.
/// </summary>
public enum BoostType
{
	AIR_SPIN,
	GROUND_SPIN__GRIP,
	JUMP_POWER,
	SPEED
}
