using UnityEngine;

/// <summary>
/// Starts the Facebook SDK once, when the game starts (placed in the start scene). The Facebook
/// buttons of the menus stay disabled until the SDK is ready.
/// </summary>
public class FacebookMyStartup : MonoBehaviour
{
    private static bool s_isInitStarted = false;
    private static bool s_isInitCompleted = false;

    public static bool IsInitCompleted
    {
        get { return s_isInitCompleted; }
    }

    private void Awake()
    {
        if (!s_isInitStarted)
        {
            s_isInitStarted = true;
            FB.Init(OnInitComplete);
        }
    }

    private static void OnInitComplete()
    {
        s_isInitCompleted = true;
    }
}
