/*
 * A vertical marker control that shows one temperature in a spin box and moves itself up and down
 * so its pointer tip sits on the pixel row for that temperature. The mapping is linear: the
 * temperature limits' Max maps to the top of PixelLimits and the bottom row maps to the other end
 * of the span. Editing the spinner or dragging the control builds a new temperature, constrains it
 * to the limits and then the constraint, and copies it into the shared Temperature object. The
 * control repositions itself from that object's TemperatureChanged event. Property setters do
 * nothing visible until Load has set isControlLoaded, and two flags keep programmatic spinner
 * updates from being written back as edits.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

#endregion Usings

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Represents a single temperature to be drawn on an image.
    /// </summary>
    public class TemperatureCtrl : UserControl,
                                   IUpdateableTranslation
    {
        #region Control Constants

        /// <summary>
        /// grabWidth is the strip where the grip lines are painted; together with pointerWidth it
        /// is subtracted from the control width to size the spinner, so width 64 leaves 48 for the
        /// spinner.
        /// </summary>
        private const int grabWidth = 8;
        private const int pointerWidth = 8;

        #endregion Control Constants

        #region Private Members

        /// <summary>
        /// handlingTemperatureChanged is true while an outside temperature change is shown, and
        /// initializing is true during InitializeControls; either one makes the spinner's
        /// ValueChanged ignore the change. dragging lasts from a left press to any mouse release.
        /// </summary>
        private bool handlingTemperatureChanged         = false,
                     initializing                       = false,
                     dragging                           = false;
        /// <summary>
        /// Press position minus hot spot: with hot spot 9 and a press at y 5 it is -4, and a later
        /// move to y 8 with Location.Y 100 gives 8 + 4 + 100 = 112, the hot spot row in parent
        /// coordinates shifted by the 3-pixel move.
        /// </summary>
        private int dragStartPos;
                     
        /// <summary>
        /// False until Load, so setters called during construction or before the control is shown
        /// skip spinner setup and repositioning.
        /// </summary>
        private bool isControlLoaded                    = false;
        /// <summary>
        /// Row inside the control where the pointer tip is drawn and which is aligned with the
        /// temperature's pixel row.
        /// </summary>
        private int verticalHotSpot;

        #endregion Private Members

        #region Internal Representation

        Temperature         temperature;
        TemperatureRange    temperatureLimits,
                            temperatureConstraint;
        LeftRightAlignment  alignment;
        TemperatureUnit     unit;
        /// <summary>
        /// In parent coordinates; Top is the row for the limits' Max and Top + Height - 1 is the
        /// row for the other end of the span.
        /// </summary>
        Rectangle           yPixelLimits;
        /// <summary>
        /// regionPoints clip the control's window to the arrow shape; borderPoints trace its
        /// outline one pixel inside that region.
        /// </summary>
        Point[]             regionPoints;
        Point[]             borderPoints;

        private NumericUpDownWantsReturn temperatureSpinCtrl;

        #endregion  Internal Representation

        #region Public Interface

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Temperature Temperature
        {
            get { return temperature; }
            set
            {
                // The old temperature is unhooked first so it can no longer move this control
                // after being replaced.
                if (temperature != null)
                {
                    temperature.TemperatureChanged -= TemperatureValueChanged;
                }

                temperature = value;
                InitializeControls();

                if (temperature != null)
                {                
                    temperature.TemperatureChanged += TemperatureValueChanged;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemperatureRange TemperatureLimits
        {
            get { return temperatureLimits; }
            set
            {
                temperatureLimits = value;
                InitializeControls();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemperatureRange Constraint
        {
            get { return temperatureConstraint; }
            set
            {
                // The handler is moved from the old range to the new one so only the current
                // constraint re-constrains the temperature.
                if (Constraint != null)
                {
                    Constraint.TemperatureRangeChanged -= Constraint_TemperatureRangeChanged;
                }

                temperatureConstraint = value;

                if (Constraint != null)
                {
                    Constraint.TemperatureRangeChanged += Constraint_TemperatureRangeChanged;
                }

                InitializeControls();
            }
        }

        public Rectangle PixelLimits
        {
            get { return yPixelLimits; }
            set 
            { 
                yPixelLimits = value;
                InitializeControls();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemperatureUnit TemperatureUnit
        {
            get { return unit; }
            set
            {
                unit = value;
                InitializeControls();
            }
        }

        public LeftRightAlignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                temperatureSpinCtrl.UpDownAlign = alignment;
                // The text is aligned toward the pointer side: Left alignment puts the spinner at
                // the left and the pointer at the right.
                switch (alignment)
                {
                    case LeftRightAlignment.Left:
                        temperatureSpinCtrl.TextAlign = HorizontalAlignment.Right;
                        break;
                    case LeftRightAlignment.Right:
                        temperatureSpinCtrl.TextAlign = HorizontalAlignment.Left;
                        break;
                }

                switch (alignment)
                {
                    case LeftRightAlignment.Left:
                        temperatureSpinCtrl.Location = new Point(0, 0);
                        temperatureSpinCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                        break;
                    case LeftRightAlignment.Right:
                        temperatureSpinCtrl.Location = new Point(this.Size.Width - temperatureSpinCtrl.Size.Width + 1, 0);
                        temperatureSpinCtrl.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                        break;
                }
        
                // The pointer switches sides, so the region and outline must be rebuilt before the
                // next paint.
                CalculateDrawingPoints();

                if (isControlLoaded)
                {
                    SetControlLocation();
                    Invalidate(true);
                }
            }
        }

        public int VerticalHotSpot
        {
            get { return verticalHotSpot; }
            set 
            { 
                // The hot spot may sit up to half a height above or below the control; with height
                // 18 the range is -9 to 27.
                int min = -this.Size.Height / 2;
                int max = this.Size.Height * 3 / 2;

                verticalHotSpot = Math.Min(Math.Max(value, min), max);

                CalculateDrawingPoints();

                if (isControlLoaded)
                {
                    SetControlLocation();
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Editing needs a temperature, limits and a nonzero pixel height, because the pixel
        /// mapping divides by values derived from them.
        /// </summary>
        private bool ReadyForEditing
        {
            get { return (Temperature != null) && (TemperatureLimits != null) && (PixelLimits.Size.Height != 0); }
        }

        private ImageAnalysisCtrl parentImageAnalysisCtrl;
        public ImageAnalysisCtrl ParentImageAnalysisCtrl
        {
            get { return parentImageAnalysisCtrl; }
            set { parentImageAnalysisCtrl = value; }
        }

        #endregion Public Interface

        #region  Constructors and Destructors

        public TemperatureCtrl()
        {
            InitializeComponent();

            UpdateTranslations(false);
        }

        #endregion  Constructors and Destructors

        #region  Implementation of IUpdateableTranslation

        public void UpdateTranslations(bool updateDynamicData)
        {
        }

        #endregion  Implementation of IUpdateableTranslation

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region  Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.temperatureSpinCtrl = new Selmetra.Thermography.SmartView.Components.NumericUpDownWantsReturn();
            ((System.ComponentModel.ISupportInitialize)(this.temperatureSpinCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // temperatureSpinCtrl
            // 
            this.temperatureSpinCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.temperatureSpinCtrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.temperatureSpinCtrl.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.temperatureSpinCtrl.DecimalPlaces = 1;
            this.temperatureSpinCtrl.Enabled = false;
            this.temperatureSpinCtrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.temperatureSpinCtrl.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.temperatureSpinCtrl.Location = new System.Drawing.Point(0, 0);
            this.temperatureSpinCtrl.Name = "temperatureSpinCtrl";
            this.temperatureSpinCtrl.Size = new System.Drawing.Size(66, 18);
            this.temperatureSpinCtrl.TabIndex = 1;
            this.temperatureSpinCtrl.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.temperatureSpinCtrl.ValueChanged += new System.EventHandler(this.temperatureSpinCtrl_ValueChanged);
            this.temperatureSpinCtrl.Click += new System.EventHandler(this.temperatureSpinCtrl_Click);
            // 
            // TemperatureCtrl
            // 
            this.Controls.Add(this.temperatureSpinCtrl);
            this.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.Name = "TemperatureCtrl";
            this.Size = new System.Drawing.Size(64, 18);
            this.Load += new System.EventHandler(this.TemperatureCtrl_Load);
            this.VisibleChanged += new System.EventHandler(this.TemperatureCtrl_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TemperatureCtrl_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TemperatureCtrl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TemperatureCtrl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TemperatureCtrl_MouseUp);
            this.SizeChanged += new System.EventHandler(this.TemperatureCtrl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.temperatureSpinCtrl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion  Designer generated code

        #region Private Methods

        /// <summary>
        /// InitializeControls is deferred to here because it does nothing until isControlLoaded is
        /// set.
        /// </summary>
        private void TemperatureCtrl_Load(object sender, EventArgs e)
        {
            isControlLoaded = true;
            InitializeControls();
        }

        /// <summary>
        /// The Region is reset on every paint so the clickable and visible area follows the current
        /// arrow shape.
        /// </summary>
        private void TemperatureCtrl_Paint(object sender, PaintEventArgs e)
        {
            if (regionPoints != null && borderPoints != null)
            {
                GraphicsPath path = new GraphicsPath();

                path.AddPolygon(regionPoints);
                ((Control)sender).Region = new Region(path);

                e.Graphics.FillRectangle(new SolidBrush(this.BackColor), e.ClipRectangle);

                e.Graphics.DrawPolygon(SystemPens.ControlText, borderPoints);

                int x = 0;
                switch (Alignment)
                {
                    case LeftRightAlignment.Left:
                        x = this.Size.Width - grabWidth - pointerWidth;
                        break;
                    case LeftRightAlignment.Right:
                        x = pointerWidth;
                        break;
                }

                // Four light and dark line pairs centred vertically; with height 18 the light
                // lines fall on rows 5, 7, 9 and 11 and the dark lines one row below each.
                int  midHeight  = this.Size.Height / 2 - 4;
                for (int i = 0; i < 4; i++)
                {
                    e.Graphics.DrawLine(SystemPens.ControlLightLight, x + 1, midHeight + i * 2, x + grabWidth - 2, midHeight + i * 2);
                    e.Graphics.DrawLine(SystemPens.ControlDarkDark, x + 2, midHeight + i * 2 + 1, x + grabWidth - 1, midHeight + i * 2 + 1);
                }
            }
       }

        private void TemperatureCtrl_SizeChanged(object sender, EventArgs e)
        {
            // The height is locked to the spinner's height, and the spinner takes whatever width
            // remains after the grip and pointer strips.
            this.Size = new Size(this.Size.Width, temperatureSpinCtrl.Size.Height);
            temperatureSpinCtrl.Size = new Size(this.Size.Width - grabWidth - pointerWidth, temperatureSpinCtrl.Height);

            CalculateDrawingPoints();
            Invalidate(true);
        }

        /// <summary>
        /// Only user edits reach the body; changes made while showing an outside value or while
        /// initializing are skipped.
        /// </summary>
        private void temperatureSpinCtrl_ValueChanged(object sender, EventArgs e)
        {
            if (!handlingTemperatureChanged && !initializing && Temperature != null)
            {
                Temperature local = new Temperature(TemperatureUnit, (double)temperatureSpinCtrl.Value);

                // The limits are applied first, then the narrower constraint, so the constraint
                // has the final say.
                local.Constrain(TemperatureLimits);
                local.Constrain(Constraint);

                //Temporarily unhook the events from the spinner control so that we don't
                //get recursive event calls
                temperatureSpinCtrl.ValueChanged -= temperatureSpinCtrl_ValueChanged;

                // The limits are refreshed before the value so SetSpinValue clamps against the
                // current range.
                SetSpinLimits();
                SetSpinValue();

                temperatureSpinCtrl.ValueChanged += temperatureSpinCtrl_ValueChanged;

                // The shared object is written last; the control moves only through
                // TemperatureValueChanged when that object reports a change.
                Temperature.CopyFrom(local);
            }
        }

        private void temperatureSpinCtrl_Click(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// An outside value beyond the spinner range widens it rather than being clamped: with a
        /// range of 20 to 40, a value of 45 raises Maximum to 45.
        /// </summary>
        private void TemperatureValueChanged(object sender, EventArgs e)
        {
            handlingTemperatureChanged = true;

            decimal    decimalValue = (decimal)Temperature.GetAs(TemperatureUnit);

            if (decimalValue < temperatureSpinCtrl.Minimum)
            {
                temperatureSpinCtrl.Minimum = decimalValue;
            }

            if (decimalValue > temperatureSpinCtrl.Maximum)
            {
                temperatureSpinCtrl.Maximum = decimalValue;
            }

            SetSpinValue();
            SetControlLocation();
        
            handlingTemperatureChanged = false;
        }

        /// <summary>
        /// Only the temperature is re-constrained here; the spinner limits are recomputed on the
        /// next InitializeControls.
        /// </summary>
        private void Constraint_TemperatureRangeChanged(object sender, EventArgs e)
        {
            if (Temperature != null)
            {
                Temperature.Constrain(Constraint);
            }
        }

        private void TemperatureCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Temperature != null && TemperatureLimits != null)
            {
                // Dragging manually switches off the parent's full-time automatic rescaling so it
                // no longer drives the level and span.
                if (ParentImageAnalysisCtrl != null)
                {
                    ParentImageAnalysisCtrl.RescaleLevelSpanButton_FullTimeAutoEnabled = false;
                }

                dragging = true;
                // Stored relative to the hot spot so the grabbed point keeps its offset from the
                // tip while the control moves under the mouse.
                dragStartPos = e.Y - VerticalHotSpot;
             }
        }

        private void TemperatureCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                // Location.Y is read on every move, so the result stays in parent coordinates even
                // though e.Y is relative to a control that has already moved.
                int newValue = e.Y - dragStartPos + this.Location.Y;

                if (Temperature != null)
                {
                    Temperature local = TempFromY(newValue);
                    local.Constrain(TemperatureLimits);
                    local.Constrain(Constraint);
                    
                    Temperature.CopyFrom(local);
                }
            }
        }

        private void TemperatureCtrl_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }

        private void TemperatureCtrl_VisibleChanged(object sender, EventArgs e)
        {
            Control  control = sender as Control;

            // A marker that becomes visible is raised above its siblings so it is not hidden
            // behind other markers.
            if (control.Visible)
            {
                control.BringToFront();
            }
        }

        private void InitializeControls()
        {
            if (isControlLoaded)
            {
                // The previous flag is restored rather than cleared, so a nested call does not end
                // an outer initialization early.
                bool oldInitState = initializing;

                initializing = true;
                SetSpinLimits();
                SetSpinValue();
                SetSpinEnable();
                SetControlLocation();
                initializing = oldInitState;
            }
        }

        private void SetSpinValue()
        {
            if (Temperature != null)
            {
                decimal decimalValue = (decimal)Temperature.GetAs(TemperatureUnit);

                // without the test here, it will throw an Exception
                if (temperatureSpinCtrl.Minimum > decimalValue)
                {
                    temperatureSpinCtrl.Value = temperatureSpinCtrl.Minimum;
                }
                else if (temperatureSpinCtrl.Maximum < decimalValue)
                {
                    temperatureSpinCtrl.Value = temperatureSpinCtrl.Maximum;
                }
                else
                {
                    temperatureSpinCtrl.Value = decimalValue;
                }
            }
        }

        /// <summary>
        /// The limits are copied before Constrain so narrowing the spin range by the constraint
        /// leaves TemperatureLimits unchanged.
        /// </summary>
        private void SetSpinLimits()
        {
            if (TemperatureLimits != null)
            {
                TemperatureRange    spinRange = new TemperatureRange(TemperatureLimits);
                
                spinRange.Constrain(Constraint);
                
                temperatureSpinCtrl.Minimum = (decimal)spinRange.Min.GetAs(TemperatureUnit);
                temperatureSpinCtrl.Maximum = (decimal)spinRange.Max.GetAs(TemperatureUnit);
            }
        }

        private void SetSpinEnable()
        {
            temperatureSpinCtrl.Enabled = ReadyForEditing;
        }

        /// <summary>
        /// The control's top is set to the mapped row minus the hot spot, which puts the pointer
        /// tip exactly on that row.
        /// </summary>
        private void SetControlLocation()
        {
            if (ReadyForEditing)
            {
                this.Location = new Point(this.Location.X, YFromTemp() - VerticalHotSpot);
            }
        }

        private int YFromTemp()
        {
            return YFromTemp(Temperature);
        }

        /// <summary>
        /// Straight line through (Max, Top) with slope (Height - 1) / -Span: with limits 20 to 40,
        /// Top 10 and Height 201, m = -1 and 30 °C gives 10 + 10 = 20… more precisely -1 * (30 -
        /// 40) + 10 = 20. The result is truncated toward zero, and 0 is returned when the inputs
        /// are incomplete.
        /// </summary>
        private int YFromTemp(Temperature inputTemperature)
        {
            double  result = 0.0;

            bool ready = (inputTemperature != null) && (TemperatureLimits != null) && (PixelLimits.Size.Height != 0);

            if (ready)
            {
                double  m = (PixelLimits.Size.Height - 1) / -TemperatureLimits.Span.GetAs(TemperatureUnit);
                double  x1 = TemperatureLimits.Max.GetAs(TemperatureUnit),
                    x = inputTemperature.GetAs(TemperatureUnit),
                    y1 = PixelLimits.Top;
                
                result = m * (x - x1) + y1;
            }

            return (int)result;
        }

        /// <summary>
        /// Inverse of YFromTemp: with the same numbers, m = -0.1 and row 20 gives -0.1 * (20 - 10)
        /// + 40 = 39. The result is null when the limits or pixel height are missing.
        /// </summary>
        private Temperature TempFromY(int y)
        {
            bool ready = (TemperatureLimits != null) && (PixelLimits.Size.Height != 0);
            Temperature result = null;

            if (ready)
            {
                result = new Temperature();

                double  m = -TemperatureLimits.Span.GetAs(TemperatureUnit) / (PixelLimits.Size.Height - 1);
                double  x1 = PixelLimits.Top,
                        x = y,
                        y1 = TemperatureLimits.Max.GetAs(TemperatureUnit);
            
                double  newTemperature = m * (x - x1) + y1;

                result.SetAs(TemperatureUnit, newTemperature);
            }

            return result;

        }

        /// <summary>
        /// Each shape is a rectangle with a triangular tip at VerticalHotSpot; the region runs one
        /// pixel further out than the outline and its tip spans two rows, so the drawn border stays
        /// inside the clipped area.
        /// </summary>
        private void CalculateDrawingPoints()
        {
            int     width = this.Size.Width,
                    height = this.Size.Height;

            switch (Alignment)
            {
                case LeftRightAlignment.Left:
                    regionPoints = new Point[] { new Point(0, 0),
                                                 new Point(width - grabWidth + 1, 0),
                                                 new Point(width, VerticalHotSpot),
                                                 new Point(width, VerticalHotSpot + 1),
                                                 new Point(width - grabWidth + 1, height),
                                                 new Point(0, height) };

                    borderPoints = new Point[] { new Point(0, 0),
                                                 new Point(width - grabWidth, 0),
                                                 new Point(width - 1, VerticalHotSpot),
                                                 new Point(width - grabWidth, height - 1),
                                                 new Point(0, height - 1),
                                                 new Point(0, 0) };
                    break;
                case LeftRightAlignment.Right:
                    regionPoints = new Point[] { new Point(width, 0),
                                                 new Point(pointerWidth - 1, 0),
                                                 new Point(-1, VerticalHotSpot),
                                                 new Point(-1, VerticalHotSpot + 1),
                                                 new Point(pointerWidth - 1, height),
                                                 new Point(width, height) };

                    borderPoints = new Point[] { new Point(width - 1, 0),
                                                 new Point(pointerWidth, 0),
                                                 new Point( 0, VerticalHotSpot),
                                                 new Point(pointerWidth, height - 1),
                                                 new Point(width -1, height - 1),
                                                 new Point(width -1, 0) };
                    break;
            }
        }

        #endregion Private Methods
    }
}
