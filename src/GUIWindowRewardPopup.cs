/*
 * Shows a popup announcing one or more unlocked features. A ";"-separated name list becomes one
 * starred label per entry, stacked in a background box, while a single name gets one label;
 * Continue closes the popup.
 */
using UnityEngine;

using System;

public class GUIWindowRewardPopup : GUIWindowPopupBtnActionBase
{
	public GUIWindowRewardPopup(GUIBase parent, string unlockedBtnName) : base(parent, GUIConst.MF_POPUP_BIG_RECT, new string[]{"Continue"})
	{
		if( unlockedBtnName.Contains( ";" ) ) 
		{
			AddElement(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, "Features Unlocked!", "PopupHead"));
		} 
		else 
		{
			AddElement(new GUIMyText(GUIConst.MF_POPUP_BIG_RECT, "Feature Unlocked!", "PopupHead"));
		}
		
		// A 165×40 label centered in the big popup rect.
		Rect innerButtonRect = new Rect( GUIConst.MF_POPUP_BIG_RECT.center.x - 82.5f, GUIConst.MF_POPUP_BIG_RECT.center.y - 20f, 165f, 40f);
		
		if( unlockedBtnName.Contains( ";" ) )
		{
			// The first label is moved up one height. The background then grows by 50 (40 + 10)
			// for each extra entry, so 3 entries add 100.
			innerButtonRect.y -= innerButtonRect.height;
			
			// Split keeps empty entries, so a trailing ";" yields an extra empty label.
			string[] tokens = unlockedBtnName.Split(';');
			Rect bgRect = new Rect( innerButtonRect );
			bgRect.xMin -= 10;
			bgRect.xMax += 10;
			bgRect.yMin -= 10;
			bgRect.yMax += 10;
			bgRect.yMax += (innerButtonRect.height + 10) * (tokens.Length - 1);
			AddElement( new GUIMyBox(bgRect, string.Empty, "MusicInfo") );
			
			for( int i = 0; i < tokens.Length; i++ ) 
			{
				AddElementWithIcon(new GUIMyText(innerButtonRect, tokens[i], "Button"), GUIConst.Textures.MF_ICON_STAR, true);
				innerButtonRect.y += innerButtonRect.height + 10;
			}
		} 
		else 
		{
			Rect bgRect = new Rect( innerButtonRect );
			bgRect.xMin -= 10;
			bgRect.xMax += 10;
			bgRect.yMin -= 10;
			bgRect.yMax += 10;
			AddElement( new GUIMyBox(bgRect, string.Empty, "MusicInfo") );
			AddElementWithIcon(new GUIMyText(innerButtonRect, unlockedBtnName, "Button"), GUIConst.Textures.MF_ICON_STAR, true);
		}

		AddOnButtonFunction("Continue", Close);
	}
}
