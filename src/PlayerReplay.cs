using UnityEngine;

/// <summary>
/// Records the rider and plays recordings back.
/// </summary>
public static class PlayerReplay
{
    public static bool IsPlaying { get { return false; } }
    public static bool IsPaused { get { return false; } }

    public static void Reset() { }
    public static void Pause() { }
    public static void Continue() { }
    public static void Stop() { }
    public static void Replay(GameObject pGhostModel) { }
    public static void ReplayGhost(string pReplayData) { }
    public static string SaveToString() { return string.Empty; }
}
