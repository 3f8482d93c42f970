/*
 * Builds the main menu's buttons and, on each rebuild, may grant a once-per-day reward popup to
 * users logged in through Facebook. Update takes a pending server message and shows its offer only
 * if the offer id is not in the pipe-delimited taken-offers string. Accepting may first run a
 * Facebook login that asks for email permission; OnTakeServerOffer then submits the offer, and if
 * the server reports no email permission it asks for the e-mail by hand. SaveTakenOfferLocal
 * appends to the same string Update checks, so a taken or declined offer is skipped later.
 */
using UnityEngine;

using System;

public class GUIWindowMain : GUIWindowBase
{
	/// <summary>
	/// Set only while no character has been chosen, so Draw can render the dressing room's
	/// character selection behind the menu; null otherwise.
	/// </summary>
	private GUIWindowDressingRoom m_dressingRoomWindow;
	
	public GUIWindowMain(GUIBase parent) : base(parent)
    {   
		Rebuild();
	}
	
	public override void Rebuild()
	{
		base.Rebuild();
		
		// Removes the previous elements so repeated Rebuild calls do not stack duplicate buttons.
		ClearElements();
		
		AddWindowTitle("Main Menu");
		
        AddElement(new GUIMyButton(UtilityGUI.GetButtonRect(0), "Play", new GUIMyButton.ButtonFunction(OnPlayButtonClick)));
		
        AddElement(new GUIMyButton(UtilityGUI.GetButtonRect(1), "Settings", new GUIMyButton.ButtonFunction(OnSettingsButtonClick)));
		
		AddElement(new GUIMyButton(UtilityGUI.GetButtonRect(2), "How To Play", new GUIMyButton.ButtonFunction(OnControlsButtonClick)));
		
		AddElement(new GUIMyButton(UtilityGUI.GetButtonRect(3), "Credits", new GUIMyButton.ButtonFunction(OnCreditsButtonClick)));
		
		// Only the label differs; both buttons run OnBackButtonClick, which switches to a local
		// profile and returns to the login window.
		if(DatabaseDeprecated.IsLocalProfile)
		{
        	AddElement(new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Log in", new GUIMyButton.ButtonFunction(OnBackButtonClick)));
		}
		else
		{
        	AddElement(new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Log out", new GUIMyButton.ButtonFunction(OnBackButtonClick)));
		}
		
		GUIMyButton moreGamesBtn = new GUIMyButton(UtilityGUI.GetButtonRect(4), "More Games", new GUIMyButton.ButtonFunction(UtilityPlatform.MoreGamesBtn));
        moreGamesBtn.color = Color.green;

		AddElement(moreGamesBtn);
		
		
		if (!DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET))
		{
			m_dressingRoomWindow = (GUIWindowDressingRoom) GUIMainMenu.Instance.GetWindow(GUIWindowType.DRESSING_ROOM);
		}
		else
		{
			m_dressingRoomWindow = null;
		}

		if(!DatabaseDeprecated.IsLocalProfile && WebDatabase.IsFacebookLogin && FB.IsLoggedIn)
		{
			DateTime nowTime = DateTime.Now;
			int lastLoginYear = DatabaseDeprecated.Instance.GetInt(DatabaseDeprecated.Variable.LAST_DAILY_REWARD_YEAR, 0);
			// The reward fires when the year or day-of-year has advanced. For example, stored day
			// 200 and now day 201 of the same year shows it, while day 200 again does not. On
			// first run both stored values default to 0, so it always fires.
			if ((nowTime.Year > lastLoginYear) || nowTime.DayOfYear > DatabaseDeprecated.Instance.GetInt(DatabaseDeprecated.Variable.LAST_DAILY_REWARD_DAY, 0))
			{
				// Both values are stored before the popup opens, so another Rebuild on the same
				// day does not show the reward again.
				DatabaseDeprecated.Instance.SetInt(DatabaseDeprecated.Variable.LAST_DAILY_REWARD_YEAR, nowTime.Year);
				DatabaseDeprecated.Instance.SetInt(DatabaseDeprecated.Variable.LAST_DAILY_REWARD_DAY, nowTime.DayOfYear);

				this.SetPopup(new GUIWindowFacebookLoginRewardPopup(m_parent));
			}
			
		}
	}
	
	public override void Draw()
	{
		base.Draw();
		
		//Draw character with dressing room
		if (m_dressingRoomWindow != null && !IsPopupDrawn) 
		{
			m_dressingRoomWindow.DrawCharacterSelection();
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		// Waits while a popup is drawn, so the offer is not stacked over another popup.
		if( ServerMessages.Msg != null && !IsPopupDrawn)
		{
			if( !DatabaseDeprecated.IsLocalProfile && WebDatabase.IsFacebookLogin && FB.IsLoggedIn ) 	
			{
				string takenOffers = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.TAKEN_OFFERS, string.Empty);
				ServerMessage serverMsg = ServerMessages.Msg;
				// The message is taken from ServerMessages before the taken-offers check, so an
				// offer already taken is dropped rather than shown.
				ServerMessages.RemoveMsg();
				
				// Prefixing "|" lets every stored id be matched as "|id|". For example, id 12
				// matches "|5|12|", but id 2 does not match "|12|".
				if( !("|" + takenOffers).Contains( "|" + serverMsg.OfferID.ToString() + "|" ) ) 
				{
					ShowServerMessageAfterLogin( serverMsg, serverMsg.AfterLoginMessage );
				} 
			}
		}
	}
	
	/// <summary>
	/// The shown text is a parameter so the same popup can be rebuilt with
	/// OnNoEmailPermissionMessage after the user refuses email permission.
	/// </summary>
	private void ShowServerMessageAfterLogin( ServerMessage p_msg, string p_messageToShow ) 
	{		
		GUIMyText msg = new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, p_messageToShow, "PopupTextBig" );
		GUIWindowPopup popup = new GUIWindowPopup(m_parent, this, GUIConst.MF_POPUP_BIG_RECT, p_msg.AfterLoginHeader, msg, new string[]{"Ok", "No, thanks!"});
		
		if( p_msg.IsEmailRequiredForOffer ) 
		{
			// Ok logs in with the email permission, caches the new access token, then checks the
			// permission. If granted, the offer is submitted with the manual-email fallback
			// enabled; if refused, the offer popup is shown again with the no-permission text.
			popup.AddOnButtonFunction( "Ok", delegate() 
			{
				FB.Login("email", delegate(FBResult p_result) 
				{
					if( string.IsNullOrEmpty( p_result.Error ) ) 
					{
						WebDatabase.CacheAccountFacebook( WebDatabase.CachedName, FB.AccessToken );
						
						FacebookMyHelper.CheckEmailPermission(delegate(bool p_isEmailPermission) 
						{
							if( p_isEmailPermission ) 
							{
								OnTakeServerOffer( p_msg, true, null );
							} 
							else 
							{
								ShowServerMessageAfterLogin( p_msg, p_msg.OnNoEmailPermissionMessage );
							}
						});
					}
					else 
					{
						UtilityGUI.ShowErrorMessage( "Facebook Login failed!" );
					}
				} );
			});
		}
		else
		{
			popup.AddOnButtonFunction( "Ok", delegate() 
			{
				OnTakeServerOffer( p_msg, false, null );
			});
		}
		
		// Declining records the offer as taken, so Update never offers it again.
		popup.AddOnButtonFunction( "No, thanks!", delegate() 
		{
			SaveTakenOfferLocal( p_msg );
		});
	}
	
	/// <summary>
	/// p_isWithManualEmailOnError allows a single manual retry. The retry passes false together
	/// with the typed e-mail, so a second no-permission answer falls through to the generic error.
	/// </summary>
	private void OnTakeServerOffer( ServerMessage p_msg, bool p_isWithManualEmailOnError, string p_email ) 
	{
		WebDatabase.TakeOfferInServerMessage (m_parent, p_msg.OfferID, p_msg.LanguageID, p_email, delegate (string pServerAnswer) 
		{
			//1. success
			if (!WebDatabase.ResultCodes.IsAnyError (pServerAnswer)) 
			{
				SaveTakenOfferLocal( p_msg );

				GUIMyText msg = new GUIMyText (GUIConst.MF_POPUP_BIG_RECT, pServerAnswer, "PopupTextBig");
				new GUIWindowPopup (m_parent, this, GUIConst.MF_POPUP_BIG_RECT, p_msg.AfterLoginHeader, msg, new string[]{"Ok"});
			} 
			//2. missing email permission
			else if( pServerAnswer == "ERROR: NO EMAIL PERMISSION!" && p_isWithManualEmailOnError ) 
			{
				GUIMyInputBox emailInputBox;
				GUIWindowPopup popupNoFBEmail = UtilityGUI.ShowInputPopup (m_parent, this, "e-mail", "Sorry, we could not get Your e-mail from Facebook!", "To take the offer please provide Your e-mail here.", new string[]{"Ok", "No, thanks!"}, out emailInputBox);
				
				popupNoFBEmail.AddOnButtonFunction("Ok", delegate() 
				{
					string email = emailInputBox.mInputText;
					
					if( email.Length < 5 || !email.Contains("@") || !email.Contains(".") ) 
					{
						popupNoFBEmail.CancelClose();
						UtilityGUI.ShowErrorMessage( "Please enter\na valid e-mail address!" );
					} 
					else 
					{
						OnTakeServerOffer( p_msg, false, email );
					}
				});
				
				popupNoFBEmail.AddOnButtonFunction("No, thanks!", delegate() 
				{
					SaveTakenOfferLocal( p_msg );
				});
			}
			//3. unknown error!
			else 
			{
				UtilityGUI.ShowErrorMessage( "Failed to take offer\nplease try again later!\n" + pServerAnswer );
			}
		});
	}
	
	private void SaveTakenOfferLocal( ServerMessage p_msg ) 
	{
		string takenOffers = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.TAKEN_OFFERS, string.Empty);
		// Writes the id followed by "|", for example "5|12|", which is the format Update's "|id|"
		// search expects.
		takenOffers = takenOffers + p_msg.OfferID + "|"; 
		DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.TAKEN_OFFERS, takenOffers);
	}
	
	private void OnPlayButtonClick()
	{
		if (DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET))
		{
			GUIMainMenu.Instance.SetNextWindow(GUIWindowType.PLAY);
		}
		else
		{
			// The control-settings panel sits inside the popup rect, inset 30 units from the top
			// and 50 from the bottom.
			Rect popupRect = GUIConst.MF_POPUP_HUGE_RECT;
			Rect innerRect = new Rect(popupRect);
			innerRect.yMin += 30;
			innerRect.yMax -= 50;
			
			GUIMyControlSettingsMobile controlSettings = new GUIMyControlSettingsMobile(innerRect, false);
			
			new GUIWindowPopup(m_parent, this, popupRect, "SELECT YOUR CONTROL MODE", controlSettings, new string[]{"Continue"});
			
			// StartFirstMission unsubscribes itself, so closing this popup starts the mission
			// exactly once.
			OnPopupClose += StartFirstMission;
			
		}
	}
	
	private void OnSettingsButtonClick() 
	{
		GUIMainMenu.Instance.SetNextWindow(GUIWindowType.SETTINGS);
	}

	private void OnControlsButtonClick() 
	{
		GUIMainMenu.Instance.SetNextWindow(GUIWindowType.CONTROLS);
	}
	
	private void OnCreditsButtonClick() 
	{
		GUIMainMenu.Instance.SetNextWindow(GUIWindowType.CREDITS);
	}
	
	private void OnBackButtonClick() 
	{
        // Unhooks the web save before switching to a local profile and clearing cached login data,
        // so later saves no longer call SaveDatabaseInWeb.
        DatabaseDeprecated.Instance.OnSave -= DatabaseHelper.SaveDatabaseInWeb;
        DatabaseDeprecated.IsLocalProfile = true;
        WebDatabase.ClearCachedLoginData();
				
        this.OnBackButtonClick(GUIWindowType.LOGIN);
	}
	
	private void StartFirstMission()
	{
		OnPopupClose -= StartFirstMission;
		
		// Sets the play window as the window to come back to after this mission.
		GUIMainMenu.Instance.SetComeBackWindowType(GUIWindowType.PLAY);
		
		// Mission 0 is prepared with BeforeLoadLevel and set as the level mission before its level
		// is loaded.
		GUIMissionBase mission = GUIMissionDatabase.Instance.GetMissions()[0];
		mission.BeforeLoadLevel();
		GUILevelBase.LevelMission = mission;
		
		m_parent.LoadLevel(mission.LevelName);
	}
}
