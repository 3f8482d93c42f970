/*
 * Adds a left/right pair of check buttons beside the slider of a control-mode button. The two are
 * grouped in a radio container and shown or hidden with the selection state.
 */
using UnityEngine;

public class GUIMyControlModeButtonLeftRight : GUIMyControlModeButtonSlider {
	
	protected GUIMyCheckButton m_leftCheck;		
	protected GUIMyCheckButton m_rightCheck;	
	protected GUIMyRadioButtonContainer  m_leftOrRight;
	
	
	public GUIMyControlModeButtonLeftRight(Rect p_rect, string p_sliderName, string p_style, bool p_isSelected, float p_sliderValue, GUIMyButton.ButtonFunction p_onClick, GUIMySlider.SliderFunction p_onSliderClick,
		bool p_isOnRight, GUIMyButton.ButtonFunction p_onLeftClick, GUIMyButton.ButtonFunction p_onRightClick) : base(p_rect, p_sliderName, p_style, p_isSelected, p_sliderValue, p_onClick, p_onSliderClick) {
		
		float width = 57.5f;
		float height = 30;
		// 0.5 * (57.5 + 10) = 33.75, so the slider and its box move left by half the extra width
		// the checks need.
		float shift = 0.5f * (width + 10);
		m_sliderBox.rect.x -= shift;
		m_slider.rect.x -= shift;
		
		// The left check sits 10 units right of the slider, and the right check is stacked
		// directly below it.
		Rect checkRect =  new Rect(m_slider.rect.xMax + 10, m_slider.rect.yMin - 15.749999f, width, height);
		m_leftCheck = new GUIMyCheckButton(checkRect,  "left", p_onLeftClick);
		m_leftCheck.IsChecked = !p_isOnRight;
		Rect checkRect2 = new Rect(checkRect);
		checkRect2.y = checkRect2.yMax;
		m_rightCheck = new GUIMyCheckButton(checkRect2, "right", p_onRightClick);
		m_rightCheck.IsChecked = p_isOnRight;
		m_leftOrRight = new GUIMyRadioButtonContainer(); m_leftOrRight.Add(m_leftCheck); m_leftOrRight.Add(m_rightCheck);
		
		// The box is widened by 67.5 to enclose the checks.
		m_sliderBox.rect.xMax += width + 10;
		m_sliderBox.rect.yMax += 5;
		SetIsSelected(p_isSelected);
	}
	
	public override void SetIsSelected(bool p_isSelected) {
		base.SetIsSelected(p_isSelected);
		// Base constructors call this override before the checks exist, so the guard skips them
		// then; the final call in this constructor sets them.
		if(m_rightCheck != null && m_leftCheck != null) {
			m_rightCheck.color = p_isSelected ? Color.white : Color.clear;
			m_rightCheck.isActive = p_isSelected;
			m_leftCheck.color = p_isSelected ? Color.white : Color.clear;
			m_leftCheck.isActive = p_isSelected;
		}
	}
		
	public override void DrawActive(GUIBase p_parent) {
		base.DrawActive(p_parent);
		m_leftOrRight.Draw(p_parent);
	}
}
