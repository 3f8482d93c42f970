/*
 * Asks the player to hold the device comfortably, offers a tilt-sensitivity slider, and on
 * Continue stores the current device orientation as the input calibration.
 */
using UnityEngine;
using System.IO;

public class GUIWindowCalibratePopup : GUIWindowPopupBtnActionBase
{
	public GUIWindowCalibratePopup(GUILevelBase parent)
		: base(parent, GUIConst.MF_POPUP_BIG_RECT,
		       new string[]{"Continue"})
	{
		Rect popupRect = GUIConst.MF_POPUP_BIG_RECT;
		AddElement(new GUIMyText(popupRect, "Calibrate", "PopupHead"));
		AddElement(new GUIMyText(popupRect,
		                         "Hold your device in a comfortable\nposition then press continue", "PopupText"));


		Rect sensivityBoxRect = new Rect(popupRect);
		sensivityBoxRect.xMin += 0.2f * popupRect.width;
		sensivityBoxRect.xMax -= 0.2f * popupRect.width;
		// Puts the box 110 units above the popup's bottom edge, 55 units tall, and inset by 20% of
		// the width on each side.
		sensivityBoxRect.yMin = popupRect.yMax - 10 - 40f - 40f - 20f;
		sensivityBoxRect.yMax = sensivityBoxRect.yMin + 40 + 20 - 5;
		AddElement(new GUIMyBox(sensivityBoxRect, "Sensivity",
			"BoxWithHeading"));

		Rect sensivityRect = new Rect(sensivityBoxRect.xMin+10f, sensivityBoxRect.yMin+20,
			sensivityBoxRect.width-20, 40);
		AddElement(new GUIMySlider(sensivityRect, "Sensivity",
			new GUIMySlider.SliderFunction(TiltSensivitySliderClick), GUIMySettings.TiltSensivity));

		
		AddOnButtonFunction("Continue", Close);
	}

	public override void Close()
	{
		base.Close();
		// The slider handler may have destroyed PlayerInput, so it is created again before the
		// current pose is saved.
		PlayerInput.Create();
		PlayerInput.SaveCurrentAsCalibration();
	}

	private void TiltSensivitySliderClick(float nextValue)
	{
		// The value is kept in 0..1, and the input object is dropped so Close builds a fresh one.
		GUIMySettings.TiltSensivity = Mathf.Clamp01(nextValue);
		PlayerInput.Destroy();
	}
}
