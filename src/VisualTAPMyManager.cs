using UnityEngine;

/// <summary>
/// Attach this script to the marketing NGUI menu. It manages the SDK initialization
/// </summary>
public class VisualTAPMyManager : MonoBehaviour 
{
    public VisualTAPSDKManager m_manager;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Runs from Awake so the SDK manager is configured before any Start in the scene.
    /// </summary>
    private void Init()
    {
        DontDestroyOnLoad(gameObject); // keep alive over level loads

        if(m_manager != null)
        {
            m_manager.myFallbackURL = "http://www.board-shop.example";
            m_manager.productID = "YOUR_VISUALTAP_PRODUCT_ID";
        }
        else
        {
            Debug.LogError("VisualTAPMyManager: SDK manager is not set!");
        }
    }

    /// <summary>
    /// Removes the SDK manager's object together with this one.
    /// </summary>
    private void DestroyAll()
    {
        if(m_manager != null)
        {
            Destroy(m_manager.gameObject);
        }
        Destroy(gameObject);
    }
}
