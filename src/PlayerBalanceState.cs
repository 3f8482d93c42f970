/// <summary>
/// Three balance states, numbered 0 to 2: Center, Normal and OnEdge.
/// </summary>
public enum PlayerBalanceState
{
	Center,
	Normal,
	OnEdge
}
