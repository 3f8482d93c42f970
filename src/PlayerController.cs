using UnityEngine;

/// <summary>
/// The rider.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static string GameOverMessage = null;

    public Vector3 BordUpVector
    {
        get { return transform.up; }
    }
}
