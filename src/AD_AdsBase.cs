using UnityEngine;

/// <summary>
/// Keeps the manager independent of the platform; only the Android implementation is created by the
/// manager.
/// </summary>
public abstract class AD_AdsBase
{
	// ////////////////////////////////////////////////////////////////////////////////
	// ABSTRACTS
	// ////////////////////////////////////////////////////////////////////////////////
	/// <summary>
  /// this abstract method will be overrided by being implemented by the child class
	/// </summary>
	public abstract void ShowInterstitialAd();
	/// <summary>
	/// this abstract method will be overrided by being implemented by the child class
	/// </summary>
	public abstract void ShowBannerAdTopRight();
	/// <summary>
  /// this abstract method will be overrided by being implemented by the child class
	/// </summary>
	public abstract void HideBannerAds();
}
