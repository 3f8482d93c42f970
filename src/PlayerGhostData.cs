using UnityEngine;

/// <summary>
/// Class that will represent the replay of the user.
/// </summary>
public class PlayerGhostData : GhostData
{
	/// <summary>
	/// Creates the player ghost data.
	/// </summary>
	public PlayerGhostData()
		: base(string.Empty, string.Empty, 0, GUIConst.GetPlatform())
	{
	}

	/// <summary>
	/// The name of the player.
	/// </summary>
	/// <value>The name of the player.</value>
	public override string Name
	{
		get
		{
			return "you";
		}
		// Empty setter discards the value the base constructor passes.
		protected set
		{
		}
	}

	/// <summary>
	/// The score the player.
	/// </summary>
	/// <value>The score of the player.</value>
	public override int Score
	{
		get
		{
			// Read on every access for the current highscores table, so it follows table changes
			// without a new instance.
			return DB.GetInt(DB.Vars.LocalScore(UtilityGhost.GetHighscoresTableName()), 0);
		}
		protected set
		{
		}
	}

	/// <summary>
	/// The replay data of the player.
	/// </summary>
	/// <value>The replay data of the player.</value>
	public override string ReplayData
	{
		get
		{
			// Null when no local best run is stored for the current table.
			return DB.GetString(DB.Vars.LocalReplay(UtilityGhost.GetHighscoresTableName()), null);
		}
		protected set
		{
		}
	}

	/// <summary>
	/// Gets the replay data download progress.
	/// </summary>
	/// <value>The replay data download progress.</value>
	public override float ReplayDataDownloadProgress
	{
		get
		{
			// Always finished since data is local, even when ReplayData is null.
			return 1f;
		}
	}

	/// <summary>
	/// Empty method, replay data will always be set on the client side.
	/// </summary>
	/// <param name="pWorker">Unused.</param>
	public override void Download(MonoBehaviour pWorker)
	{
	}
}
