using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// A control that displays recently used fonts in a combobox form
    /// as well as allows user to open the font dialog for custom fonts.
    /// </summary>
    public class FontBoxWithHistory : UserControlWithHistory<Font>, IUpdateableTranslation
    {
        /// <summary>
        /// Broadcasts when font changes.
        /// </summary>
        public event EventHandler FontChanged;

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font Font
        {
            get
            {
                return Object;
            }
            set
            {
                Object = value;
            }
        }

        /// <summary>
        /// Creates a new fontBoxWithHistory object
        /// </summary>
        public FontBoxWithHistory()
        {
            addNewItemCommand = true;
            newItemText = LanguageLookup.GetString("NEW_FONT_ELL");
            InitializeComponent();
            UpdateTranslations(false);
            ObjectChanged += new System.EventHandler(FontBoxWithHistory_ObjectChanged);
        }

        /// <inheritdoc />
        public override void UpdateTranslations(bool updateDynamicData)
        {
            base.UpdateTranslations(updateDynamicData);
        }

        #region Private Fields
        private FontDialog fontDialog;
        #endregion Private Fields

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fontDialog = new FontDialog();
            this.SuspendLayout();
            // Draw mode must be owner drawn - otherwise custom drawing won't be triggered.
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        private void FontBoxWithHistory_ObjectChanged(object sender, EventArgs e)
        {
            if (FontChanged != null)
                FontChanged(sender, e);
        }
        #endregion Events

        #region Methods

        /// <summary>
        /// Creates the new item.
        /// </summary>
        protected override void CreateNewObject()
        {
            // The dialog opens on the last selected font; Cancel restores that font so the "new
            // font" entry does not stay selected.
            fontDialog.Font = (Font)lastSelectedObject;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                Font = fontDialog.Font;
            }
            else
            {
                Font = (Font)lastSelectedObject;
            }
        }

        /// <summary>
        /// Measures the item width and height
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The measure item event args containing information about the item to be measured.</param>
        protected override void MeasureObject(Object sender, MeasureItemEventArgs e)
        {
            // Index -1 is passed for the edit portion of the list.
            if (e.Index >= 0) // Test must be done to avoid an error when -1 is passed in
            {
                Font itemFont = this.Items[e.Index] as Font;
                // Each entry is measured in its own family and style but at the control's font
                // size, so large fonts do not make huge rows.
                Font normalFont = new Font(itemFont.FontFamily, base.Font.Size, itemFont.Style);
                string displayText = GetFontDisplayString(normalFont);

                // normalFont can never be null here, because a failed cast already throws on the
                // line above.
                if (normalFont != null)
                {
                    // Measure the string, to find out how large to make the item.
                    SizeF stringSize = e.Graphics.MeasureString(displayText, normalFont);

                    // Set the height of the item, based on the height of the string.
                    e.ItemHeight = (int)Math.Round(stringSize.Height);

                    // Set the width of the item, based on the width of the string.
                    e.ItemWidth = (int)Math.Round(stringSize.Width)+2;

                    // Resizes the dropped down size to fit the font list
                    // Keeps at twice the form size so that it doesn't get the entire screen
                    this.DropDownWidth = Math.Min(Math.Max(this.DropDownWidth, e.ItemWidth), this.Width * 2);
                }
            }
        }

        /// <summary>
        /// Draws the font object to the list.
        /// </summary>
        /// <param name="item">The font item to be drawn.</param>
        /// <param name="e">Holds information about the draw item event.</param>
        protected override void DrawObject(Font item, DrawItemEventArgs e)
        {
            // Create a string to draw.
            string displayText = String.Empty;

            // Get font to draw
            Brush textBrush = SystemBrushes.ControlText;
            Font font = null;
            StringFormat strFmt = null;
            // List entries use the control's size; the edit box shows the selected font at its
            // real size, centered.
            if ((e.State & DrawItemState.ComboBoxEdit) == 0)
            {
                // Normal text
                font = new Font(item.FontFamily, base.Font.Size, item.Style);
                displayText = GetFontDisplayString(item);
            }
            else
            {
                // Selected text in combobox
                font = item;
                displayText = GetFontDisplayString(font);

                // Center the text
                strFmt = StringFormat.GenericDefault;
                strFmt.Alignment = StringAlignment.Center;
                strFmt.FormatFlags |= StringFormatFlags.NoWrap;
                strFmt.LineAlignment = StringAlignment.Center;
            }

            // Choose the text color
            if ((e.State & DrawItemState.Selected) != 0)
            {
                // Change the text color to highlight.
                textBrush = SystemBrushes.HighlightText;
            }

            // Draw the text onto the item.
            e.Graphics.DrawString(displayText, font, textBrush, e.Bounds, strFmt);
        }

        // creates the string used for display
        private static string GetFontDisplayString(Font font)
        {
            // A size of 10.5 rounds to 10, so the display shows, for example, "Arial, 10" in the
            // current culture.
            int size = (int)Math.Round(font.Size);
            return font.Name + ", " + size.ToString(CultureInfo.CurrentCulture);
        }
        #endregion
    }
}
