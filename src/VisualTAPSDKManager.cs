using UnityEngine;

//-------------------------------------------------------------------
public class VisualTAPSDKManager : MonoBehaviour {

	/// <summary>
	/// Kept as public inspector settings for the ad-partner screen manager.
	/// </summary>
	public Camera mainCamera;						// MAIN CAMERA ASSIGNMENT! Important!
	public bool isDebugMode = false;				// To see helpful info in console window when testing your build in editor mode

	/// <summary>
	/// The default text is a placeholder and has to be replaced in the inspector with the real
	/// product ID.
	/// </summary>
	public string productID = "PLEASE ENTER PRODUCT ID HERE";

	public string myFallbackURL					= "http://www.visualtap.com";		//full URL (with http:// prefix as well)
	public bool showFallback					= true;	
}
