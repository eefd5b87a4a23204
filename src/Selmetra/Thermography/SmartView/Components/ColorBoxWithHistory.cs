using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// A control that displays recently used colors in a combobox form
    /// as well as allows user to open the color dialog for custom colors.
    /// </summary>
    public class ColorBoxWithHistory : UserControlWithHistory<Color>, IUpdateableTranslation
    {
        /// <summary>
        /// Width of the colour swatch drawn in front of the colour's name.
        /// </summary>
        private const int swatchWidth = 24;

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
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
        /// Creates a new ColorBoxWithHistory object
        /// </summary>
        public ColorBoxWithHistory()
        {
            addNewItemCommand = true;
            newItemText = LanguageLookup.GetString("NEW_COLOR_ELL");
            InitializeComponent();
            UpdateTranslations(false);
        }

        #region Private Fields
        private ColorDialog colorDialog;
        #endregion Private Fields

        private void InitializeComponent()
        {
            this.colorDialog = new ColorDialog();
            this.SuspendLayout();
            // Draw mode must be owner drawn - otherwise custom drawing won't be triggered.
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The dialog opens on the last selected color; Cancel restores that color so the "new
        /// color" entry does not stay selected.
        /// </summary>
        protected override void CreateNewObject()
        {
            Color lastColor = (lastSelectedObject is Color) ? (Color)lastSelectedObject : Color.Black;
            colorDialog.Color = lastColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                Color = colorDialog.Color;
            }
            else
            {
                Color = lastColor;
            }
        }

        /// <summary>
        /// Draws a swatch of the color followed by its name.
        /// </summary>
        protected override void DrawObject(Color item, DrawItemEventArgs e)
        {
            Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, swatchWidth, Math.Max(e.Bounds.Height - 4, 1));
            using (Brush brush = new SolidBrush(item))
            {
                e.Graphics.FillRectangle(brush, swatch);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlText, swatch);

            Brush textBrush = ((e.State & DrawItemState.Selected) != 0) ? SystemBrushes.HighlightText : SystemBrushes.ControlText;
            Rectangle textBounds = new Rectangle(swatch.Right + 4, e.Bounds.Top, Math.Max(e.Bounds.Right - swatch.Right - 4, 1), e.Bounds.Height);
            e.Graphics.DrawString(item.IsNamedColor ? item.Name : ColorTranslator.ToHtml(item), Font, textBrush, textBounds);
        }
    }
}
