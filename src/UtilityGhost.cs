/*
 * Static per-level state for ghost replays. It holds a list of available ghosts, whose first entry
 * is the player's own ghost once a level has loaded or a list has been downloaded, a selected
 * index into that list, and an optional forced ghost that overrides the selection in every
 * Selected* property. OnReplayableLevelLoaded rebuilds the list when a different level loads.
 * RequestGhostData downloads from the server at most once per level, and OnMainMenuLoaded or
 * ResetDownloadedList clear that guard. The server table name comes from the scene's GUILevelBase,
 * which is found once and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UtilityGhost
{
    /// <summary>
    /// Cache for GetHighscoresTableName, filled on first use.
    /// </summary>
    private static GUILevelBase s_currLevelBase = null;

    #region Fields
    /// <summary>
    /// Level for which the list was last reset, distinct from s_requestedLevel, which records the
    /// level whose list was last downloaded.
    /// </summary>
    private static string s_loadedLevel = null;
    private static string s_requestedLevel = null;
    private static int s_selectedGhostIndex = 0;
    private static GhostData[] s_availableGhosts = new GhostData[0];
    /// <summary>
    /// When set, this takes precedence over s_selectedGhostIndex in every Selected* property.
    /// </summary>
    private static GhostData s_forcedGhost = null;
    #endregion

    #region Properties
    public delegate void OnGhostDataReceived();

    public static string SelectedGhostName
    {
        get
        {
            if (s_forcedGhost != null)
            {
                return s_forcedGhost.Name; 
            }

            // If the index is out of range, for example after the list was replaced by a shorter
            // one, the properties return null or 0 instead of throwing.
            if (s_selectedGhostIndex >= 0
                && s_selectedGhostIndex < s_availableGhosts.Length)
            {
                return s_availableGhosts[s_selectedGhostIndex].Name;
            }

            return null;
        }
    }

    public static int SelectedGhostScore
    {
        get
        {
            if (s_forcedGhost != null)
            {
                return s_forcedGhost.Score;
            }

            if (s_selectedGhostIndex >= 0
                && s_selectedGhostIndex < s_availableGhosts.Length)
            {
                return s_availableGhosts[s_selectedGhostIndex].Score;
            }

            return 0;
        }
    }

    public static string SelectedGhostData
    {
        get
        {
            if (s_forcedGhost != null)
            {
                return s_forcedGhost.ReplayData;
            }

            if (s_selectedGhostIndex >= 0
                && s_selectedGhostIndex < s_availableGhosts.Length)
            {
                return s_availableGhosts[s_selectedGhostIndex].ReplayData;
            }

            return null;
        }
    }

    public static GhostData[] AvailableGhosts
    {
        get
        {
            return s_availableGhosts;
        }
    }

    public static int SelectedGhostIndex
    {
        get
        {
            return s_selectedGhostIndex;
        }

        set
        {
            // Out-of-range values are ignored silently and the previous index is kept.
            if (value >= 0 && value < s_availableGhosts.Length)
            {
                s_selectedGhostIndex = value;
            }
        }
    }

    public static bool IsForcedGhost
    {
        get
        {
            return (s_forcedGhost != null);
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns the GhostData that has the Name and Score forwarded
    /// </summary>
    /// <param name="pName">Name of the GhostData to retrieve</param>
    /// <param name="pScore">Score of the GhostData to retrieve</param>
    /// <returns></returns>
    public static GhostData GetGhost(string pName, int pScore)
    {
        for (int i = 0; i < s_availableGhosts.Length; ++i)
        {
            // A ghost must match both name and score; the first match in list order is returned.
            if (s_availableGhosts[i].Name == pName && s_availableGhosts[i].Score == pScore)
            {
                return s_availableGhosts[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Sets a GhostData as the one that must be run by the GhostReplaySystem,
    /// no matter what the SelectedGhostIndex value is.
    /// Set to NULL for resetting to the normal usage of the SelectedGhostIndex.
    /// </summary>
    /// <param name="pGhost">GhostData to force, or NULL</param>
    public static void ForceGhost(GhostData pGhost)
    {
        s_forcedGhost = pGhost;
    }

    public static void OnReplayableLevelLoaded()
    {
        // The list is reset only when the level name changes, so reloading the same level keeps a
        // downloaded list and the selection.
        if (s_loadedLevel != Application.loadedLevelName)
        {
            s_loadedLevel = Application.loadedLevelName;
            s_selectedGhostIndex = 0;
            s_availableGhosts = new GhostData[1];
            s_availableGhosts[0] = new PlayerGhostData();
        }
    }

    /// <summary>
    /// Clears the guards and selection but leaves s_availableGhosts as it is until the next level
    /// load.
    /// </summary>
    public static void OnMainMenuLoaded()
    {
        s_forcedGhost = null;
        s_loadedLevel = null;
        s_requestedLevel = null;
        s_selectedGhostIndex = 0;
    }

    public static void ResetDownloadedList()
    {
        // Clearing only the request guard makes the next RequestGhostData download again for the
        // current level.
        s_requestedLevel = null;
    }

    /// <summary>
    /// Requests the GhostData to be loaded. Note: if GhostData was already requested and downloaded,
    /// no request will be made to the server.
    /// </summary>
    /// <param name="pWorker">The MonoBehaviour doing the job</param>
    /// <param name="pCallback">Callback method after the async job is done</param>
    public static void RequestGhostData(MonoBehaviour pWorker, OnGhostDataReceived pCallback)
    {
        // The guard is set before the request completes, so a failed download is not retried for
        // this level until ResetDownloadedList or OnMainMenuLoaded runs.
        if (s_requestedLevel != Application.loadedLevelName)
        {
            s_requestedLevel = Application.loadedLevelName;
            List<GhostData> ghosts = new List<GhostData>();
            // The player's own ghost is always entry 0 of a downloaded list.
            ghosts.Add(new PlayerGhostData());
            string tableName = GetHighscoresTableName();
            WebDatabase.GetReplaysList(pWorker, tableName, delegate(String pServerAnswer)
            {

                // On error only a message is shown; s_availableGhosts is left unchanged and
                // pCallback is not invoked.
                if (WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
                {
                    if (pServerAnswer == null)
                    {
                        UtilityGUI.ShowErrorMessage("Could not load replays!\nPlease check your internet connection!");
                    }
                    else
                    {
                        UtilityGUI.ShowErrorMessage("Sorry!\nServer error!\n" + pServerAnswer);
                    }
                }
                else if (pServerAnswer.Length > 0)
                {
                    // The answer holds '#'-separated entries of name;score;platformCode, for
                    // example "a;1200;1#b;900;0".
                    string[] replayElems = pServerAnswer.Split('#');

                    for (int i = 0; i < replayElems.Length; ++i)
                    {
                        string[] replayInfo = replayElems[i].Split(';');
                        // Entries without exactly three fields are logged and skipped, but
                        // int.Parse throws if a score or platform code is not a number.
                        if (replayInfo.Length == 3)
                        {
                            GUIConst.Platform platform = GUIConst.Platform.PC; // Default platform saved, in case someone tampers with the saved data
                            int platformCode = int.Parse(replayInfo[2]);
                            if (Enum.IsDefined(typeof(GUIConst.Platform), platformCode))
                            {
                                platform = (GUIConst.Platform)platformCode;
                            }

                            ghosts.Add(new GhostData(tableName, replayInfo[0], int.Parse(replayInfo[1]), platform));
                        }
                        else
                        {
                            Debug.LogError("UtilityGhost: RequestGhostData: corrupted ghost data!");
                        }
                    }

                    // The selected index is not reset here, so it may now point at a different
                    // ghost.
                    s_availableGhosts = ghosts.ToArray();

                    if (pCallback != null)
                    {
                        pCallback();
                    }
                }
                else
                {
                    if (pCallback != null)
                    {
                        pCallback();
                    }
                }
            });

        }
        else
        {
            // When this level's list was already requested, the callback runs immediately and
            // synchronously.
            if (pCallback != null)
            {
                pCallback();
            }
        }

    }

    /// <summary>
    /// Gets the table name, which is used by the server for saving data in the table
    /// </summary>
    /// <returns></returns>
    public static string GetHighscoresTableName()
    {
        // Unity's == treats a destroyed object as null, so after a scene change the cached
        // instance is looked up again.
        if (s_currLevelBase == null)
        {
            s_currLevelBase = GameObject.FindObjectOfType(typeof(GUILevelBase)) as GUILevelBase;
        }

        if (s_currLevelBase == null)
        {
            Debug.LogError("UtilityGhost: getHighscoresTableName: Could not find an instance of the GUILevelBase class!");
            // An empty table name is returned when no GUILevelBase exists in the scene.
            return string.Empty;
        }

        return s_currLevelBase.GetHighscoresTableName();
    }

    #endregion
}
