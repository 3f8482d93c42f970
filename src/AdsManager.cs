using UnityEngine;

/// <summary>
/// Component that owns the ads manager and hands it the engine's calls. It is placed in the first
/// scene and kept over all level loads. Its presence makes this the edition with ads.
/// </summary>
public class AdsManager : MonoBehaviour
{
    private const bool IS_BANNER_ADS_IN_MENU = false;
    private const bool IS_BANNER_ADS_IN_GAME = true;
    private const string AMAZON_ID = "amazon-app-key";
    private const string AD_MOB_ID = "admob-unit-id";

    private static AdsManager s_instance = null;
    public static AdsManager Instance
    {
        get { return s_instance; }
    }

    private AD_AdsManager m_ads;
    /// <summary>
    /// Set when a level goes back to the menu: the interstitial is shown once the menu is loaded.
    /// </summary>
    private bool m_isInterstitialAdForMenu = false;

    public bool WasInterstitialAdShown
    {
        get { return m_ads.WasInterstitialAdShown; }
    }

    public void OnBeforeLoadMenuLevel()
    {
        m_isInterstitialAdForMenu = true;
    }

    void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        GUIConst.IsAds = _Config.IS_ADS_VERSION;
        m_ads = new AD_AdsManager(IS_BANNER_ADS_IN_MENU, IS_BANNER_ADS_IN_GAME, AMAZON_ID, AD_MOB_ID);
    }

    void Start()
    {
        m_ads.OnStart();
    }

    void Update()
    {
        m_ads.OnUpdate();
    }

    void OnLevelWasLoaded(int pLevel)
    {
        string levelName = Application.loadedLevelName;
        if (levelName == GUIConst.Levels.MENU)
        {
            m_ads.OnLevelWasLoaded(AD_ELevelType.MENU);
            if (m_isInterstitialAdForMenu)
            {
                m_isInterstitialAdForMenu = false;
                m_ads.ShowInterstitialAd();
            }
        }
        else if (levelName == GUIConst.Levels._LOADING_SCENE || levelName == GUIConst.Levels._START)
        {
            m_ads.OnLevelWasLoaded(AD_ELevelType.INTERMEDIATE);
        }
        else
        {
            m_ads.OnLevelWasLoaded(AD_ELevelType.GAME);
        }
    }

    void OnApplicationPause(bool pIsPaused)
    {
        m_ads.OnApplicationPause(pIsPaused);
    }
}
