using UnityEngine;

/// <summary>
/// Camera that follows its target.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public enum State { Follow, ReplayCinematic }

    public static CameraFollow Instance;

    public Transform target;
    public State cameraState = State.Follow;

    void Awake()
    {
        Instance = this;
    }
}
