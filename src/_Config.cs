using UnityEngine;

public static class _Config 
{
	/// <summary>
	/// Compile-time switches choosing the edition; code behind false branches is never compiled in.
	/// </summary>
	public const bool IS_ADS_VERSION = true;		// ADS VERSION WITH REWARD VIDEO ("GET FREE COINS")!!! SET FOR RELEASE!
	public const bool IS_FREE_VERSION = true;
	public const bool IS_AMAZON_VERSION = false;
}
