using UnityEngine;

/// <summary>
/// Moves a model along a recording.
/// </summary>
public class PlayerReplayWorker : MonoBehaviour
{
    public bool DontDestroyAfterFinish;
    public string ModelString = string.Empty;

    public void Init(string pGhostData) { }
    public void Play(GameObject pModel) { }
    public void SetTime(float pSeconds) { }
}
