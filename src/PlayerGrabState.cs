/// <summary>
/// Two grab states, with NO_GRAB as 0 and RANDOM_GRAB as 1.
/// </summary>
public enum PlayerGrabState
{
	NO_GRAB,
	RANDOM_GRAB,
}
