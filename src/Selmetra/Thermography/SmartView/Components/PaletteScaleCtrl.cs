using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for PaletteDisplay.
	/// </summary>
	public class PaletteScaleCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		// PaletteDisplay layout
		int saturationImageHeightPx = 8;
		/// <summary>
		/// Width in pixels of the color bar; saturation blocks, isotherm and alarm bands all use
		/// it.
		/// </summary>
		int paletteBarsWidth = 16;
		/// <summary>
		/// Horizontal gap between the bar and the Y axis line, also used as the tick length.
		/// </summary>
		int yAxisSpacing = 8;

		private System.ComponentModel.Container components = null;

		#region Palette interface

		private IRadiometricPalette _paletteInterface;
		public IRadiometricPalette PaletteInterface {
			get {
				return _paletteInterface;
			}
			set {
				// Unsubscribe from the old palette before swapping, so the control does not keep
				// redrawing for a palette it no longer shows.
				if (this.Palette != null) {
					this.Palette.PaletteChanged -= new Palette.PaletteChangedHandler(Palette_Changed);
				}
				_paletteInterface = value;
				if (this.Palette != null) {
					this.Palette.PaletteChanged += new Palette.PaletteChangedHandler(Palette_Changed);
					// Forces an immediate redraw for the newly assigned palette.
					Palette_Changed(this.Palette, PaletteChangedHint.Unknown);
				}
			}
		}
		
		/// <summary>
		/// Current Palette.
		/// </summary>
		private Palette Palette { get { if (this.PaletteInterface != null)  { return this.PaletteInterface.Palette; } else { return null; } } }

		/// <summary>
		/// Color alarm info.
		/// </summary>
		private TemperatureAlarm ColorAlarm { get { if (this.Palette != null) return this.Palette.ColorAlarm; else return null; } }
		#endregion

		#region Fusion interface
		private IFusion fusion;

		/// <summary>
		/// Fusion whose color alarm is shown on the scale.
		/// </summary>
		public IFusion Fusion {
			get {
				return fusion;
			}

			set {
					// Handler moves from the old fusion's alarm to the new one; a fusion without
					// an alarm is accepted but gets no redraw on alarm changes.
					if (this.Fusion != null && this.Fusion.ColorAlarm != null) {
						this.Fusion.ColorAlarm.TemperatureAlarmChanged -= new EventHandler(this.ColorAlarmChanged);
					}
					fusion = value;
					if (this.Fusion != null && this.Fusion.ColorAlarm != null) {
						// register for 'color alarm changed' event
						this.Fusion.ColorAlarm.TemperatureAlarmChanged += new EventHandler(this.ColorAlarmChanged);
					}
				}
		}
		#endregion

		#region Temperature units interface

		private TemperatureUnit unit;

		/// <summary>
		/// Temperature unit in which to draw scale.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit {
		
			get {
				return unit;
			}
		
			set {
				unit = value;
				// Redraw so labels and tick positions use the new unit.
				Invalidate();
			}
		}
		#endregion

		#region Isotherm ticks

		private bool displayIsothermTicks = false;

		public bool IsothermTicks {
		
			get {
				return displayIsothermTicks;
			}
		
			set {
				// No Invalidate here, so the change shows only at the next repaint.
				displayIsothermTicks = value;
			}
		}
		#endregion

		#region Font
		private Font _fntTickText;

		public override Font Font {
			get {
				// Without an assigned font a new Font is built on every read, so callers must
				// dispose it, as DrawUnits does with using.
				if (_fntTickText == null) {
					float fontsize = 10.0F;
					// Checks run from largest to smallest and each later one overwrites, so any
					// height above 500 ends at 20; 10 is kept only at 500 or less.
					if (this.Height > 2000)
						fontsize = 60;
					if (this.Height > 1500)
						fontsize = 50;
					if (this.Height > 1000)
						fontsize = 40;
					if (this.Height > 750)
						fontsize = 30;
					if (this.Height > 500)
						fontsize = 20;
					return new Font(FontFamily.GenericSansSerif, fontsize, FontStyle.Regular);
				} else {
					return _fntTickText;
				}

			}
			set {
				_fntTickText = value;
			}
		}
		private Font GetFont(Size drawingAreaSize) {
			float fontsize = 10.0F;

			// This block is overridden by the next one, which also matches any height above 2500.
			if (drawingAreaSize.Height > 2500)
			{
				if (drawingAreaSize.Width > 25)
				{
					fontsize = 36;
				}
				else
				{
					fontsize = 24;
				}
			}

			if (drawingAreaSize.Height > 2000)
			{
				if (drawingAreaSize.Width > 25)
				{
					fontsize = 36;
				}
				else
				{
					fontsize = 24;
				}
			}
			else if (drawingAreaSize.Height > 1500)
      {
        if (drawingAreaSize.Width > 25)
        {
          fontsize = 24;
        }
        else
        {
          fontsize = 18;
        }
      }
			else if (drawingAreaSize.Height > 1000)
      {
        if (drawingAreaSize.Width > 100)
        {
          fontsize = 20;
        }
        else
        {
          fontsize = 8 + 4;
        }
      }
			else if (drawingAreaSize.Height > 640)
      {
        fontsize = 10;
      }
			else if (drawingAreaSize.Height > 200)
      {
        fontsize = 8;
      }

			// Every size is scaled down by 0.7; for example a 1200 px tall, 50 px wide axis gives
			// 12 * 0.7 = 8.4 pt.
			fontsize = fontsize * 0.7f;
			return new Font(FontFamily.GenericSansSerif, fontsize, FontStyle.Regular);
		}

		#endregion


		#region Public properties

		/// <summary>
		/// Throws if no palette interface is set; DrawYAxis only reaches it after that check has
		/// passed.
		/// </summary>
		public bool UltracontrastPaletteEnabled { get { return this.PaletteInterface.UltraContrastEnabled; } }

		#endregion

		#region Value calculations

		/// <summary>
		/// Calculates the y coordinate for a temperature in the palette.
		/// </summary>
		protected int YFromTemperature(int y1, int y2, Temperature t1, Temperature t2, Temperature tmp) {
			int y;	// return value

			// Range between the two limit temperatures
			TemperatureRange r = new TemperatureRange(t1, t2);
		
			// Only divide when resultant division is larger than 0.05
			if (r.Span.GetAs(this.TemperatureUnit) > 0.05) {
				// Calculate number of pixels that represents Celcius
				double pixPerTemp  = ((double)y2 - (double)y1 + 1) / ((double)r.Span.GetAs(this.TemperatureUnit));

				// Calculate y
				y = (int)(((double)(t2 - tmp).GetAs(this.TemperatureUnit)) * pixPerTemp) + y1;
			
			} else { // Avoid division by zero or micro-values
				y = (y1 + y2) / 2;
			}

			// Return calculated y value
			return y;
		}
		#endregion

		#region Constructors
		public PaletteScaleCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			UpdateTranslations(false);
			// Prevents flicker since every change invalidates the whole control.
			this.DoubleBuffered = true;

		}
		#endregion

		public void UpdateTranslations(bool updateDynamicData) {
		}


		#region Clean up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			this.Name = "PaletteScaleCtrl";
			this.Size = new System.Drawing.Size(150, 240);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaletteDisplay_Paint);
			this.Resize += new System.EventHandler(this.PaletteDisplay_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Called when the control's main palette has changed.
		/// This function simply causes a refresh of the control.
		/// </summary>
		protected void Palette_Changed(object sender, PaletteChangedHint e) {
			// Every hint, including Unknown, leads to a full repaint.
			this.Invalidate();
		}

		#region Control event handlers
		/// <summary>
		/// Fires when the control is resized to invalidate the display so it will be completely redrawn.
		/// </summary>
		private void PaletteDisplay_Resize(object sender, System.EventArgs e) {
			// Make sure the entire control is re-drawn instead of partly because of the OnPaint() paintRect code
			this.Invalidate();
		}

		/// <summary>
		/// Called when the color alarm parameters change, or the
		/// fusion is switched.
		/// </summary>
		private void ColorAlarmChanged(object sender, EventArgs e) {
			this.Invalidate();
		}
		#endregion


		/// <summary>
		/// Paint the scale.
		/// </summary>
		private void PaletteDisplay_Paint (object sender, System.Windows.Forms.PaintEventArgs e) {
			if (this.Palette != null)
			{
				// Draw unit area
				Rectangle rectDrawArea = new Rectangle(new Point(0, 0), this.Size);
				// Units are laid out first because the low saturation block sits directly above
				// the units text.
				RectangleF rectUnits = DrawUnits(e.Graphics, rectDrawArea);

				//	Draw SaturationColorHigh
				Rectangle rectSatHigh = DrawSatHigh(e.Graphics, rectDrawArea);

				//  Draw SaturationColorLow
				Rectangle rectSatLow = DrawSatLow(e.Graphics, rectDrawArea, rectUnits);
				
				// Draw rest of PALETTE
				Rectangle rectPalette = DrawPalette(e.Graphics, rectDrawArea, rectSatLow, rectSatHigh);

				// Draw isotherm if present
				if (ColorAlarmMode.Isotherm == this.ColorAlarm.AlarmMode) {
					DrawIsotherm(e.Graphics, rectDrawArea, rectPalette);
				}
				else if (Fusion != null && this.Fusion.ColorAlarm != null && ColorAlarmMode.Range == this.Fusion.ColorAlarm.AlarmMode) 
				{
					DrawColorAlarm(e.Graphics, rectDrawArea, rectPalette);
				}

				// Draw Y axis
				if (_paletteInterface != null && this._paletteInterface.SupportsLevelSpan) 
				{
					DrawYAxis(e.Graphics, rectPalette);
				}

			}
		}


		private RectangleF DrawUnits(Graphics g, Rectangle rectDrawArea) {
			string strUnits = Temperature.GetUnitAbbreviation(this.TemperatureUnit);
			RectangleF rectUnits;
			// The using disposes the font only when the getter built it, so an assigned font
			// stays usable.
			Font f = this.Font;
			using (_fntTickText == null ? f : null) {
				SizeF sizeString = g.MeasureString(strUnits, f);
				int tmpBottom = (int)Math.Ceiling(sizeString.Height);

				// Draw palette on same spot as FieldRange with following layout:
				// - unit abbreviation
				// - FieldRange
				rectUnits = new RectangleF(0, rectDrawArea.Bottom - tmpBottom - 1, rectDrawArea.Width, tmpBottom );

				// Create drawing objects
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;	// Vertically center the text in the cell

				//  Draw Units
				g.DrawString(strUnits, f, SystemBrushes.ControlText, rectUnits, sf);
			}
			return rectUnits;
		}

		private Rectangle DrawSatHigh(Graphics g, Rectangle rectDrawArea) {
			// Draw SaturationColorHigh, on same center line as FieldRange with the following 
			// layout:
			// - Label
			//
			// - FieldRange (X extention, Y below top corner
			Rectangle rectSatHigh = new Rectangle(rectDrawArea.Left, rectDrawArea.Top, paletteBarsWidth, saturationImageHeightPx);

			Color high = this.Palette.SaturationColorHigh;
			if (this.Palette.SaturationColorType == PaletteSaturationType.None &&
			    this.Palette.ColorScheme.paletteColorsImage != null) {
				// Without explicit saturation colors the block repeats the palette image's second
				// top row instead of a fixed color.
				high = this.Palette.ColorScheme.paletteColorsImage.GetPixel(1, 1);
			}

			// Sample the y = 1 pixel so alphablending can be used
			g.FillRectangle(new SolidBrush(high), rectSatHigh);
			return rectSatHigh;
		}

		private Rectangle DrawSatLow(Graphics g, Rectangle rectDrawArea, RectangleF rectUnits) {
			// Draw SaturationColorLow
			Rectangle rectSatLow = new Rectangle(rectDrawArea.Left, (int)rectUnits.Top - saturationImageHeightPx, paletteBarsWidth, saturationImageHeightPx);

			Color low = this.Palette.SaturationColorLow;
			if (this.Palette.SaturationColorType == PaletteSaturationType.None &&
			    this.Palette.ColorScheme.paletteColorsImage != null) {
				// Samples the second row from the bottom, mirroring the top sample.
				low = this.Palette.ColorScheme.paletteColorsImage.GetPixel(1, this.Palette.ColorScheme.paletteColorsImage.Size.Height - 2);
			}

			// Sample the y = Height - 2 pixel so alphablending can be used
			g.FillRectangle(new SolidBrush(low), rectSatLow);
			return rectSatLow;
		}

		private Rectangle DrawPalette(Graphics g, Rectangle rectDrawArea, Rectangle rectSatLow, Rectangle rectSatHigh) {
			// Draw rest of PALETTE
			Rectangle rectPalette = new Rectangle(rectDrawArea.Left, rectSatHigh.Bottom, paletteBarsWidth, rectSatLow.Top - rectSatHigh.Bottom);
			// Exceptions are swallowed here, so a missing or invalid palette image leaves the bar
			// blank instead of stopping the paint.
			try {
				g.DrawImage(this.Palette.ColorScheme.paletteColorsImage, rectPalette);

				// Draw lines around drawn palette
				g.DrawRectangle(SystemPens.WindowFrame, rectDrawArea.Left, rectSatHigh.Top, paletteBarsWidth - 1, rectSatLow.Bottom - rectSatHigh.Top - 1);
				g.DrawRectangle(SystemPens.WindowFrame, rectPalette.X, rectPalette.Y, rectPalette.Width - 1, rectPalette.Height - 1);
			} catch {
			}
			return rectPalette;
		}

		private Rectangle DrawIsotherm(Graphics g, Rectangle rectDrawArea, Rectangle rectPalette) {
			Rectangle rectIsotherm = new Rectangle(0,0,0,0);

			if(this.ColorAlarm != null && ColorAlarmMode.Isotherm == this.ColorAlarm.AlarmMode) {
				int yPosMax = YFromTemperature(rectPalette.Top, rectPalette.Bottom - 1, this.Palette.Range.Min, this.Palette.Range.Max, this.ColorAlarm.ThresholdValues.Max);
				int yPosMin = YFromTemperature(rectPalette.Top, rectPalette.Bottom - 1, this.Palette.Range.Min, this.Palette.Range.Max, this.ColorAlarm.ThresholdValues.Min);

				// Clamps the band to the bar so thresholds beyond the range do not draw over the
				// saturation blocks.
				yPosMax = Math.Max(yPosMax, rectPalette.Top);
				yPosMin = Math.Min(yPosMin, rectPalette.Bottom - 1);

				// Inclusive height; if the thresholds lie entirely outside the range this can be
				// zero or negative.
				rectIsotherm = new Rectangle(rectDrawArea.Left, yPosMax, paletteBarsWidth, yPosMin - yPosMax + 1);

				g.FillRectangle(new SolidBrush(this.ColorAlarm.IsothermColor), rectIsotherm.Left + 1, rectIsotherm.Top + 1, rectIsotherm.Width - 2, rectIsotherm.Height - 2);
				// Draw outer line
				g.DrawRectangle(SystemPens.WindowFrame, rectIsotherm.Left, rectIsotherm.Top, rectIsotherm.Width - 1, rectIsotherm.Height - 1);
			}
			return rectIsotherm;
		}

		private Rectangle DrawColorAlarm(Graphics g, Rectangle rectDrawArea, Rectangle rectPalette) {
			Rectangle rectIsotherm = new Rectangle(0,0,0,0);

			if(this.Fusion != null && ColorAlarmMode.Range == this.Fusion.ColorAlarm.AlarmMode) {

				TemperatureRange tr = this.Fusion.ColorAlarm.ThresholdValues;

				Temperature plowlimit, phighlimit;
				// Picks the temperature limits of the band from the selection type; Below and
				// Visible both run from the lower threshold up to the range maximum.
				switch (this.Fusion.ColorAlarm.AlarmRange)
				{
					case ColorAlarmRangeSelection.Above:
						plowlimit = this.Palette.Range.Min;
						phighlimit = tr.Max;
						break;
					case ColorAlarmRangeSelection.Below:
					case ColorAlarmRangeSelection.Visible:
						plowlimit = tr.Min;
						phighlimit = this.Palette.Range.Max;
						break;
					default:
						plowlimit = tr.Min;
						phighlimit = tr.Max;
						break;
				}


				switch (this.Fusion.ColorAlarm.AlarmRange)
				{
					case ColorAlarmRangeSelection.Above:
					case ColorAlarmRangeSelection.Below:
					case ColorAlarmRangeSelection.Between:
					case ColorAlarmRangeSelection.Visible:
						// Selections listed here draw one band; any other selection draws two
						// bands, from the range minimum up to the lower threshold and from the
						// upper threshold up to the range maximum.
						rectIsotherm = DrawColorAlarm (g, rectDrawArea, rectPalette, plowlimit, phighlimit);
						break;
					default:
						DrawColorAlarm (g, rectDrawArea, rectPalette, this.Palette.Range.Min, plowlimit);
						rectIsotherm = DrawColorAlarm (g, rectDrawArea, rectPalette, phighlimit, this.Palette.Range.Max);
						break;
				}
			}
			return rectIsotherm;
		}

		/// <summary>
		/// Draws color alarm according to set object properties
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rectDrawArea"></param>
		 /// <param name="rectPalette"></param>
		/// <param name="lowLimit"></param>
		 /// <param name="highLimit"></param>
		/// <returns></returns>
		private Rectangle DrawColorAlarm(Graphics g, Rectangle rectDrawArea, Rectangle rectPalette, Temperature lowLimit, Temperature highLimit)
		{
			Rectangle rectIsotherm = new Rectangle(0,0,0,0);

			if(this.Fusion != null && Fusion.ColorAlarm.AlarmMode == ColorAlarmMode.Range) {
				int yPosMax = YFromTemperature(rectPalette.Top, rectPalette.Bottom - 1, this.Palette.Range.Min, this.Palette.Range.Max, highLimit);
				int yPosMin = YFromTemperature(rectPalette.Top, rectPalette.Bottom - 1, this.Palette.Range.Min, this.Palette.Range.Max, lowLimit);

				yPosMax = Math.Max(yPosMax, rectPalette.Top);
				yPosMin = Math.Min(yPosMin, rectPalette.Bottom - 1);

				rectIsotherm = new Rectangle(rectDrawArea.Left, yPosMax, paletteBarsWidth, yPosMin - yPosMax + 1);

				// Alarm bands are filled with the background color, blanking those parts of the
				// bar.
				g.FillRectangle(new SolidBrush(this.BackColor), rectIsotherm.Left + 1, rectIsotherm.Top + 1, rectIsotherm.Width - 2, rectIsotherm.Height - 2);
				// Draw outer line
				g.DrawRectangle(SystemPens.WindowFrame, rectIsotherm.Left, rectIsotherm.Top, rectIsotherm.Width - 1, rectIsotherm.Height - 1);
			}
			return rectIsotherm;
		}

		/// <summary>
		/// Draws Y-axis
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rectPalette"></param>
		/// <returns></returns>
		private Rectangle DrawYAxis(Graphics g, Rectangle rectPalette) {
			new Rectangle(new Point(0, 0), this.Size);
			// Palette drawn at same spot as SaturationColorHigh
			Rectangle rectYAxis = new Rectangle(rectPalette.Right + yAxisSpacing, rectPalette.Top, rectPalette.Width, rectPalette.Height - 1);
			g.DrawLine(SystemPens.WindowFrame, new Point(rectYAxis.Right, rectYAxis.Top), new Point(rectYAxis.Right, rectYAxis.Bottom));
			using (Font fTick = this.GetFont(rectYAxis.Size)) {
				RectangleF[] rectForbidden = new RectangleF[0];
				// Range limits are drawn first so later ticks are placed around their labels.
				RectangleF tickMaxArea = this.DrawTick(g, this.Palette.Range.Max, rectYAxis, rectPalette, rectForbidden, "F1", fTick, null);
				RectangleF tickMinArea = this.DrawTick(g, this.Palette.Range.Min, rectYAxis, rectPalette, rectForbidden, "F1", fTick, null);

				rectForbidden = new RectangleF[] { tickMaxArea, tickMinArea };

				if (IsothermTicks && this.ColorAlarm != null && ColorAlarmMode.Isotherm == this.ColorAlarm.AlarmMode) {
					RectangleF tickIsoMaxArea = this.DrawTick(g, this.ColorAlarm.ThresholdValues.Max, rectYAxis, rectPalette, rectForbidden, "F1", fTick, null);
					RectangleF tickIsoMinArea = this.DrawTick(g, this.ColorAlarm.ThresholdValues.Min, rectYAxis, rectPalette, rectForbidden, "F1", fTick, null);

					rectForbidden = new RectangleF[] { tickMaxArea, tickMinArea, tickIsoMaxArea, tickIsoMinArea };
				}

				// Calculate tick temperature interval
				SizeF sizeString = g.MeasureString("I", fTick);
				// Leaves about one and a half text heights per tick; e.g. a 240 px control with 15
				// px text gives 10 ticks.
				int maxTicks = (int)(this.Size.Height / sizeString.Height / 1.5);
				TemperatureSpan ts = this.CalculateTickSpan(maxTicks);
				
				// Decide how to format and round the ticks
				string format = "F0";
				// Decimals are shown only when a tick step would be under 0.9 degrees.
				if (this.Palette.Range.Span.GetAs(this.TemperatureUnit) / maxTicks < 0.9) {
					format = "F1";
				}

				// Display entire palette's contents
				if (!UltracontrastPaletteEnabled && ts.GetAs(TemperatureUnit) > 0) {
					// Rounds up to the next multiple of the step above the minimum; the modulus is
					// shifted positive for negative minimums, e.g. -7 with step 5 starts at -5.
					TemperatureSpan modulus = this.Palette.Range.Min % ts;
					if (modulus.GetAs(TemperatureUnit) < 0)
						modulus = modulus + ts;
					Temperature startT = this.Palette.Range.Min + ts - modulus;

					Temperature currT = startT;
					Temperature maxTemp = this.Palette.Range.Max;
					while (currT < maxTemp) {
						string label = currT.ToString(TemperatureUnit, false, format);
						DrawTick(g, currT, rectYAxis, rectPalette, rectForbidden, format, fTick, label);
						currT += ts;
					}
				}
			}
			return rectYAxis;
		}
	
		/// <summary>
		/// Draw tick
		/// </summary>
		/// <param name="g"></param>
		/// <param name="t"></param>
		/// <param name="rectYAxis"></param>
		/// <param name="rectPalette"></param>
		/// <param name="rectForbiddenAreas"></param>
		/// <param name="format"></param>
		/// <param name="font"></param>
		/// <param name="labelOverride"></param>
		/// <returns></returns>
		private RectangleF DrawTick(Graphics g, Temperature t, RectangleF rectYAxis, Rectangle rectPalette, RectangleF[] rectForbiddenAreas, string format, Font font, string labelOverride) {
			RectangleF rectTextArea = new RectangleF(0, 0 ,0 ,0);
			// No error checking on precise range here - we allow for some margin
			if (t >= this.Palette.Range.Min && t <= this.Palette.Range.Max) {
				float yTemperature = YFromTemperature(rectPalette.Top, rectPalette.Bottom - 1, this.Palette.Range.Min, this.Palette.Range.Max, t);
				RectangleF rectTick = new RectangleF(new PointF(rectYAxis.Right, yTemperature), new SizeF(yAxisSpacing, 1));
				string label = null;
				if (labelOverride != null) {
					label = labelOverride;
				} else {
					label = t.ToString(this.TemperatureUnit, false, format);
				}
				SizeF sizeString = g.MeasureString(label, font);
				float x = rectTick.Right - 1;
				float y = yTemperature - (sizeString.Height / 2);
				float width = sizeString.Width;
				float height = sizeString.Height;
				// Labels are kept from leaving the image at the top or left edge.
				if (x < 0) x = 0;
				if (y < 0) y = 0;
				rectTextArea = new RectangleF(x, y, width, height);
				
				// Hidden labels return an empty area so they never block later ticks.
				if (!IsForbiddenArea(rectTextArea, rectForbiddenAreas)) {
					// Draw tick
					g.DrawLine(SystemPens.WindowFrame, new PointF(rectTick.Left, rectTick.Top), new PointF(rectTick.Right - 1, rectTick.Bottom - 1));
					g.DrawString(label, font, SystemBrushes.ControlText, rectTextArea);
				} else {
					// Make sure there is NO TextArea
					rectTextArea = new RectangleF(0,0,0,0);
				}
			}
			return rectTextArea;
		}

		/// <summary>
		/// Checks if area is forbidden
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="rectForbiddenAreas"></param>
		/// <returns></returns>
		static private bool IsForbiddenArea(RectangleF rect, RectangleF[] rectForbiddenAreas) {
			bool forbidden = false;
			float yMargin = 5;
			// Shrinking vertically by 5 px lets labels overlap neighbours slightly before being
			// hidden; a RectangleF parameter is a copy, so the caller's rectangle is unchanged.
			rect.Inflate(0, -yMargin);
			foreach (RectangleF r in rectForbiddenAreas) {
				if (rect.IntersectsWith(r)) {
					forbidden = true;
					break;
				}
			}
			rect.Inflate(0, yMargin);
			return forbidden;
		}

		/// <summary>
		/// Calculates a TemperatureSpan that represents a 'nice' interval for
		/// scale ticks based on the specified number of ticks.
		/// </summary>

		protected TemperatureSpan CalculateTickSpan(int tickCount) {
			TemperatureSpan ts = null;
			if (this.Palette.Range != null) {
				ts = this.Palette.Range.Span.Clone;
				if (ts.GetAs(this.TemperatureUnit) > 0) {
					double nice = ExtendedMath.MakeNiceNumber(ts.GetAs(this.TemperatureUnit) / (double)tickCount, ExtendedMath.AnyDigit);
					// A result below 1 is computed again with the default digits option of
					// MakeNiceNumber.
					if (nice < 1) {
						nice = ExtendedMath.MakeNiceNumber(ts.GetAs(this.TemperatureUnit) / (double)tickCount);
					}
					// Never below 0.1 degrees, which bounds the number of ticks.
					nice = Math.Max(nice, 0.1);
					ts.SetAs(this.TemperatureUnit, nice);
				}
			}
			return ts;
		}

		/// <summary>
		/// Gets scale image for given report thumbnail or single palette report item
		/// </summary>
		/// <param name="palette">Palette from which to get image</param>
		/// <param name="unit">Temperature unit</param>
		/// <returns></returns>
		public static Image GetImage(IRadiometricPalette palette, TemperatureUnit unit) {
			return GetImage(palette, unit, new System.Drawing.Size(72, 240));
		}

		/// <summary>
		/// Gets scale image for given report thumbnail or single palette report item
		/// </summary>
		/// <param name="palette">Palette from which to get image</param>
		/// <param name="unit">Temperature wanted in FahrFENHEIT or CELCIUS</param>
		/// <param name="size">Size for the returned image</param>
		/// <returns>Scale image</returns>
		public static Image GetImage(IRadiometricPalette palette, TemperatureUnit unit, System.Drawing.Size size) 
		{
			// An offscreen control is created only to paint into a bitmap; it is never shown.
			PaletteScaleCtrl ctrlScalePaletteDisplay = new PaletteScaleCtrl();
			IFusion fusion = palette as IFusion;
			if (fusion != null) 
			{
				// Fusion is set before PaletteInterface because assigning the interface triggers
				// an immediate redraw.
				ctrlScalePaletteDisplay.Fusion = fusion;
			}
			ctrlScalePaletteDisplay.PaletteInterface = palette;
			// Prevent report images to be squeezed and hard to see
			if (size.Width < ctrlScalePaletteDisplay.Size.Width)	size.Width = ctrlScalePaletteDisplay.Size.Width;
			ctrlScalePaletteDisplay.Size = size;
			ctrlScalePaletteDisplay.TemperatureUnit = unit;

			// Scale image is relative square --> preserve WHITE background
			// Create and draw background
			Image background = new System.Drawing.Bitmap(size.Width, size.Height);
			using (System.Drawing.Graphics scaleGraphics = Graphics.FromImage(background)) 
			{
				// The clip rectangle is unused by the paint handler, so an empty one is passed.
				PaintEventArgs paintArgs = new PaintEventArgs(scaleGraphics, new Rectangle(0, 0, 0, 0));
				scaleGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, size.Width, size.Height);
				ctrlScalePaletteDisplay.PaletteDisplay_Paint(null, paintArgs);
			}

			return background;
		}
	}
}
