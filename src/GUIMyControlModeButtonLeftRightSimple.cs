/*
 * Adds a "simple layout" check button under the slider of the inherited left/right control-mode
 * button. The constructor grows the slider box, shifts the inherited controls up to make room
 * below them, and places the check button there. SetIsSelected and DrawActive extend the base
 * versions so the check button is visible, clickable and drawn only while the element is selected.
 */
using UnityEngine;

public class GUIMyControlModeButtonLeftRightSimple : GUIMyControlModeButtonLeftRight {

    protected GUIMyCheckButton m_isSimple;

    public GUIMyControlModeButtonLeftRightSimple(Rect p_rect, string p_sliderName, string p_style, bool p_isSelected, float p_sliderValue,
        GUIMyButton.ButtonFunction p_onClick, GUIMySlider.SliderFunction p_onSliderClick, bool p_isOnRight,
        bool p_isSimple, GUIMyButton.ButtonFunction p_onLeftClick, GUIMyButton.ButtonFunction p_onRightClick, GUIMyButton.ButtonFunction p_onSimpleClick)
        : base(p_rect, p_sliderName, p_style, p_isSelected, p_sliderValue, p_onClick, p_onSliderClick, p_isOnRight, p_onLeftClick, p_onRightClick)
    {

        // The box grows by 25 pixels (12 at the top, 13 at the bottom), and the controls inside
        // move up 12, which frees a row below the slider.
        m_sliderBox.rect.yMin -= 12;
        m_sliderBox.rect.yMax += 13;
        m_leftCheck.rect.y -= 12;
        m_rightCheck.rect.y -= 12;
        m_slider.rect.y -= 12;

        // The copy keeps the right check's height and right edge; moving xMin to the slider's left
        // edge stretches it across from the slider to the right check.
        Rect simpleCheckRect = new Rect(m_rightCheck.rect);
        simpleCheckRect.xMin = m_slider.rect.xMin;
        simpleCheckRect.y = m_slider.rect.yMax-2;
        m_isSimple = new GUIMyCheckButton(simpleCheckRect, "simple layout", p_onSimpleClick);
        m_isSimple.IsChecked = p_isSimple;

        SetIsSelected(p_isSelected);

    }


    public override void SetIsSelected(bool p_isSelected)
    {
        base.SetIsSelected(p_isSelected);
        // Covers any call made before m_isSimple is assigned; the constructor's own call at its
        // end then applies the state to the check button.
        if (m_isSimple != null)  
        {
            // A clear color together with isActive false hides the check button and takes it out
            // of use while unselected.
            m_isSimple.color = p_isSelected ? Color.white : Color.clear;
            m_isSimple.isActive = p_isSelected;
        }
    }


    public override void DrawActive(GUIBase p_parent)
    {
        base.DrawActive(p_parent);
        m_isSimple.Draw(p_parent);

    }

}
