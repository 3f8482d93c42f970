/*
 * Routes ad calls to a static Java class through Unity's Android bridge: the constructor loads the
 * class and starts its ads with both IDs, and each override calls one static Java method by name.
 * Every override uses the class the constructor stored, so an instance must be built first.
 */
using UnityEngine;

public class AD_AdsAndroid : AD_AdsBase
{
	// ////////////////////////////////////////////////////////////////////////////////
	// CONST/STATIC
	// ////////////////////////////////////////////////////////////////////////////////
	private static AndroidJavaClass s_adsJavaClass;
	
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
		// The field is static, so building a second instance replaces the class that all instances
		// share.
		s_adsJavaClass = new AndroidJavaClass("com.syneren.ads.AdsUnityActivity");
		s_adsJavaClass.CallStatic("initAds", p_amazonID, p_adMobID);
	}
	
	// ////////////////////////////////////////////////////////////////////////////////
	// INHERITANCE
	// ////////////////////////////////////////////////////////////////////////////////
	public override void ShowInterstitialAd()
	{
		s_adsJavaClass.CallStatic("showInterstitialAd");
	}

	public override void ShowBannerAdTopRight()
	{
		s_adsJavaClass.CallStatic("showBannerAdTopRight");
	}
	
	public override void HideBannerAds()
	{
		s_adsJavaClass.CallStatic("hideBannerAds");
	}
}
