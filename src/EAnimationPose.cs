/// <summary>
/// Animation poses; MAX equals 11, the count of poses before it.
/// </summary>
public enum EAnimationPose
{
	UNDEFINED,
	RIDE,
	BOMB,
	JUMP_NORMAL,
	JUMP_SWITCH,
	AIR,
	LAND,
	UNSAFE,
	
	NOSE_GRAB,
	TAIL_GRAB,
	MELON_GRAB,
	
	MAX
}
