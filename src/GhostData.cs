using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class used to stored data from a ghost.
/// </summary>
public class GhostData
{
	/// <summary>
	/// Never cleared after a successful download, so later Download calls do nothing.
	/// </summary>
	private bool m_isDownloading = false;
	private bool m_isError = false;

	/// <summary>
	/// Creates a GhostData with infos. By default, the ghost isn't downloaded.
	/// </summary>
	/// <param name="pTableName">The name of the table.</param>
	/// <param name="pName">The pseudo of the player.</param>
	/// <param name="pScore">The player's highscore.</param>
	/// <param name="pPlatform">The particular platform to which the highscore belongs.</param>
	public GhostData(string pTableName, string pName, int pScore, GUIConst.Platform pPlatform)
	{
		this.TableName = pTableName;
		this.Name = pName;
		this.Score = pScore;
		this.Platform = pPlatform;
		this.ReplayData = null;
	}

	/// <summary>
	/// The table name of the ghost.
	/// </summary>
	/// <value>The table name.</value>
	public virtual string TableName { get; protected set; }

	/// <summary>
	/// The name of the player.
	/// </summary>
	/// <value>The name of the player.</value>
	public virtual string Name { get; protected set; }

	/// <summary>
	/// The score of the ghost.
	/// </summary>
	/// <value>The score.</value>
	public virtual int Score { get; protected set; }

	/// <summary>
	/// The platform of the ghost.
	/// </summary>
	/// <value>The platform.</value>
	public virtual GUIConst.Platform Platform { get; protected set; }

	/// <summary>
	/// The replay data of the ghost.
	/// </summary>
	/// <value>The replay data.</value>
	public virtual string ReplayData { get; protected set; }

	/// <summary>
	/// Gets the replay data download progress.
	/// </summary>
	/// <value>The replay data download progress.</value>
	public virtual float ReplayDataDownloadProgress
	{
		get
		{
			// Either 0 or 1; an error also counts as finished so anything waiting on progress does
			// not stall.
			return ((this.ReplayData != null || this.m_isError) ? 1f : 0f);
		}
	}

	/// <summary>
	/// Download the replay object from the server.
	/// </summary>
	/// <param name="pWorker">The worker that can be used to start a coroutine to download the replay object.</param>
	public virtual void Download(MonoBehaviour pWorker)
	{
		// Skipped while data is present or a request is already in flight.
		if (string.IsNullOrEmpty(this.ReplayData) && !this.m_isDownloading)
		{
			this.m_isDownloading = true;
			string cachedReplayData;
			// Cache key is table, name and score joined by ';': "T", "Bob", 500 gives "T;Bob;500".
			string cacheKey = this.TableName + ";" + this.Name + ";" + this.Score;
			if (GhostData.s_cachedGhosts.TryGetValue(cacheKey, out cachedReplayData))
			{
				this.ReplayData = cachedReplayData;
			}
			else
			{
				WebDatabase.GetReplay(pWorker, this.TableName, this.Name, this.Score, delegate(string pServerAnswer)
				{
					// A null answer is reported as a connection problem; any other error answer is
					// shown verbatim.
					if (WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
					{
						if (pServerAnswer == null)
						{
							UtilityGUI.ShowErrorMessage("Could not load replay!\nPlease check your internet connection!");
						}
						else
						{
							UtilityGUI.ShowErrorMessage("Sorry!\nServer error!\n" + pServerAnswer);
						}
						this.m_isError = true;
						// Clearing the flag lets a later Download call try again; progress stays
						// at 1 through m_isError.
						this.m_isDownloading = false;
					}
					else if (pServerAnswer.Length > 5)
					{
						this.ReplayData = pServerAnswer;
						GhostData.s_cachedGhosts[cacheKey] = pServerAnswer;
					}
					else
					{
						this.m_isError = true;
						this.m_isDownloading = false;
						Debug.LogError("GhostData: Download: corrupted replay data!");
					}
				});
			}
		}
	}

	/// <summary>
	/// Shared by all instances for the whole process and never emptied here.
	/// </summary>
	private static Dictionary<string, string> s_cachedGhosts = new Dictionary<string, string>();
}
