/// <summary>
/// Six player states, from Locked as 0 through LevelEnd as 5.
/// </summary>
public enum PlayerState
{
    Locked,
    Ground,
    TakeOff,
    Air,
    Dead,
    LevelEnd
}
