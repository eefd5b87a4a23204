/*
 * Builds a dialog whose size is worked out from its message text, an optional icon and buttons
 * added at run time, with an optional check box for not showing the message again. Setting
 * Message, MessageBoxIcon or IncludeDoNotTellMeAgainCheckBox, or calling AddButton, recomputes the
 * button positions or the form size, or both. AdjustFormSize grows or shrinks the form so that the
 * message, the icon and the button row each fit, and RepositionButtons centres the buttons in the
 * bottom panel. The caller reads Result after the dialog closes: it holds the text of the button
 * that was clicked, or the cancel button's text when the form was closed some other way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    public class ExtendedMessageBox : Form, IUpdateableTranslation
    {
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnMessageChanged();
            }
        }

        /// <summary>
        /// Extra width added around the button row when working out how wide the form must be.
        /// </summary>
        private readonly Size buttonsBufferSpace = new Size(24, 0);
        private readonly Size messageBufferSpace = new Size(8, 16);
        /// <summary>
        /// Space around the icon; only its width is used, added to the icon width in OnIconChanged.
        /// </summary>
        private readonly Size iconBufferSpace = new Size(16, 16);

        private string message;

        private Icon messageBoxIcon;

        public Icon MessageBoxIcon
        {
            get { return messageBoxIcon; }
            set
            {
                messageBoxIcon = value;
                OnIconChanged();
            }
        }

        /// <summary>
        /// Set by button_Click or, if still empty when the form closes, by
        /// ExtendedMessageBox_Closed; callers tell buttons apart by their text.
        /// </summary>
        private string result;

        public string Result
        {
            get { return result; }
        }

        private const int spaceBetweenButtons = 6;

        private System.ComponentModel.Container components = null;
        private Panel buttonsPanel;
        private Panel iconPanel;
        private Panel messagePanel;
        private CheckBox doNotTellMeAgainCheckBox;
        private Label messageLabel;
        /// <summary>
        /// Kept in step with the check box's Visible property by IncludeDoNotTellMeAgainCheckBox;
        /// the layout code reads this field.
        /// </summary>
        private bool includeDoNotTellMeAgainCheckBox;

        /// <summary>
        /// Adds up the widths of the Button controls in the bottom panel plus one gap between each
        /// pair, so that the check box is left out; two 88-pixel buttons give 88 + 88 + 6 = 182.
        /// </summary>
        private int WidthOfButtons
        {
            get
            {
                int numberOfButtons = 0;
                int buttonWidths = 0;
                foreach (Control control in buttonsPanel.Controls)
                {
                    if (control is Button)
                    {
                        numberOfButtons++;
                        buttonWidths += control.Width;
                    }
                }

                if (numberOfButtons > 1)
                {
                    buttonWidths += (numberOfButtons - 1) * spaceBetweenButtons;
                }
                return buttonWidths;
            }
        }

        public bool IncludeDoNotTellMeAgainCheckBox
        {
            get
            {
                return doNotTellMeAgainCheckBox.Visible;
            }
            set
            {
                doNotTellMeAgainCheckBox.Visible = value;
                includeDoNotTellMeAgainCheckBox = value;
                // The buttons are positioned before the form is resized, because both steps read
                // the check box's right edge.
                RepositionButtons();
                AdjustFormSize();
            }
        }

        public bool DoNotTellMeAgain
        {
            get
            {
                return doNotTellMeAgainCheckBox.Checked;
            }
            set
            {
                doNotTellMeAgainCheckBox.Checked = value;
            }
        }

        public ExtendedMessageBox()
        {
            InitializeComponent();
            UpdateTranslations(false);
        }

        /// <inheritdoc />
        public void UpdateTranslations(bool updateDynamicData)
        {
            doNotTellMeAgainCheckBox.Text = LanguageLookup.GetString("DO_NOT_DISPLAY_AGAIN");
        }

        #region Clean-up

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Event Handlers

        private void iconPanel_Paint(object sender, PaintEventArgs e)
        {
            if (MessageBoxIcon != null)
            {
                // Centres the icon in the panel; a 32-pixel icon in a 48-pixel panel is drawn at
                // offset (8, 8).
                Point displayPoint = new Point((iconPanel.Width - MessageBoxIcon.Width) / 2,
                    (iconPanel.Height - MessageBoxIcon.Height) / 2);
                e.Graphics.DrawIcon(MessageBoxIcon, displayPoint.X, displayPoint.Y);
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                result = button.Text;
                Close();
            }
        }

        private void ExtendedMessageBox_Closed(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Result))
            {
                if (CancelButton != null)
                {
                    // Closing with the window's close box or Escape leaves Result empty, so it
                    // takes the cancel button's text; it stays empty when no cancel button was
                    // set.
                    result = ((Button)CancelButton).Text;
                }
            }
        }

        #endregion

        public void AddButton(string buttonText)
        {
            AddButton(buttonText, false, false);
        }

        public void AddButton(string buttonText, bool accept, bool cancel)
        {
            Button button = new Button();
            button.Text = buttonText;
            button.Anchor = AnchorStyles.None;
            button.Width = 88;
            button.Height = 23;
            // Every button starts with tab index 1, and the accept button is moved to 0 so that it
            // takes focus first.
            button.TabIndex = 1;

            button.Click += new EventHandler(button_Click);
            buttonsPanel.Controls.Add(button);
            // Layout is redone on every call, so adding buttons one at a time keeps the row
            // centred.
            RepositionButtons();
            AdjustFormSize();

            if (accept)
            {
                AcceptButton = button;
                button.TabIndex = 0;
            }

            if (cancel)
            {
                CancelButton = button;
            }
        }

        private void OnMessageChanged()
        {
            messageLabel.Text = Message;
            AdjustFormSize();
        }

        private void OnIconChanged()
        {
            if (MessageBoxIcon != null)
            {
                iconPanel.Width = MessageBoxIcon.Width + iconBufferSpace.Width;
            }
            else
            {
                // A null icon collapses the icon panel to zero width, which gives the message the
                // full width.
                iconPanel.Width = 0;
            }
            AdjustFormSize();
        }

        /// <summary>
        /// Resize the form based on the text lengths.
        /// </summary>
        private void AdjustFormSize()
        {
            Size difference = new Size(0, 0);

            // The message is measured on a single line at the label's font, so the form widens to
            // fit it rather than wrapping it.
            Size messageSize = CreateGraphics().MeasureString(Message, messageLabel.Font).ToSize();
            messageSize += messageBufferSpace;

            // The icon area is treated as a square whose side is the icon panel's width.
            Size iconSize = new Size(iconPanel.Width, iconPanel.Width);
            Size buttonsSize = new Size(WidthOfButtons + buttonsBufferSpace.Width, 0);
            if (includeDoNotTellMeAgainCheckBox)
            {
                // With the check box shown, the button row must also fit the space to the check
                // box's right edge; with the 122-pixel check box at x 12 and two buttons this
                // gives 182 + 24 + 134 + 6 = 346, or 54 pixels more than a 292-pixel panel.
                buttonsSize.Width += doNotTellMeAgainCheckBox.Right + spaceBetweenButtons;
            }

            difference.Width = (iconSize.Width - iconPanel.Size.Width) + (messageSize.Width - messagePanel.Size.Width);
            // The form takes whichever width change is larger, the one the icon and message need
            // or the one the button row needs.
            difference.Width = Math.Max(difference.Width, buttonsSize.Width - buttonsPanel.Width);

            // The height change makes room for the taller of the message and the icon; the button
            // panel keeps its own height.
            difference.Height = Math.Max(messageSize.Height, iconSize.Height) - messagePanel.Size.Height;
            Size = new Size(Size.Width + difference.Width, Size.Height + difference.Height);
        }

        private void RepositionButtons()
        {
            // Centers the row of buttons in the panel, including the spacing between them,
            // while keeping the row to the right of the check box when it is included.
            int left = (buttonsPanel.Width / 2) - (WidthOfButtons / 2);
            // With a 292-pixel panel and two buttons the row starts at 146 - 91 = 55, and when the
            // check box is shown it is pushed right to 134 + 6 = 140.
            if (includeDoNotTellMeAgainCheckBox)
            {
                left = Math.Max(left, doNotTellMeAgainCheckBox.Right + spaceBetweenButtons);
            }
            foreach (Control control in buttonsPanel.Controls)
            {
                if (control is Button)
                {
                    control.Left = left;
                    // Each button is centred vertically in the panel and placed after the previous
                    // one with a 6-pixel gap.
                    control.Top = buttonsPanel.Height / 2 - (control.Height / 2);
                    left = control.Left + control.Width + spaceBetweenButtons;
                }
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.buttonsPanel = new Panel();
            this.doNotTellMeAgainCheckBox = new CheckBox();
            this.iconPanel = new Panel();
            this.messagePanel = new Panel();
            this.messageLabel = new Label();
            this.buttonsPanel.SuspendLayout();
            this.messagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.doNotTellMeAgainCheckBox);
            this.buttonsPanel.Dock = DockStyle.Bottom;
            this.buttonsPanel.Location = new Point(0, 48);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new Size(292, 40);
            this.buttonsPanel.TabIndex = 0;
            // 
            // doNotTellMeAgainCheckBox
            // 
            this.doNotTellMeAgainCheckBox.AutoSize = true;
            this.doNotTellMeAgainCheckBox.Location = new Point(12, 12);
            this.doNotTellMeAgainCheckBox.Name = "doNotTellMeAgainCheckBox";
            this.doNotTellMeAgainCheckBox.Size = new Size(122, 17);
            this.doNotTellMeAgainCheckBox.TabIndex = 6;
            this.doNotTellMeAgainCheckBox.Text = "Do not display again";
            this.doNotTellMeAgainCheckBox.UseVisualStyleBackColor = true;
            this.doNotTellMeAgainCheckBox.Visible = false;
            // 
            // iconPanel
            // 
            this.iconPanel.Dock = DockStyle.Left;
            this.iconPanel.Location = new Point(0, 0);
            this.iconPanel.Name = "iconPanel";
            this.iconPanel.Size = new Size(48, 48);
            this.iconPanel.TabIndex = 1;
            this.iconPanel.Paint += new PaintEventHandler(this.iconPanel_Paint);
            // 
            // messagePanel
            // 
            this.messagePanel.Controls.Add(this.messageLabel);
            this.messagePanel.Dock = DockStyle.Fill;
            this.messagePanel.Location = new Point(48, 0);
            this.messagePanel.Name = "messagePanel";
            this.messagePanel.Size = new Size(244, 48);
            this.messagePanel.TabIndex = 2;
            // 
            // messageLabel
            // 
            this.messageLabel.Dock = DockStyle.Fill;
            this.messageLabel.ImeMode = ImeMode.NoControl;
            this.messageLabel.Location = new Point(0, 0);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(244, 48);
            this.messageLabel.TabIndex = 5;
            this.messageLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ExtendedMessageBox
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(292, 88);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.iconPanel);
            this.Controls.Add(this.buttonsPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtendedMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Closed += new EventHandler(this.ExtendedMessageBox_Closed);
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.messagePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
