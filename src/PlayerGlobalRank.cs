/*
 * Reads and updates the player's global respect score through WebDatabase, and does nothing for
 * local profiles. LoadFromServer splits the answer's first ';' record on '#' and passes respect
 * and formatted rank to the callback, which never runs on a server error. Add saves the new
 * respect total locally before it submits that total.
 */
using UnityEngine;
using System;

/// <summary>
/// Functions regarding a player's global rank.
/// </summary>
public static class PlayerGlobalRank
{
	public delegate void LoadedCallback(string globalRank, string globalRespect);
	
	/// <summary>
	/// Request global rank from server.
	/// </summary>
	static public void LoadFromServer(MonoBehaviour worker, LoadedCallback callback)
	{
		if(DatabaseDeprecated.IsLocalProfile == false)
		{
			WebDatabase.GetScore(worker, WebDatabase.GlobalRankTableName, delegate(string serverAnswer)
			{
				string globalRank = "-";
				string globalRespect = "-";
				
				if(WebDatabase.ResultCodes.IsAnyError(serverAnswer) == false)
				{
					string[] records = serverAnswer.Split(';');
					string[] entries = records[0].Split('#');
					
					// Only a record of exactly ten fields is read, with respect in field 1 and
					// rank in field 9; otherwise both stay "-".
					if(entries.Length == 10)
					{
						if(WebDatabase.IsFacebookLogin) {
							WebDatabase.UpdateCachedAccountName(entries[0]);
						}
						
						globalRespect= entries[1];
						globalRank = entries[9];
					}
					
					callback(UtilityGUI.FormatRank(globalRank), globalRespect);
				}
			});
		}
	}
	
	/// <summary>
	/// Add some respect to rank.
	/// </summary>
	public static void Add(int gainedRespect)
	{	
		if(DatabaseDeprecated.IsLocalProfile == false)
		{
			// Adding 0.1 before truncating turns a stored 41.9999 into 42, not 41.
			int prevRespect = (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.RESPECT, 0.0f) + 0.1f);
			int totalRespect = prevRespect + gainedRespect;
			DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.RESPECT, totalRespect);
			
			UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
			
			WebDatabase.SubmitScore(worker, totalRespect, WebDatabase.GlobalRankTableName, delegate(string serverAnswer)
			{
				// Each submission gets its own worker, destroyed when the answer arrives, whether
				// or not it failed.
				GameObject.Destroy(worker.gameObject);
				
				if(WebDatabase.ResultCodes.IsAnyError(serverAnswer)){
					UtilityGUI.ShowErrorMessage("Could not update global ranking!\nPlease check your internet connection!");
				}
			});
		}
	}
}
