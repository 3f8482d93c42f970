/***************************************************************
* File: GUI/GUIControlModeButtonSimple.cs
* Description: This file contains the class GUIMyControlModeButtonSimple
				which derieves from GUIMyElement class.
* Notes: none
****************************************************************/

using UnityEngine;

/***************************************************************
* Class: GUIMyControlModeButtonSimple
* Description: This class deals with drawing the control mode 
				button and its select state
* Parent Classes: GUIMyElement
****************************************************************/
public class GUIMyControlModeButtonSimple : GUIMyElement {

	protected GUIMyButton m_ctrlModeBtn;

	/***************************************************************
	* Method: GUIMyControlModeButtonSimple (constructor)
	* Description: This constructor assigns the member variables the paramaters given
	* Parameters: rect, text, style, isSelected, onClick
	* Returns: void
	* Notes: none
	****************************************************************/	
	public GUIMyControlModeButtonSimple(Rect p_rect, string p_text, string p_style, bool p_isSelected, GUIMyButton.ButtonFunction p_onClick) : base(p_rect, p_text, true) {
		m_ctrlModeBtn = new GUIMyButton(rect, string.Empty, p_onClick, true, p_style);
		SetIsSelected(p_isSelected);
	}
	
	/***************************************************************
	* Method: SetIsSelected
	* Description: This function changes the GUIMyButtom m_ctrlModeBtn color states and isActive state
					based on boolean value passed in
	* Parameters: p_isSelected
	* Returns: void
	* Notes: none
	****************************************************************/
	public virtual void SetIsSelected(bool p_isSelected) {
		// Selected buttons are tinted green and made inactive, so the current mode cannot be
		// chosen again.
		m_ctrlModeBtn.color = p_isSelected ? new Color(0, 1, 0, 2) : Color.white;
		m_ctrlModeBtn.isActive = !p_isSelected;
	}
	
	/***************************************************************
	* Method: DrawActive
	* Description: This function calls the m_ctrlModeBtn Draw function to draw the GUIMyButton
	* Parameters: p_parent
	* Returns: void
	* Notes: none
	****************************************************************/
	public override void DrawActive(GUIBase p_parent) {
		m_ctrlModeBtn.Draw(p_parent);
	}
}
