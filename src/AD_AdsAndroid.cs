using UnityEngine;

public class AD_AdsAndroid : AD_AdsBase
{
	// ////////////////////////////////////////////////////////////////////////////////
	// CONST/STATIC
	// ////////////////////////////////////////////////////////////////////////////////
	private static AndroidJavaClass m_adsJavaClass;
	
	// ////////////////////////////////////////////////////////////////////////////////
	// CONSTRUCTOR
	// ////////////////////////////////////////////////////////////////////////////////
	/// <summary>
  /// This class is responsible for initialize java class
	/// </summary>
  /// <param name="p_amazonID">the id of amazon</param>
  /// <param name="p_adMobID">the id of admob</param>
	public AD_AdsAndroid(string p_amazonID, string p_adMobID)
	{
		// The Java class is held in a static field, so creating a second instance replaces the
		// handle used by every instance.
		m_adsJavaClass = new AndroidJavaClass("com.syneren.ads.AdsUnityActivity");
		// Both IDs are passed to the native side once here; the show and hide calls below assume
		// this has already run.
		m_adsJavaClass.CallStatic("initAds", p_amazonID, p_adMobID);
	}
	
	// ////////////////////////////////////////////////////////////////////////////////
	// INHERITANCE
	// ////////////////////////////////////////////////////////////////////////////////
	public override void ShowInterstitialAd()
	{
		m_adsJavaClass.CallStatic("showInterstitialAd");
	}

	public override void ShowBannerAdTopRight()
	{
		m_adsJavaClass.CallStatic("showBannerAdTopRight");
	}
	
	public override void HideBannerAds()
	{
		m_adsJavaClass.CallStatic("hideBannerAds");
	}
}
