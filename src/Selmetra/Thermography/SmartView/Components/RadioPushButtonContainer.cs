using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Class for containing radio-push-buttons.  This is a glorified list with a few
    /// presentation functions.
    /// </summary>
    class RadioPushButtonContainer
    {
        /// <summary>
        /// Add a button to the container with a selected state.
        /// </summary>
        /// <param name="button"></param>
        /// <param name="selected"></param>
        public void Add(Button button, bool selected)
        {
            buttons.Add(button);
            button.Click += new EventHandler(button_Click);

            // Adding a button as selected takes the selection from the previous button. After
            // several selected adds, the last one wins.
            if (selected)
            {
                SetSelectedButton(button);
            }
            else
            {
                FormatAsUnselected(button);
            }
        }


        /// <summary>
        /// Set the selected button.
        /// </summary>
        /// <param name="button"></param>
        public void SetSelectedButton(Button button)
        {
            // Null, or the already selected button, is ignored. At most one button looks selected,
            // and once one is chosen the selection cannot be cleared here.
            if (button != null && button != selectedButton)
            {
                if (selectedButton != null)
                {
                    FormatAsUnselected(selectedButton);
                }

                selectedButton = button;

                if (selectedButton != null)
                {
                    FormatAsSelected(selectedButton);
                }
            }
        }


        /// <summary>
        /// Handle a button click by forcing the pressed button into the selected state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // Clicking the selected button keeps it selected, so these buttons act as radio
            // buttons, not toggles.
            SetSelectedButton(sender as Button);
        }


        /// <summary>
        /// Format a button to the selected visual state
        /// </summary>
        /// <param name="button"></param>
        private void FormatAsSelected(Button button)
        {
            button.FlatStyle = selectedStyle;
            button.BackColor = selectedColor;
        }


        /// <summary>
        /// Format a button to the unselected visual state.
        /// </summary>
        /// <param name="button"></param>
        private void FormatAsUnselected(Button button)
        {
            button.FlatStyle = unselectedStyle;
            button.BackColor = unselectedColor;
        }


        private List<Button> buttons = new List<Button>();
        /// <summary>
        /// With no initializer this is FlatStyle.Flat, the enum's zero value.
        /// </summary>
        private FlatStyle selectedStyle;
        private FlatStyle unselectedStyle = FlatStyle.Standard;
        private Color selectedColor = SystemColors.ControlDark;
        private Color unselectedColor = SystemColors.Control;
        private Button selectedButton;
    }
}
