/*
 * Groups check buttons so that checking one by click unchecks all the others. Each added button's
 * callback is wrapped to do this and then run the original callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIMyRadioButtonContainer : GUIMyElementBase
{
    private List<GUIMyCheckButton> m_buttons = new List<GUIMyCheckButton>();

    public void Add(GUIMyCheckButton checkButton)
    {
        GUIMyButton.ButtonFunction funct = checkButton.function;
        checkButton.function = () =>
            {
                // By now the toggle has already stored the new state. False means the user clicked
                // the checked button, so it is forced back on and the original callback is not
                // called. True unchecks every other button and then calls it.
                if (!checkButton.IsChecked)
                {
                    checkButton.IsChecked = true;
                }
                else
                {
                    foreach (GUIMyCheckButton btn in m_buttons)
                    {
                        if (checkButton != btn)
                        {
                            btn.IsChecked = false;
                        }
                    }

                    if (funct != null)
                    {
                        funct();
                    }
                }
            };


        m_buttons.Add(checkButton);
    }

    public override void Draw(GUIBase parent)
    {
        foreach (GUIMyCheckButton btn in m_buttons)
        {
            btn.Draw(parent);
        }
    }
}
