using UnityEngine;
using System.Collections;

/// <summary>
/// this class handle the ads status(show interstitial ads or banner ads).
/// </summary>
public class AD_AdsManager
{
	// ////////////////////////////////////////////////////////////////////////////////
	// ATTRIBUTES
	// ////////////////////////////////////////////////////////////////////////////////
	private const float BANNER_AD_REFRESH_RATE = 45;
	
	private AD_AdsBase m_ads;
	private bool m_isAdExpanded;
	/// <summary>
	/// Starts well below any real frame count, so a pause near startup is not mistaken for a banner
	/// tap.
	/// </summary>
	private int m_possibleBannerTapFrame = -100;
	
	private UtilityWorkerBehaviour m_worker;
	
	private bool m_isBannerAdsInMenu;
	private bool m_isBannerAdsInGame;
	
	private float m_nextBannerAdTime;
	private Rect m_possibleBannerTapRect;
	
	private bool m_wasInterstitialAdShown;
	/// <summary>
	/// A value of -1 means no interstitial is pending; the pause handler only checks times greater
	/// than zero.
	/// </summary>
	private float m_interstitialAdShowTime = -1;
	
	// ////////////////////////////////////////////////////////////////////////////////
	// GETTERS/SETTERS
	// ////////////////////////////////////////////////////////////////////////////////
	private static bool s_isShowingBannerAds = false;
	/// <summary>
	/// Static, so the flag is shared across all manager instances and survives a manager being
	/// replaced.
	/// </summary>
	public static bool IsShowingBannerAds {
		get {
			return s_isShowingBannerAds;
		}
	}
	
	public bool WasInterstitialAdShown {
		get {
			return m_wasInterstitialAdShown;
		}
	}
	
	// ////////////////////////////////////////////////////////////////////////////////
	// FUNCTIONS
	// ////////////////////////////////////////////////////////////////////////////////
	/// <summary>
  /// this is constructor of this class.
	/// </summary>
  /// <param name="p_isBannerAdsInMenu">whether banner ads are shown in the menu</param>
  /// <param name="p_isBannerAdsInGame">whether banner ads are shown in the game</param>
  /// <param name="p_amazonID">amazon</param>
  /// <param name="p_adMobID">the ads mob</param>
	public AD_AdsManager(bool p_isBannerAdsInMenu, bool p_isBannerAdsInGame, string p_amazonID, string p_adMobID)
	{
		m_isBannerAdsInMenu = p_isBannerAdsInMenu;
		m_isBannerAdsInGame = p_isBannerAdsInGame;
		
		m_ads = new AD_AdsAndroid(p_amazonID, p_adMobID);
	}
	
	/// <summary>
  /// this method is to show interstitial ads
	/// </summary>
	public void ShowInterstitialAd()
	{
		m_wasInterstitialAdShown = true;
		m_interstitialAdShowTime = Time.realtimeSinceStartup;
		m_ads.ShowInterstitialAd();
	}
	
	/// <summary>
  ///  this method is to show banner ads
	/// </summary>
	public void ShowBannerAdTopRight()
	{
		// While a banner is already shown, the native call is repeated only after the refresh
		// time, for example once every 45 seconds.
		if(!s_isShowingBannerAds || m_nextBannerAdTime < Time.realtimeSinceStartup)
		{
			m_ads.ShowBannerAdTopRight();
			s_isShowingBannerAds = true;
			m_nextBannerAdTime = Time.realtimeSinceStartup + BANNER_AD_REFRESH_RATE;
		}
	}
	
	/// <summary>
  /// this method is to hide banner ads
	/// </summary>
	public void HideBannerAds()
	{
		if(s_isShowingBannerAds)
		{
			m_ads.HideBannerAds();
			s_isShowingBannerAds = false;
		}
	}
	
	/// <summary>
  /// this method computes the screen area where a banner tap may happen.
	/// </summary>
	public void OnStart()
	{
		// Scales against 160 dpi, so at 320 dpi the factor is 2 and the area is 690 by 120 pixels
		// in the top right.
		float buttonScaling = Screen.dpi / 160f;
		m_possibleBannerTapRect = new Rect(Screen.width - (320 * buttonScaling) - 50, 0, (320 * buttonScaling) + 50, (50 * buttonScaling) + 20);
	}
	
	/// <summary>
  /// each frame of play will trigger update method to check for possible banner tap. 
  /// if an ad was expanded, hide ads banner, otherwise refresh a shown banner.
	/// </summary>
	public void OnUpdate()
	{	
		// The tap frame must be recorded before the pause check, because tapping a banner can
		// pause the app within the next few frames.
		CheckForPossibleBannerTap ();
		
		// Once an ad is marked expanded, the flag is never cleared here, so banners stay hidden
		// from then on.
		if (m_isAdExpanded)
			HideBannerAds ();
		else if (s_isShowingBannerAds)
			ShowBannerAdTopRight ();
	}
	
	/// <summary>
  /// this method will be call when leveleds loaded.
	/// </summary>
  /// <param name="p_levelType">the type of leveled</param>
	public void OnLevelWasLoaded(AD_ELevelType p_levelType)
	{
		// Stops a hide that is still pending from an earlier level, so it cannot hide a banner the
		// new level shows.
		if(m_worker != null)
		{
			m_worker.StopAllCoroutines();
			UtilityWorkerBehaviour.Destroy(m_worker.gameObject);
			m_worker = null;
		}
		
		switch(p_levelType)
		{
			case AD_ELevelType.MENU:
				// Only a menu load clears this flag; game and intermediate loads keep it.
				m_wasInterstitialAdShown = false;
				if(m_isBannerAdsInMenu)
				{
					ShowBannerAdTopRight();
				}
				else
				{
					m_worker = UtilityWorkerBehaviour.GetWorker();
					m_worker.StartCoroutine(LateHideBannerAds());
				}
				break;
			case AD_ELevelType.GAME:
				if(m_isBannerAdsInGame)
				{
					ShowBannerAdTopRight();
				}
				else
				{
					m_worker = UtilityWorkerBehaviour.GetWorker();
					m_worker.StartCoroutine(LateHideBannerAds());
				}
				break;
			case AD_ELevelType.INTERMEDIATE:
				// Intermediate levels leave the banner state unchanged.
				break;
			default:
				Debug.LogError("AD_AdsManager: OnLevelWasLoaded: unknown level type '" + p_levelType + "'");
				break;
			
		}
	}
	
	/// <summary>
  /// This method detects an expanded ad: a pause shortly after a possible banner tap,
  /// or a resume long after an interstitial ad was shown.
	/// </summary>
  /// <param name="p_isPaused">whether the application is being paused</param>
	public void OnApplicationPause(bool p_isPaused)
	{
		if(!m_isAdExpanded && p_isPaused)
		{
			// Counts as a banner tap only if a touch in the banner area happened within the last
			// 60 frames.
			if(m_possibleBannerTapFrame + 60 > Time.frameCount)
			{
				m_isAdExpanded = true;
			}
		}
		if(!m_isAdExpanded && !p_isPaused && m_interstitialAdShowTime > 0)
		{
			// Resuming more than 40 seconds after the interstitial was shown is taken as the
			// player having opened the ad.
			if(m_interstitialAdShowTime + 40.0f < Time.realtimeSinceStartup)
			{
				m_isAdExpanded = true;
			}
			// Clears the show time on the first resume, so only one resume per interstitial is
			// checked.
			m_interstitialAdShowTime = -1;
		}
	}
	
	/// <summary>
  /// this method is for check for possible banner tap in screen by getting touch position.
	/// </summary>
	private void CheckForPossibleBannerTap()
	{
		if(UtilityMobile.IsTouchInArea(m_possibleBannerTapRect))
		{
			m_possibleBannerTapFrame = Time.frameCount;
		}
	}
	
	/// <summary>
  /// this method is to hide banner ads and set worker to null
	/// </summary>
	private IEnumerator LateHideBannerAds()
	{
		// Waits three frames and a second so the hide runs after the newly loaded level has
		// finished its own banner calls.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1);
		HideBannerAds();
		if(m_worker != null)
		{
			UtilityWorkerBehaviour.Destroy(m_worker.gameObject);
			m_worker = null;
		} 
	}
}
