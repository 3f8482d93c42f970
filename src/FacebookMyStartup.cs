using UnityEngine;

/// <summary>
/// Starts the Facebook SDK.
/// </summary>
public class FacebookMyStartup : MonoBehaviour
{
    public static bool IsInitCompleted { get; private set; }
}
