/***************************************************************
* File: GUI/GUIControlModeButtonSlider.cs
* Description: This file contains the class GUIMyControlModeButtonSlider
				which derieves from GUIMyControlModeButtonSimple class and
				has a slider
* Notes: none
****************************************************************/

using UnityEngine;

/***************************************************************
* Class: GUIMyControlModeButtonSlider
* Description: This class deals with drawing the control mode 
				button,box, slider and its select state
* Parent Classes: GUIMyControlModeButtonSimple
****************************************************************/
public class GUIMyControlModeButtonSlider : GUIMyControlModeButtonSimple {

	protected GUIMyBox 		m_sliderBox;
	protected GUIMySlider	m_slider;
	
	/***************************************************************
	* Method: GUIMyControlModeButtonSlider (constructor)
	* Description: This constructor sets the values of the member variables based in the parameters
				   given and create the GUIMyBox and GUIMySlider members
	* Parameters: p_rect, p_sliderName, p_style, p_isSelected,p_sliderValue,onClick, onSliderClick
	* Returns: void
	* Notes: none
	****************************************************************/
	public GUIMyControlModeButtonSlider(Rect p_rect, string p_sliderName, string p_style, bool p_isSelected, float p_sliderValue, GUIMyButton.ButtonFunction p_onClick, GUIMySlider.SliderFunction p_onSliderClick) : base(p_rect, p_sliderName, p_style, p_isSelected, p_onClick) {
		
		// The slider box sits inside the button, inset 20% on each side, 30% at the top and 20% at
		// the bottom.
		Rect sliderBoxRect = new Rect(p_rect);
		sliderBoxRect.xMin += 0.2f * p_rect.width;
		sliderBoxRect.xMax -= 0.2f * p_rect.width;
		sliderBoxRect.yMin += 0.3f * p_rect.height;
		sliderBoxRect.yMax -= 0.2f * p_rect.height;
		m_sliderBox = new GUIMyBox(sliderBoxRect, text, "BoxWithHeading");
		
		Rect sliderRect = new Rect(sliderBoxRect.xMin + 10, sliderBoxRect.yMin + 20, sliderBoxRect.width - 20, 40);
		m_slider = new GUIMySlider(sliderRect, text, p_onSliderClick, p_sliderValue);

		SetIsSelected(p_isSelected);
	}
	
	/***************************************************************
	* Method: SetIsSelected
	* Description: This function converts the bool value to color values
				for the slider and the box then updates the slider isActive
				state
	* Parameters: p_isSelected
	* Returns: void
	* Notes: none
	****************************************************************/
	public override void SetIsSelected(bool p_isSelected) {
		base.SetIsSelected(p_isSelected);
		// The base constructor calls this override before the slider members exist, so the null
		// check skips that first call. The constructor calls it again at the end.
		if(m_sliderBox != null && m_slider != null) {
			// Unselected modes hide their slider and disable it, rather than removing it.
			m_sliderBox.color = p_isSelected ? Color.white : Color.clear;
			m_slider.color  = p_isSelected ? Color.white : Color.clear;
			m_slider.isActive = p_isSelected;
		}
	}
	
	/***************************************************************
	* Method: DrawActive
	* Description: This function calls the slider and boxes draw methods
	* Parameters: p_parent
	* Returns: void
	* Notes: none
	****************************************************************/
	public override void DrawActive(GUIBase p_parent) {
		base.DrawActive(p_parent);
		m_sliderBox.Draw(p_parent);
		m_sliderBox.Draw(p_parent);
		m_sliderBox.Draw(p_parent);
		m_slider.Draw(p_parent);
	}
}
