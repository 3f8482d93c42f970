/// <summary>
/// Class that will represent the replay of a forced ghost.
/// </summary>
public class ForcedGhostData : GhostData
{
    /// <summary>
    /// Creates a forced ghost with information.
    /// </summary>
    /// <param name="pTableName">Name of the table.</param>
    /// <param name="pName">Name of the User.</param>
    /// <param name="pScore">Score of the User.</param>
    /// <param name="pPlatform">Platform of the User.</param>

    public ForcedGhostData(string pTableName, string pName, int pScore, GUIConst.Platform pPlatform) : base(pTableName, pName, pScore, pPlatform)
    {
    }

    /// <summary>
    /// Forces the ghost to replay a particularly chosen data.
    /// </summary>
    /// <param name="pReplayData">Data that the ghost will use to replay.</param>
    public void Force(string pReplayData)
    {
        // Non-empty data makes progress report 1 and makes Download skip the cache and server;
        // null or empty leaves fetching possible.
        this.ReplayData = pReplayData;
    }
}
