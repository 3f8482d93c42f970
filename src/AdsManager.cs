using UnityEngine;

/// <summary>
/// Component that owns the ads manager and hands it the engine's calls.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public bool WasInterstitialAdShown
    {
        get { return false; }
    }

    public void OnBeforeLoadMenuLevel() { }
}
