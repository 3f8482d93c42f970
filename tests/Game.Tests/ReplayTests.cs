using System.Linq;
using UnityEngine;
using Xunit;

public class ReplayTests : AccountTest
{
    // The built-in ghost of a mission (index), as the mission hands it to UtilityGhost at the
    // level start; the menu clears the forced ghost again.
    private static string BuiltInGhost(int pMissionIndex)
    {
        GUIMissionDatabase.Instance.GetMissions()[pMissionIndex].StartLevel();
        return UtilityGhost.SelectedGhostData;
    }

    /// <summary>Logged in with a profile of the cloud that has the first missions done, then Play.</summary>
    private static void PlayOnline(string pName, int pMissionsDone)
    {
        CloudProfile(pName, "pw", MissionsDone(i => i < pMissionsDone));
        LogIn(pName, "pw");
        Click("Play");
    }

    /// <summary>Flacht in free play from the Play window's first button, ridden to the finish.</summary>
    private static void RideFlachtToTheFinish()
    {
        Engine.Click(250, 118);
        Click("Continue");
        Engine.Wait(2f);
        Engine.Touch("Player", "Finish");
        Engine.Wait(0.5f);
    }

    /// <summary>
    /// A player "rival" with a score and a replay (mission 3's built-in ghost) in Flacht's trick
    /// table; then "rider", logged in, rides Flacht to the finish and continues to the highscores.
    /// </summary>
    private void RivalOnTheServerThenRideFlacht()
    {
        string ramp = BuiltInGhost(2);
        StartGame();
        SignUp("rival", "pw");
        UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
        WebDatabase.SubmitScore(worker, 2500, "FlachtTrick", delegate(string answer) { });
        WebDatabase.SubmitReplay(worker, "FlachtTrick", ramp, 2500, delegate(string answer) { Assert.Equal("OK", answer); });
        Engine.Wait(0.5f);
        LogOut();
        PlayOnline("rider", 1);
        RideFlachtToTheFinish();
        Click("Continue");
        Engine.Wait(0.5f);
    }

    private static GameObject ReplayModel()
    {
        return GameObject.Find("PlayerReplayWorker").transform.GetChild(0).gameObject;
    }

    [Fact]
    public void WatchYourOwnReplayFromTheLevelEndPopup()
    {
        ReachMain();
        Click("Play");
        Click("Continue"); // the control mode: mission 1 starts
        Engine.Wait(4f);
        Click("Continue");
        Engine.Wait(2f);
        Engine.Touch("Player", "Finish");
        Engine.Wait(0.5f);

        Click("Watch Replay");
        Assert.True(IsDrawn("Exit Replay"), GUI.Describe());
        Engine.Wait(0.3f);
        Click("Pause");
        Vector3 paused = ReplayModel().transform.position;
        Engine.Wait(0.5f);
        Assert.Equal(paused, ReplayModel().transform.position);
        Click("Play");
        Engine.Wait(0.3f);
        Assert.NotEqual(paused, ReplayModel().transform.position);
        Click("Exit Replay");
        Assert.False(PlayerReplay.IsPlaying);
        Assert.True(IsDrawn("Watch Replay"));
        Assert.Null(GameObject.Find("PlayerReplayWorker"));
    }

    [Fact]
    public void ANewRaceRecordUploadsItsReplay()
    {
        StartGame();
        PlayOnline("rider", 1);
        Engine.Click(390, 118); // Lausanne, mission 2
        Click("Continue");
        Engine.Wait(4f);
        Click("Continue");
        Engine.Wait(3f);
        Engine.Touch("Player", "Finish");
        Engine.Wait(1f);
        Assert.True(IsDrawnContaining("NEW RECORD"), GUI.Describe());

        // the upload cleared the downloaded list: the next request brings the new replay
        GUILevelBase level = (GUILevelBase)Object.FindObjectOfType(typeof(GUILevelBase));
        UtilityGhost.RequestGhostData(level, null);
        Engine.Wait(0.3f);
        GhostData mine = UtilityGhost.AvailableGhosts.Single(g => g.Name == "rider");
        Assert.True(mine.Score > 0);
        mine.Download(level);
        Engine.Wait(0.3f);
        PlayerReplayWorker worker = new GameObject("GhostReplay").AddComponent<PlayerReplayWorker>();
        worker.Init(mine.ReplayData);
        Assert.Equal(DatabaseDeprecated.Instance.CharacterGeneratorConfigString + new PlayerInventory().EquippedItemsString, worker.ModelString);
    }

    [Fact]
    public void RaceTheLocalBestThenSetAServerGhost()
    {
        RivalOnTheServerThenRideFlacht();
        Click("Restart Level");
        Engine.Wait(1f);
        Assert.True(IsDrawn("you\n0"), GUI.Describe());

        Click("Set Ghost");
        Engine.Wait(0.3f);
        Assert.True(IsDrawn("you - 0") && IsDrawn("rival - 2500"), GUI.Describe());
        Click("Select");
        Assert.True(IsDrawn("Downloading"));
        Engine.Wait(0.3f);
        Click("Continue");
        Engine.Wait(0.5f);
        Assert.True(IsDrawn("rival\n2500"), GUI.Describe());
        Assert.False(IsDrawn("you\n0"));
    }

    [Fact]
    public void MissionThreeRacesItsBuiltInGhost()
    {
        foreach (DatabaseDeprecated.Variable done in MissionsDone(i => i < 2))
        {
            DatabaseDeprecated.Instance.SetBool(done, true);
        }
        ReachMain();
        Click("Play");
        Engine.Click(530, 118); // Flacht, mission 3
        Click("Continue");
        Engine.Wait(4f);
        Click("Continue");
        Engine.Wait(0.5f);

        Assert.True(IsDrawn("jump on ramp\n2500"), GUI.Describe());
        Assert.False(IsDrawn("Set Ghost"));
        Transform ghost = GameObject.Find("GhostReplay").transform.GetChild(0);
        Vector3 start = ghost.position;
        Engine.Wait(1f);
        Assert.NotEqual(start, ghost.position);
    }

    [Fact]
    public void WatchAnotherPlayersReplayFromTheHighscores()
    {
        RivalOnTheServerThenRideFlacht();
        Click("24h");

        Click("Replay");
        Assert.True(IsDrawn("Loading..."), GUI.Describe());
        Engine.Wait(0.3f);
        Assert.True(PlayerReplay.IsPlaying);
        Assert.True(IsDrawn("Exit Replay"), GUI.Describe());
        Assert.StartsWith("female|", GameObject.Find("PlayerReplayWorker").GetComponent<PlayerReplayWorker>().ModelString);
        Click("Exit Replay");
        Assert.True(IsDrawn("Replay"));
    }
}
