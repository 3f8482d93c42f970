/*
 * Control-mode settings panel with three mode buttons laid out in a grid, each carrying a slider.
 * Every click or slider change writes straight to the static GUIMySettings, calls
 * PlayerInput.Destroy and stamps m_lastChangeTime, in that order. For one real-time second after
 * that stamp, DrawActive calls PlayerInput.Create and Draw each frame, so the controls are
 * previewed over the panel. Choosing a mode recomputes all three selection states from
 * GUIMySettings.ControlMode.
 */
using UnityEngine;

public class GUIMyControlSettingsMobile : GUIMyElement {
	
	private const float CONTROL_PREVIEW_TIME = 1f;
	
	private GUIMyBox 						m_bgBox;

	private GUIMyControlModeButtonSlider 	m_buttonCtrlModeBtn;
	private GUIMyControlModeButtonSlider 	m_joystickCtrlModeBtn;
	private GUIMyControlModeButtonSlider 	m_tiltCtrlModeBtn;
	
	/// <summary>
	/// -10 keeps the preview off when the panel first draws, since the elapsed time already exceeds
	/// CONTROL_PREVIEW_TIME.
	/// </summary>
	private float							m_lastChangeTime 	= -10f;
	

	public GUIMyControlSettingsMobile(Rect p_rect, bool p_isWithBackground) : base(p_rect, "Control Mode", true) {
		
		if(p_isWithBackground) {
			m_bgBox = new GUIMyBox(rect, text, "BoxWithHeading");
			m_bgBox.AddHeadline(22, 2, 10);
		}
		// Each cell is half the width minus 20 and half the height left after 30 units for the
		// heading. A 400x300 rect gives 180x135 cells, starting 10 right of and 25 below its
		// corner.
		Rect ctrlModeBtnRect = new Rect(rect.xMin + 10, rect.yMin + 25, p_rect.width * 0.5f - 20, 0.5f * (p_rect.height - 30));
		m_buttonCtrlModeBtn = new GUIMyControlModeButtonLeftRightSimple(ctrlModeBtnRect, "buttons size",  
			"ButtonCtrlMode",GUIMySettings.ControlMode == ControlModeType.BUTTONS, GUIMySettings.ButtonControlSize,
			ButtonsCtrlModeBtnClick, ButtonsSizeSliderClick,
			GUIMySettings.IsButtonControlOnRight, GUIMySettings.IsButtonControlSimple,
			ButtonsOnLeftClick, ButtonsOnRightClick, ButtonsOnSimpleClick);
		
		// The joystick cell sits right of the buttons cell and the tilt cell below it; the fourth
		// grid cell stays empty.
		Rect joystickCtrlModeBtnRect = new Rect(ctrlModeBtnRect.xMax, ctrlModeBtnRect.yMin, ctrlModeBtnRect.width, ctrlModeBtnRect.height);
		m_joystickCtrlModeBtn = new GUIMyControlModeButtonLeftRight(joystickCtrlModeBtnRect, "joystick size", "TouchCtrlMode",
			GUIMySettings.ControlMode == ControlModeType.JOYSTICK, GUIMySettings.JoystickControlSize,
			JoystickCtrlModeBtnClick, JoystickSizeSliderClick, GUIMySettings.IsJoystickControlOnRight,
			JoystickOnLeftClick, JoystickOnRightClick);
		
		
		Rect tiltCtrlModeBtnRect = new Rect(ctrlModeBtnRect.xMin, ctrlModeBtnRect.yMax, ctrlModeBtnRect.width, ctrlModeBtnRect.height);
		m_tiltCtrlModeBtn = new GUIMyControlModeButtonSlider(tiltCtrlModeBtnRect, "tilt sensivity", "TiltCtrlMode",GUIMySettings.ControlMode == ControlModeType.TILT,
		GUIMySettings.TiltSensivity, TiltCtrlModeBtnClick, TiltSensivitySliderClick);

	}
	
	public override void DrawActive(GUIBase p_parent) {
		if(m_bgBox != null) {
			m_bgBox.Draw(p_parent);
		}
		m_buttonCtrlModeBtn.Draw(p_parent);
		m_joystickCtrlModeBtn.Draw(p_parent);
		m_tiltCtrlModeBtn.Draw(p_parent);
		// The preview lasts while less than CONTROL_PREVIEW_TIME has passed since the last change,
		// measured in real time.
		if(Time.realtimeSinceStartup - m_lastChangeTime < CONTROL_PREVIEW_TIME) {
			PlayerInput.Create();
			PlayerInput.Draw();
		}
	}
	
	private void UpdateSelectedStates() {
		ControlModeType type = GUIMySettings.ControlMode;
		// At most one of the three is selected; KEYBOARD matches none of them.
		m_buttonCtrlModeBtn.SetIsSelected(type == ControlModeType.BUTTONS);
		m_joystickCtrlModeBtn.SetIsSelected(type == ControlModeType.JOYSTICK);
		m_tiltCtrlModeBtn.SetIsSelected(type == ControlModeType.TILT);
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void ButtonsCtrlModeBtnClick() {
		GUIMySettings.ControlMode = ControlModeType.BUTTONS;
		UpdateSelectedStates();
	}
	private void JoystickCtrlModeBtnClick() {
		GUIMySettings.ControlMode = ControlModeType.JOYSTICK;
		UpdateSelectedStates();
	}
	private void TiltCtrlModeBtnClick() {
		GUIMySettings.ControlMode = ControlModeType.TILT;
		UpdateSelectedStates();
	}
	private void KeyboardCtrlModeBtnClick() {
		GUIMySettings.ControlMode = ControlModeType.KEYBOARD;
		UpdateSelectedStates();
	}
	
	private void ButtonsSizeSliderClick(float nextValue) {
		// Slider values are clamped to 0..1 before being stored.
		GUIMySettings.ButtonControlSize = Mathf.Clamp01(nextValue);
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}	
	private void JoystickSizeSliderClick(float nextValue) {
		GUIMySettings.JoystickControlSize = Mathf.Clamp01(nextValue);
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	private void TiltSensivitySliderClick(float nextValue) {
		GUIMySettings.TiltSensivity = Mathf.Clamp01(nextValue);
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	
	private void ButtonsOnLeftClick() {
		GUIMySettings.IsButtonControlOnRight = false;
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}	
	private void ButtonsOnRightClick() {
		GUIMySettings.IsButtonControlOnRight = true;
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	private void ButtonsOnSimpleClick() {
		// Toggles rather than sets, so each click flips the simple layout.
		GUIMySettings.IsButtonControlSimple = !GUIMySettings.IsButtonControlSimple;
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}	
	private void JoystickOnLeftClick() {
		GUIMySettings.IsJoystickControlOnRight = false;
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}
	private void JoystickOnRightClick() {
		GUIMySettings.IsJoystickControlOnRight = true;
		PlayerInput.Destroy();
		m_lastChangeTime = Time.realtimeSinceStartup;
	}	
}
