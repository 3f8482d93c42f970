/*
 * Shows five highscore tabs: Friends or Local, 24h, Week, Month and All Time. A local profile gets
 * a best-local-score tab when opened from a level, and login prompts otherwise. Other profiles
 * show a loading box, request the table from WebDatabase and parse the answer with getTab into tab
 * containers that replace the box. Replay buttons start a ghost download and store it in
 * m_ghostToRun. Update polls that download, shows a loading box until it completes, then hands the
 * data to PlayerReplay. Restart and close buttons, and Return when the level is not restartable,
 * report back to the parent through SendMessage.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowHighscoresPopup : GUIWindowPopupBase
{
	private GUIWindowBase m_parentWindow;
	private bool m_isRestartable;
	private GhostData m_ghostToRun;
	private GUIMyBox m_ghostToRunLoadingBox;

	public GUIWindowHighscoresPopup(GUIBase parent, GUIWindowBase parentWindow, 
		bool isRestartable, string tableName, bool isNewRecord)
		: base(parent)
	{
		m_parentWindow = parentWindow;
		m_isRestartable = isRestartable;

		Rect scoresRect = new Rect(GUIConst.MF_POPUP_FULLSCREEN_RECT);
		if (AD_AdsManager.IsShowingBannerAds)
		{
			// Turns the banner's screen pixels into layout units of a 450-high layout: a 50-pixel
			// banner on a 900-pixel screen is 25 units.
			float extraPixelsToMove = GUIConst.ADS_BANNER_PIXEL_HEIGHT *
				(450.0f / Screen.height);
			
			// This is how far the moved rect would run past 450. If it does, the shift is reduced
			// by up to 12 units.
			float empty = extraPixelsToMove + scoresRect.yMax - 450;
			if (empty > 0)
			{
				extraPixelsToMove -= Mathf.Min(empty, 12.0f);
			}
			scoresRect.yMin = extraPixelsToMove;
			// The bottom moves by the shift less 35.4 units and is capped at 462.
			scoresRect.yMax = Mathf.Min(scoresRect.yMax +
				(extraPixelsToMove - 20 - 15.4f), 462);
		}

		Rect tabRect = new Rect(scoresRect);
		tabRect.yMin += 40;

		if (DatabaseDeprecated.IsLocalProfile)
		{
			GUIMyElementBase localTab = null;
			if (parent is GUILevelBase)
			{
				GUIMyContainer localScore = new GUIMyContainer();
				Rect boxRLTab = new Rect(tabRect);
				localScore.Add(new GUIMyBox(boxRLTab, string.Empty));
				
				Rect textRLLeft = new Rect(boxRLTab);
				textRLLeft.width *= 0.5f;
				textRLLeft.height -= 50;
				Rect textRLRight = new Rect(textRLLeft);
				textRLRight.x += textRLRight.width;
				localScore.Add(new GUIMyText(textRLLeft, "Best local score", "ScoreLeft"));
				// Defaults to 0 when no local score is stored for this table.
				int bestLocalScore = DB.GetInt(
					DB.Vars.LocalScore(((GUILevelBase)parent).GetHighscoresTableName()), 0);
				localScore.Add(new GUIMyText(textRLRight,				
					bestLocalScore.ToString(), "ScoreRight"));
				localTab = localScore;
			}
			// Always five tabs. The first holds the local score only when the parent is a level;
			// otherwise every tab shows the login prompt and the first is labelled Friends.
			GUIMyElementBase[] tabs = new GUIMyElementBase[5];
			for (int i=0; i<5; i++)
			{
				if (localTab!=null && i==0)
				{
					tabs[i] = localTab;
				} else
				{
					tabs[i] = new GUIMyBox(tabRect,
							"Please login to see the highscores!",
						"BoxWithRedBigText");
				}
			}
			AddElement(new GUIMyTabBox(scoresRect, 
				                           new string[]{(localTab!=null ? "Local" : "Friends"),
				"24h", "Week", "Month", "All Time"},
				                           tabs));
		} else
		{
			GUIMyBox loadingBox = new GUIMyBox(scoresRect,
				"Loading highscores please wait!");
			AddElement(loadingBox);
			WebDatabase.GetScore(parent, tableName,
			 	(string serverAnswer) => {
					if (WebDatabase.ResultCodes.IsAnyError(serverAnswer))
					{
						if (serverAnswer == null)
						{
							loadingBox.text = "Could not load highscores!\n" +
							"Please check your internet connection!";
						} else
						{
							loadingBox.text = "Sorry!\nServer error!\n"+ serverAnswer;
						}
						loadingBox.style = "BoxWithRedBigText";
					} else
					{
						GUIMyContainer[] tabs = new GUIMyContainer[5];
						// PARSE THE DATA SENT BY THE SERVER TO A TABLE
						string[] datas = serverAnswer.Split(new char[]{';'});
						if (datas.Length != 6)
						{
							Debug.LogError("GUIWindowHighscoresPopup: getTab: Format error in "+serverAnswer);
						}
						string[] pNameScore = datas[0].Split(new char[]{'#'});
						if (pNameScore.Length != 10)
						{
							Debug.LogError("GUIWindowHighscoresPopup: getTab: Format error in "+
								datas[0]+" ("+serverAnswer+")" );
						}
						
						// update account name for new facebook logins
						if (WebDatabase.IsFacebookLogin)
						{
							// The first value of part 0 is treated as the account name.
							WebDatabase.UpdateCachedAccountName(pNameScore[0]);
						}
						for (int tabIndex=0; tabIndex<5; tabIndex++)
						{
							// Tabs 0 to 3 take their score from values 1 to 4, and tab 4 reuses
							// value 1. Ranks come from values 5 to 9. Week (tab 2) uses score 3
							// and rank 7.
							tabs[tabIndex] = getTab(tabRect,
								tabIndex == 4 ? 
								pNameScore[1] : 
								pNameScore[tabIndex+1],
								pNameScore[tabIndex+5],
								datas[tabIndex+1],
								isNewRecord);
							if (tabIndex == 0)
							{
								Rect friendsButtonRect = new Rect(tabRect);
								friendsButtonRect.yMin = friendsButtonRect.yMax - 40 - 5;
								friendsButtonRect.xMin = friendsButtonRect.xMax - 165 - 5;
								friendsButtonRect.height = 40;
								friendsButtonRect.width = 165;
								tabs[tabIndex].Add(new GUIMyButton(friendsButtonRect,
									"Manage Friends",
									delegate()
									{
										Close();
										UtilityGUI.ShowFriendsPopup(m_parent, m_parentWindow,
										                            isRestartable, tableName, isNewRecord);
									}));
								// Part 1 is the Friends row data. When it is empty, a star is
								// drawn beside Manage Friends and the 24h tab opens first.
								if (datas[1].Length == 0) // if no friends
								{
									Rect starRect = new Rect(friendsButtonRect);
									starRect.height *= 0.5f;
									starRect.xMin = starRect.xMax - starRect.height;
									starRect.width = starRect.height;
									tabs[tabIndex].Add(new GUIMyIcon(starRect, GUIConst.Textures.MF_ICON_STAR, true));
								}
							}
						}
						GUIMyTabBox tabBox = new GUIMyTabBox(scoresRect,
							new string[]{"Friends", "24h", "Week", "Month", "All Time"},
							tabs);
						if (datas[1].Length==0)
						{
							tabBox.mSelectedTab = 1;
						}
						// The loading box is swapped for the finished tab box only after a
						// successful parse.
						ReplaceElement(loadingBox, tabBox);
					}
				}
			);
		}
		
		//close
		Rect closeR = new Rect(scoresRect);
		closeR.yMin = closeR.yMax - 40 - 5;
		// Centres a 165-wide button. With restart, close moves right 85 and restart sits 170 to
		// its left, so the two end 5 apart around the centre.
		closeR.xMin = closeR.xMin + (closeR.width - 165) * 0.5f;
		closeR.height = 40;
		closeR.width = 165;
		if (isRestartable)
		{
			closeR.x += 85;
			Rect restartRect = new Rect(closeR);
			restartRect.x -= 170;
			AddElement(new GUIMyButton(restartRect,
				"Restart Level",
				delegate()
				{
					m_parent.SendMessage("OnHighscoresRestartBtn");
				}));
		}
		AddElement(new GUIMyButton(closeR,
			"Back to Main Menu",
			delegate()
			{
				m_parent.SendMessage("OnHighscoresCloseBtn");
			}));
	}

	/// <summary>
	/// Static, so only the first popup that sees a Return release in a given frame acts on it.
	/// </summary>
	private static int s_keyPressedFrameNum = -1;
	public override void Update()
	{
		base.Update();
		
		if (!m_isRestartable)
		{
			bool isReturnPressed = Input.GetKeyUp(KeyCode.Return) &&
				((s_keyPressedFrameNum != Time.frameCount));
			if (isReturnPressed)
			{
				s_keyPressedFrameNum = Time.frameCount;
				m_parent.SendMessage("OnHighscoresCloseBtn");
				if (m_parent.audio != null)
				{
					m_parent.audio.PlayOneShot(GUIConst.Sounds.BTN_CLICK, 0.5f);
				}
			}
		}

		if (m_ghostToRun!=null)
		{
			// The replay starts only when progress reaches exactly 1.0. If it finished with no
			// data, the request is dropped without playing.
			if (m_ghostToRun.ReplayDataDownloadProgress == 1.0f)
			{
				if (m_ghostToRunLoadingBox!=null)
				{
					RemoveElement(m_ghostToRunLoadingBox);
					m_ghostToRunLoadingBox = null;
				}
				if (m_ghostToRun.ReplayData != null)
				{
					PlayerReplay.ReplayGhost(m_ghostToRun.ReplayData);
				}
				m_ghostToRun = null;
			} else if (m_ghostToRunLoadingBox==null)
			{
				m_ghostToRunLoadingBox = new GUIMyBox(GUIConst.MF_POPUP_SMALL_RECT,
				                                      "Loading...", "TimerYellow");
				AddElement(m_ghostToRunLoadingBox);
			}
		}
	}

	private GUIMyContainer getTab(Rect tabRect, string playerScore, string playerRank, string data,
		bool isNewRecord)
	{
		playerRank = UtilityGUI.FormatRank(playerRank);
		string[] tableScore;
		//split data: name#score#...
		if (data.Length > 0)
		{
			tableScore = data.Split(new char[]{'#'});
		} else
		{
			// An empty string would split into one empty entry and break the pairing, so it gives
			// no rows.
			tableScore = new string[]{};
		}
		GUIMyContainer tabHStats = new GUIMyContainer();
		string text = "Congrats! You are placed "+playerRank+" with "+playerScore+" points!";
		if (isNewRecord)
		{
			text = "!!!NEW RECORD!!! "+text;
			text += " !!!NEW RECORD!!!";
		}
		Rect boxScoreStat = new Rect(tabRect);
		boxScoreStat.height = 40;
		tabHStats.Add(new GUIMyBox(boxScoreStat, text, "MoneyInfo"));

		Rect boxRHTab = new Rect(tabRect);
		boxRHTab.yMin = boxScoreStat.yMax;
		
		tabHStats.Add(new GUIMyBox(boxRHTab, string.Empty));
		
		Rect textRHHSLeft = new Rect(boxRHTab);

		textRHHSLeft.width *= 0.5f;
		textRHHSLeft.height -= 50;
		Rect textRHHSRight = new Rect(textRHHSLeft);
		textRHHSRight.x += textRHHSRight.width;
		Rect iconR = new Rect(textRHHSRight);
		iconR.x += 8;
		iconR.y += 8;
		iconR.width = 20;
		iconR.height = 20;
		Rect btnRepR = new Rect(textRHHSLeft);
		btnRepR.xMin += 10;
		btnRepR.xMax = btnRepR.xMin + 3 * iconR.height;
		btnRepR.yMin = iconR.yMin-1;
		btnRepR.yMax = iconR.yMax+1;
		List<GUIMyElementBase> icons = new List<GUIMyElementBase>();
		List<GUIMyElementBase> buttons = new List<GUIMyElementBase>();
		string names = string.Empty;
		string scores = string.Empty;
		// Entries come in name, score pairs, so the count must be even.
		for (int i = 0; i < tableScore.Length; i+=2)
		{
			GUIConst.Platform platform = GUIConst.Platform.PC;
			// A name containing '?' carries a platform prefix. The code reads the first character
			// as the platform number and drops two characters, so "2?abc" becomes platform 2 and
			// name "abc".
			if (tableScore[i].Contains("?"))
			{
				int platformInt = 0;
				// A non-digit gives 0. Numbers that are not defined platforms keep the PC default.
				int.TryParse(tableScore[i].Substring(0, 1), out platformInt);
				tableScore[i] = tableScore[i].Substring(2);
				if (System.Enum.IsDefined(typeof(GUIConst.Platform), platformInt))
				{
					platform = (GUIConst.Platform)platformInt;
				}
			}
			string plName = tableScore[i];
			string plScore = tableScore[i + 1];
			// The player's own row is marked with arrows on both sides.
			if (plName == WebDatabase.CachedName)
			{
				names += ">>>>   ";
			}
			names += (plName + "    \n");
			scores += ("    " + plScore);
			if (plName == WebDatabase.CachedName)
			{
				scores += ("   <<<<");
			}
			scores += "\n";
			icons.Add(new GUIMyIcon(iconR, GUIConst.GetPlatformIcon(platform), false));
			iconR.y += (iconR.height + 5);
			
			if (m_parent is GUILevelBase && ((GUILevelBase)m_parent).IsReplayable())
			{
				// The score must parse as an int here, or int.Parse throws.
				GhostData ghost = UtilityGhost.GetGhost(plName, int.Parse(plScore));
				if (ghost != null)
				{
					icons.Add(new GUIMyButton(btnRepR, 
						"Replay",
						new GUIMyButton.ButtonFunction(
							delegate()
							{
								// Only starts the download; Update watches progress and starts the
								// replay.
								ghost.Download(m_parent);
								m_ghostToRun = ghost;
							}
						), true, "ScoreReplayBtn"));
				}
			}

			// Advanced for every row, even one without a Replay button, so buttons stay level with
			// their icons at 25-unit steps.
			btnRepR.y += (iconR.height + 5);
		}
		tabHStats.Add(buttons);
		tabHStats.Add(new GUIMyText(textRHHSLeft, names, "ScoreLeft"));
		tabHStats.Add(new GUIMyText(textRHHSRight, scores, "ScoreRight"));
		tabHStats.Add(icons);
		return tabHStats;
	}
}
