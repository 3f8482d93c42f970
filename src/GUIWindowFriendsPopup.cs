/*
 * Shows the friend list from a '#'-separated name string, with an Unfriend button on each row that
 * calls WebDatabase.RemoveFriend. Add Friend opens an input popup that checks the name, calls
 * WebDatabase.AddFriend and then reopens the friend list through backToFriendsPopup. Closing
 * normally reopens the highscores popup with the table settings kept in the fields. Leaving for
 * the add-friend popup clears m_goBackToHighscores first, so Close does not do that.
 */
using System;
using System.Linq;
using UnityEngine;

public class GUIWindowFriendsPopup : GUIWindowPopupBtnActionBase
{
	private GUIWindowBase m_parentWindow;
	private bool m_isHighscoresRestartable;
	private string m_highscoresTableName;
	private bool m_isHighscoresNewRecord;
	/// <summary>
	/// Defaults to returning to highscores on close; only the Add Friend path turns it off.
	/// </summary>
	private bool m_goBackToHighscores = true;
	
	public GUIWindowFriendsPopup(GUIBase parent, GUIWindowBase parentWindow, string friendNamesString,
		bool isHighscoresRestartable, string highscoresTableName, bool isHighscoresNewRecord) 
		: base(parent, GUIConst.MF_POPUP_HUGE_RECT, new string[]{"Continue"})
	{
		m_parentWindow = parentWindow;
		m_isHighscoresRestartable = isHighscoresRestartable;
		m_highscoresTableName = highscoresTableName;
		m_isHighscoresNewRecord = isHighscoresNewRecord;
		
		m_parentWindow.SetPopup(this);
		AddElement(new GUIMyText(GUIConst.MF_POPUP_HUGE_RECT, "Friends", "PopupHead"));
		
		// On a load error only the message is shown, but the Continue button is still wired at the
		// end.
		if (WebDatabase.ResultCodes.IsAnyError(friendNamesString))
		{
			UtilityGUI.ShowErrorMessage("Could not load friend list!\nPlease check your internet connection!");
		} else
		{			
			string[] friends;
			
			Rect scrollViewRO = new Rect(GUIConst.MF_POPUP_HUGE_RECT);
			scrollViewRO.xMin += 10;
			// The right inset of 185 leaves room for the 165-wide Add Friend button, which sits 5
			// units to the right of this box.
			scrollViewRO.xMax -= 185;
			scrollViewRO.yMin += 40;
			scrollViewRO.yMax -= 55;
			AddElement(new GUIMyBox(scrollViewRO, string.Empty, "MusicInfo"));
			// An empty string would split into one empty name, so it is handled as a list with no
			// friends.
			if (friendNamesString.Length > 0)
			{
				Rect scrollViewRI = new Rect(scrollViewRO);
				scrollViewRI.xMin += 10;
				scrollViewRI.xMax -= 10;
				scrollViewRI.yMin += 10;
				scrollViewRI.yMax -= 10;
				
				Rect scrollViewC = new Rect(scrollViewRI);
				// The content is narrowed by the scrollbar width plus 10 so rows don't sit under
				// the vertical scrollbar.
				scrollViewC.xMax -= (10 + GUIConst.FBGUISkin.verticalScrollbar.fixedWidth);
				GUIMyContainer friendsContainer = new GUIMyContainer();
				friends = friendNamesString.Split(new char[]{'#'});
				Rect rowRect = new Rect(scrollViewC);
				rowRect.height = 40;
				for (int i=0;i<friends.Length; i++)
				{
					GUIMyBox friendBox = new GUIMyBox(rowRect, friends[i], "TextMiddleLeft23Green");
					friendsContainer.Add(friendBox);

					Rect unfriendBtnRect = new Rect(rowRect);
					unfriendBtnRect.xMin = unfriendBtnRect.xMax - 135;
					// Declared before it is assigned so the click lambda can refer to the button
					// itself.
					GUIMyButton unfriendBtn = null;
					// A per-iteration copy, so each lambda removes its own row; capturing i
					// directly would see the final loop value.
					int localI = i;
					unfriendBtn = new GUIMyButton(unfriendBtnRect, "Unfriend",
						new GUIMyButton.ButtonFunction(
							() => {
								// The row is greyed and disabled before the server answers. It
								// stays that way if removal fails; only the error message is
								// shown.
								friendBox.color = Color.gray;
								unfriendBtn.isActive = false;
								unfriendBtn.color = Color.gray;
								WebDatabase.RemoveFriend(m_parent, friends[localI],
									(string serverAnswer) => {
										if (WebDatabase.ResultCodes.IsAnyError(serverAnswer))
										{
											UtilityGUI.ShowErrorMessage("Could not remove friend please try later!");
										}
										else
										{
											// Nulling the entry lets the Add Friend check accept
											// this name again.
											friends[localI] = null;
										}
									}
								);
							}
						)
					);
					friendsContainer.Add(unfriendBtn);
					
					// Rows are 40 tall with a 5 gap. After three rows y has moved by 135, so the
					// content ends 175 below its top, one row past the last.
					rowRect.y += rowRect.height + 5;
				}
				scrollViewC.yMax = rowRect.yMax;
				GUIMyScrollView friendsScroll = new GUIMyScrollView(scrollViewRI,scrollViewC);
				friendsScroll.Add(friendsContainer);
				AddElement(friendsScroll);
			} else
			{
				friends = new string[0];
			}
			
			// Add FRIENDS
			Rect addFriendR = new Rect(scrollViewRO);
			addFriendR.xMin = addFriendR.xMax + 5;
			addFriendR.width = 165;
			AddElement(new GUIMyButton(addFriendR,
				"Add Friend",
				new GUIMyButton.ButtonFunction(
					delegate()
					{
						// Cleared before Close so closing does not open the highscores popup.
						m_goBackToHighscores = false;
						Close(); // Do not go back to highscores!
						GUIMyInputBox friendInputBox;
						GUIWindowPopup addFriendPopup =
							UtilityGUI.ShowInputPopup(m_parent, m_parentWindow,
							                          "friend's name", "Add a friend",
							                          "Adding friends allows you to:\n" +
							                          " -compete with friends for highscores\n" +
							                          " -see the highscores of your friends",
							                          new string[]{"Add","Back"},
							                          out friendInputBox);
						addFriendPopup.AddOnButtonFunction(
							"Add",
							new GUIMyButton.ButtonFunction(
								delegate()
								{
									string friendName = friendInputBox.mInputText;
									// The checks run in order: empty name, name already listed,
									// then the player's own cached name. Each failure returns to
									// the friend list.
									if (friendName.Length==0)
									{
										UtilityGUI.ShowErrorMessage(
											"Please enter a valid name!");
										backToFriendsPopup();
									} else if (friends.Contains(friendName))
									{
										UtilityGUI.ShowErrorMessage(
											"Friend is already in the list!");
										backToFriendsPopup();
									} else if (friendName == WebDatabase.CachedName)
									{
										UtilityGUI.ShowErrorMessage(
											"You are always your friend,\n" +
											"NEVER FORGET THIS!");
										backToFriendsPopup();
									} else
									{
										GUIWindowPopup waitPopup =
											UtilityGUI.ShowWaitForServerPopup(m_parent, m_parentWindow);
										WebDatabase.AddFriend(m_parent, friendName,
											(string serverAnswer) => {
												// The wait popup is closed first, and every outcome,
												// success included, ends by reopening the friend
												// list.
												waitPopup.Close();
												// A "NOT FOUND" substring means an unknown user, and
												// an exact match catches the self-add reply.
												// Anything else other than "OK", null included, is
												// reported as a connection problem.
												if (serverAnswer != null &&
												    serverAnswer.Contains("NOT FOUND"))
												{
													UtilityGUI.ShowErrorMessage(
														"User '"+friendName+"' not found!");
												} else if (serverAnswer ==
												           "ERROR: YOU ARE ALWAYS YOUR FRIEND\nNEVER FORGET THIS!")
												{
													UtilityGUI.ShowErrorMessage(
														"You are always your friend,\n" +
														"NEVER FORGET THIS!");
												} else if (serverAnswer == null ||
												           serverAnswer != "OK")
												{
													UtilityGUI.ShowErrorMessage(
														"Could not add friend!\n" +
														"Please check your internet connection!");
												}
												backToFriendsPopup();
											}
										);
									}
								}
							)
						);
						// BACK
						addFriendPopup.AddOnButtonFunction(
							"Back",
							new GUIMyButton.ButtonFunction(
								delegate()
								{
									// REOPEN FRIENDS POPUP
									backToFriendsPopup();
								}
							)
						);
					}
				)
			));
		}
		AddOnButtonFunction("Continue", Close);
	}
	public override void Close()
	{
		base.Close();
		if (m_goBackToHighscores)
		{
			m_parentWindow.SetPopup(
				new GUIWindowHighscoresPopup(
					m_parent, m_parentWindow,
					m_isHighscoresRestartable,
					m_highscoresTableName,
					m_isHighscoresNewRecord)
				);
			// Reset so a second Close does not open another highscores popup.
			m_goBackToHighscores = false;
		}
	}
	private void backToFriendsPopup()
	{
		UtilityGUI.ShowFriendsPopup(m_parent, m_parentWindow, m_isHighscoresRestartable,
		                 m_highscoresTableName, m_isHighscoresNewRecord);
	}
}
