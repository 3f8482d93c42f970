using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Security.Cryptography;

/// <summary>
/// Every request goes through WebCall as a coroutine on the caller's MonoBehaviour, so it stops if
/// that object is destroyed or deactivated.
/// </summary>
public static class WebDatabase
{
	/// <summary>
	/// Cached account name
	/// </summary>
	private static string s_cachedName;
	/// <summary>
	/// Cached password
	/// </summary>
	private static string s_cachedPassword;
	/// <summary>
	/// Cached facebook access token
	/// </summary>
	private static string s_accessToken = null;
	
	/// <summary>
	/// handles web request errors by asking player to retry web call later
	/// </summary>
	private static IWebRequestRetryHandler s_retryHandler;

	/// <summary>
	/// Name of the table that public ranking is stored in
	/// </summary>
	public static string GlobalRankTableName
	{
		get { return "GlobalRankingTable"; }
	}
	
	/// <summary>
	/// Calculates SHA1 hash for the given string.
	/// </summary>
	/// <returns>
	/// The SHA1 hash.
	/// </returns>
	/// <param name='text'>
	/// Text to compute SHA1 for.
	/// </param>
	public static string GetSHA1Hash(string text)
	{
		// The output is lowercase hex of the SHA1 of the UTF-8 bytes, always 40 characters. A null
		// text throws in GetBytes.
		SHA1 sha1 = new SHA1Managed();
		byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(text);
		byte[] hash = sha1.ComputeHash(textBytes);
		
		string result = null;
		string hexNumber = null;
		foreach( byte b in hash )
		{
			hexNumber = System.Convert.ToString( b, 16 );
			// Convert.ToString drops the leading zero, so 0x0A would become "a". Padding gives
			// "0a" and keeps two characters per byte.
			if(hexNumber.Length == 1)
			{
				hexNumber = "0" + hexNumber;
			}
			result += hexNumber;
		}
		return result;
	}

	/// <summary>
	/// Reads a string stored in the string holder resource.
	/// </summary>
	private static string GetHeldString( int pIndex )
	{
		// Index 0, index 2 and each action number are read from this array. A missing resource or
		// an index beyond its length throws.
		return ((StringHolder)Resources.Load( "Missions/MissionInfo" )).content[pIndex];
	}

	public static class ResultCodes
	{
		public const string OK = "OK";
		public const string NEW_RECORD = "NEW RECORD";
		public const string SUBMIT_REPLAY = "SUBMIT REPLAY";
		public const string FAILED = "FAILED";
		
		public const string ERROR_PREFIX = "ERROR:";
		public const string ERROR_NO_EMAIL_PERMISSION = "ERROR: NO EMAIL PERMISSION!";

		public static bool IsAnyError( string serverAnswer )
		{
			// Null counts as an error because WebCall hands null to the callback when the request
			// fails.
			return serverAnswer == null || serverAnswer == FAILED || serverAnswer.StartsWith( ERROR_PREFIX );
		}
	}
	
	#region Cache
	public static string CachedName
	{
		get
		{
			return s_cachedName;
		}
	}

	public static bool IsFacebookLogin
	{
		// The Cache methods keep exactly one of token and password set, so these two properties
		// are never both true. Both are false once the name is null.
		get { return s_cachedName != null && s_accessToken != null && s_cachedPassword == null; }
	}
	
	public static bool IsNamePassLogin
	{
		get { return s_cachedName != null && s_accessToken == null && s_cachedPassword != null; }
	}
	
	/// <summary>
	/// Only the name changes. The login mode stays as it was.
	/// </summary>
	public static void UpdateCachedAccountName( string pName )
	{
		s_cachedName = pName;
	}
	
	public static void CacheAccountFacebook( string pName, string pAccessToken )
	{
		s_accessToken = pAccessToken;
		s_cachedName = pName;
		s_cachedPassword = null;
	}
	
	public static void CacheAccountNamePass( string pName, string pPassword )
	{
		s_accessToken = null;
		s_cachedName = pName;
		s_cachedPassword = pPassword;
	}

	public static void ClearCachedLoginData()
	{
		s_accessToken = null;
		s_cachedName = null;
		s_cachedPassword = null;
	}
	#endregion
	
	#region Request retry setup
	public static void SetRequestRetryHandler( IWebRequestRetryHandler p_handler )
	{
		s_retryHandler = p_handler;
	}
	#endregion
	
	#region Web access methods - API
	public delegate void ResultCallback( string serverAnswer );
	#region Login and account management
	public static void CheckIfAccountExists( MonoBehaviour pWorker, string pName, ResultCallback pCallback )
	{
		pWorker.StartCoroutine( WebCall( 
			4, // action
			pName,
			null, // saved game
			null, // pass hash
			null, // FB token
			null, //email
			-1, // score
			null, 
			pCallback, false, false
			) );
	}
	
	public static void CreateAccount( MonoBehaviour pWorker, string pAccessToken, ResultCallback pCallback )
	{
		pWorker.StartCoroutine( WebCall( 
			5, // action
			"#CREATE FACEBOOK#",
			null, // saved game
			"#NO PASS#", // pass hash
			pAccessToken, // FB token
			"undefined", //email
			-1, // score
			null, 
			pCallback, false, false
			) );
	}
	
	public static void CreateAccount( MonoBehaviour pWorker, string pName, string pPassword, string pEmail, ResultCallback pCallback )
	{
		pWorker.StartCoroutine( WebCall( 
			5, // action
			pName,
			null, // saved game
			pPassword, // pass hash
			null, // FB token
			pEmail, //email
			-1, // score
			null, 
			pCallback, false, false
			) );
	}
	
	public static void MoveAccountToFB( MonoBehaviour pWorker, string pAccessToken, ResultCallback pCallback )
	{
		// The current name and password are sent with the new token. The cache is not changed
		// here, so IsNamePassLogin stays true until CacheAccountFacebook is called.
		pWorker.StartCoroutine( WebCall( 
			16, // action
			CachedName, 
			null, // saved game
			s_cachedPassword, // pass hash
			pAccessToken, // FB token
			null, //email
			-1, // score
			null, 
			pCallback, false, false
			) );
	}
	
	public static void LoadAccountData( MonoBehaviour pWorker, string pAccessToken, ResultCallback pCallback )
	{
		pWorker.StartCoroutine( WebCall( 
			1, // action
			"#LOAD FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
			null, // saved game
			"#LOAD FACEBOOK#", // pass hash
			pAccessToken, // FB token
			null, //email
			-1, // score
			null, 
			pCallback, false, false
			) );
	}
	
	public static void LoadAccountData( MonoBehaviour pWorker, string pName, string pPassword, ResultCallback pCallback )
	{
		pWorker.StartCoroutine( WebCall( 
			1, // action
			pName,
			null, // saved game
			pPassword, // pass hash
			null, // FB token
			null, //email
			-1, // score
			null, 
			pCallback, false, false
			) );
	}
	
	public static void SaveAccountData( MonoBehaviour pWorker, string pSavedGame, ResultCallback pCallback )
	{
		// The Facebook token is checked first. The name/password branch needs both values cached.
		if(s_accessToken != null)
		{
			// Only saving passes true for pIsUseLatest to the retry handler.
			pWorker.StartCoroutine( WebCall(
				3, // action
				"#SAVE FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				pSavedGame, // saved game
				"#SAVE FACEBOOK#", // pass hash
				s_accessToken,
				null, //email
				-1, // score
				null, 
				pCallback, true, true
				) );
		}
		else if(CachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall(
				3, // action
				CachedName,
				pSavedGame, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, //email
				-1, // score
				null, 
				pCallback, true, true
				) );
		}
		else
		{
			// In this branch no request starts and the callback is never invoked.
			UtilityGUI.ShowErrorMessage( "Saving account failed\nno cached login data!" );
		}
	}
	#endregion // Login and account management
	
	#region Scores
	public static void SubmitScore( MonoBehaviour pWorker, int pScore, string pTableName, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			// Action 6 also gets the platform field in WebCall.
			pWorker.StartCoroutine( WebCall(
				6, // action
				"#SAVE FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				null, // saved game
				"#SAVE FACEBOOK#", // pass hash
				s_accessToken,
				null, //email
				pScore, // score
				pTableName, 
				pCallback, true, false
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall(
				6, // action
				s_cachedName,
				null, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, //email
				pScore, // score
				pTableName, 
				pCallback, true, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Submit score failed\nno cached login data!" );
		}
	}
	
	public static void GetScore( MonoBehaviour pWorker, string pTableName, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			pWorker.StartCoroutine( WebCall( 
				7, // action
				"#LOAD FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				null, // saved game
				"#LOAD FACEBOOK#", // pass hash
				s_accessToken,
				null, //email
				-1, // score
				pTableName, 
				pCallback, false, false 
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall( 
				7, // action
				s_cachedName,
				null, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, //email
				-1, // score
				pTableName,
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Get score failed\nno cached login data!" );
		}
	}
	#endregion // Scores
	
	#region Friends
	public static void GetFriends( MonoBehaviour pWorker, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			pWorker.StartCoroutine( WebCall( 
				8, // action
				"#LOAD FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				null, // saved game
				"#LOAD FACEBOOK#", // pass hash
				s_accessToken,
				null, //email
				-1, // score
				null, 
				pCallback, false, false 
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall( 
				8, // action
				s_cachedName,
				null, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, //email
				-1, // score
				null, 
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Get friends failed\nno cached login data!" );
		}
	}
	
	public static void AddFriend( MonoBehaviour pWorker, string pFriendName, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			pWorker.StartCoroutine( WebCall( 
				9, // action
				"#SAVE FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				pFriendName, // saved game
				"#SAVE FACEBOOK#", // pass hash
				s_accessToken,
				null, //email
				-1, // score
				null,
				pCallback, false, false 
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall( 
				9, // action
				s_cachedName, 
				pFriendName, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, //email
				-1, // score
				null, 
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Add friend failed\nno cached login data!" );
		}
	}
	
	public static void RemoveFriend( MonoBehaviour pWorker, string pFriendName, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			pWorker.StartCoroutine( WebCall( 
				10, // action
				"#SAVE FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				pFriendName, // saved game
				"#SAVE FACEBOOK#", // pass hash
				s_accessToken,
				null, //email
				-1, // score
				null,
				pCallback, false, false 
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall( 
				10, // action
				s_cachedName, 
				pFriendName, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, //email
				-1, // score
				null, 
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Remove friend failed\nno cached login data!" );
		}
	}
	#endregion // Friends
	
	#region Server message
	public static void GetServerMessage( MonoBehaviour pWorker, ResultCallback pCallback )
	{
		// There is no name, password or token, so the signature covers only held string 2.
		pWorker.StartCoroutine( WebCall(
			17, // action
			null, // name
			null, // saved game
			null, // pass hash
			null, // FB token
			null, //email
			-1, // score
			null, 
			pCallback, false, false 
			) );
	}
	
	public static void TakeOfferInServerMessage( MonoBehaviour pWorker, int pOfferID,
	                                            string pLanguageID, string pEmail, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			// The offer ID travels in the name field and the language in saved_game. With no
			// password, no pass_hash is sent.
			pWorker.StartCoroutine( WebCall(
				18, // action
				pOfferID.ToString(), // name
				pLanguageID, // saved game
				null, // pass hash
				s_accessToken, // FB token
				pEmail, // email
				-1, // score
				null, 
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Take offer failed\nworks only with Facebook Login!" );
		}
	}
	#endregion
	
	#region Replay System
	/// <summary>
	/// Gets the replays list.
	/// </summary>
	/// <param name="pWorker">
	/// P worker.
	/// </param>
	/// <param name="pTableName">
	/// P table name.
	/// </param>
	/// <param name="pCallback">
	/// P callback.
	/// </param>
	public static void GetReplaysList( MonoBehaviour pWorker, string pTableName, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			pWorker.StartCoroutine( WebCall(
				19, // action
				"#LOAD FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				null, // saved game
				"#LOAD FACEBOOK#", // pass hash
				s_accessToken, // FB token
				null, // email
				-1, // score
				pTableName, 
				pCallback, false, false 
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall(
				19, // action
				s_cachedName,
				null, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, // email
				-1, // score
				pTableName, 
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Get replays list failed\nno cached login data!" );
		}
	}
	
	/// <summary>
	/// Gets the replay source data.
	/// </summary>
	/// <param name="pWorker">
	/// P worker.
	/// </param>
	/// <param name="pTableName">
	/// P table name.
	/// </param>			
	/// <param name="pPlayerName">
	/// P player name.
	/// </param>
	/// <param name="pScore">
	/// P score.
	/// </param>
	/// <param name="pCallback">
	/// P callback.
	/// </param>
	public static void GetReplay( MonoBehaviour pWorker, string pTableName, string pPlayerName, int pScore, ResultCallback pCallback )
	{
		if(s_accessToken != null)
		{
			pWorker.StartCoroutine( WebCall( 
				20, // action
				"#LOAD FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results 
				pPlayerName, // saved game
				"#LOAD FACEBOOK#", // pass hash
				s_accessToken, // FB token
				null, // email
				pScore, 
				pTableName, 
				pCallback, false, false 
				) );
		}
		else if(s_cachedName != null && s_cachedPassword != null)
		{
			pWorker.StartCoroutine( WebCall(
				20, // action
				s_cachedName,
				pPlayerName, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, // email
				pScore, 
				pTableName,  
				pCallback, false, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Get replay failed\nno cached login data!" );
		}
	}
	
	/// <summary>
	/// Submits the replay.
	/// </summary>
	/// <param name="pWorker">
	/// MonoBehaviour pWorker.
	/// </param>
	/// <param name="pTableName">
	/// string pTableName.
	/// </param>
	/// <param name="pReplayData">
	/// string pReplayData.
	/// </param>
	/// <param name="pScore">
	/// int pScore.
	/// </param>
	/// <param name="pCallback">
	/// ResultCallback pCallback.
	/// </param>
	public static void SubmitReplay( MonoBehaviour pWorker, string pTableName, string pReplayData, int pScore, 
	                            ResultCallback pCallback )
	{
		if( s_accessToken != null )
		{
			// Action 21 also gets the platform field in WebCall.
			pWorker.StartCoroutine( WebCall(
				21, // action
				"#LOAD FACEBOOK#", // not null to make sure that GetSHA1Hash is giving us repetable results
				pReplayData, // saved game
				"#LOAD FACEBOOK#", // pass hash
				s_accessToken, // FB token
				null, // email
				pScore, 
				pTableName, 
				pCallback, true, false 
				) );
		}
		else if( s_cachedName != null && s_cachedPassword != null )
		{
			pWorker.StartCoroutine( WebCall( 
				21, // action
				s_cachedName, 
				pReplayData, // saved game
				s_cachedPassword, // pass hash
				null, // FB token
				null, // email
				pScore, 
				pTableName, 
				pCallback, true, false 
				) );
		}
		else
		{
			UtilityGUI.ShowErrorMessage( "Submit replay failed\nno cached login data!" );
		}
	}
	#endregion
	#endregion

	#region Low level Web access method
	/// <summary>
	/// Null arguments and a score of -1 are left out of the form. Every request is signed with a
	/// "token" field built from the same values.
	/// </summary>
	static IEnumerator WebCall(int pAction, string pName, string pSavedGame, string pPassword, 
		                            string pFBAccessToken, string pEmail, int pScore, string pTableName,
		                            ResultCallback pCallback,
		                            bool pIsRetryOn, bool pIsUseLatest )
	{
		WWWForm form = new WWWForm();
		
		if(pName != null) form.AddField("name", pName);
		
		if(pSavedGame != null) form.AddField("saved_game", pSavedGame);
		
		if(pPassword != null)
		{
			// The hash replaces the password before the signature is built, so the token input
			// contains the hash, not the plain password.
			pPassword = WebDatabase.GetSHA1Hash(pPassword);
			form.AddField("pass_hash", pPassword);
		}
		
		if(pFBAccessToken != null) form.AddField("access_token", pFBAccessToken);
	
		if(pEmail != null) form.AddField("email", pEmail);
		
		// -1 means "no score", so a real score of -1 cannot be sent.
		if(pScore != -1) form.AddField("score", pScore);
		
		if(pTableName != null) form.AddField("table_name", pTableName);

		// The platform field is not part of the signature input.
		if( pAction == 6 || pAction == 21 )
		{
			form.AddField( "platform", "1" );
		}
		
		// Values are concatenated in a fixed order (name, saved game, pass hash, access token,
		// email, score, table) followed by held string 2. Null and empty values add nothing,
		// although an empty string is still sent as a form field. For example, name "a" and score
		// 5 with the rest null hash "a" + "5" + held string 2. Reordering this changes every
		// token.
		string tokenHashString = (!string.IsNullOrEmpty(pName) ? pName : String.Empty) 
								    + (!string.IsNullOrEmpty(pSavedGame) ? pSavedGame : String.Empty)
								    + (!string.IsNullOrEmpty(pPassword) ? pPassword : String.Empty) 
								    + (!string.IsNullOrEmpty(pFBAccessToken) ? pFBAccessToken : String.Empty)
								    + (!string.IsNullOrEmpty(pEmail) ? pEmail : String.Empty) 
								    + (pScore != -1 ? pScore.ToString() : String.Empty)
			                        + (!string.IsNullOrEmpty(pTableName) ? pTableName : String.Empty)
			                        + GetHeldString( 2 );
		
		form.AddField("token", WebDatabase.GetSHA1Hash( tokenHashString ) );
		
		// The URL is held string 0 followed by the held string at the action's index, so action
		// numbers double as indices into the content array.
		WWW www = new WWW(
			GetHeldString( 0 ) +
			GetHeldString( pAction ), form);
		
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			// The callback sees null before any retry is requested. The retry handler receives the
			// same signed form.
			pCallback( null );
			
			if( pIsRetryOn && s_retryHandler != null ) s_retryHandler.Retry( www.url, form, pIsUseLatest );
		}
		else
		{
			pCallback( www.text );
		}
		www.Dispose();
	}
	#endregion
	
}
