using UnityEngine;

/// <summary>
/// Destroys the game object after TimeToLive seconds
/// </summary>
public class AutoDestructer : MonoBehaviour
{
    public float TimeToLive = 15.0f;

    /// <summary>
    /// The countdown starts in Start, so TimeToLive only takes effect if it is set before then.
    /// </summary>
    void Start()
    {
        Destroy(gameObject, TimeToLive);
    }
}
