#region	Description
//////////////////////////////////////////////////////////////////////
//
// Summary description for MarkerPoint.cs.cs
//
// Contains information for a point marker object, basically a spot meter.
//
//////////////////////////////////////////////////////////////////////
#endregion Description

using System;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using System.Collections.Generic;
using System.Globalization;
using Selmetra.Thermography.SmartView.Components.Properties;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for MarkerPoint object - a spot meter.
	/// </summary>
	public class MarkerPoint : MarkerRadiometric, IPointMarker
	{
        /// <summary>
        /// Controls whether SetLabelText appends the spot temperature or its delta to the label; it
        /// is meant to change through DisplayTemperatureOnLabel, which rebuilds the label.
        /// </summary>
        private Boolean displayTemperatureOnLabel = false;

		#region constructors
		public MarkerPoint(TemperatureRange cal,
			TemperatureRange display,
			TemperatureRange calTable,
			TemperatureUnit unit,
			PointF absCenter,
			PointF relativeCenter)
			: base(cal, display, calTable, unit)
		{
			// The spot is stored as a zero-size relative rectangle at the relative center and a
			// one-pixel absolute box; for example, absCenter (12.7, 30.2) gives corners (12, 30)
			// to (13, 31).
			Location = new IsiImageLocation(new RectangleF(relativeCenter.X, relativeCenter.Y, 0, 0),
				(int)absCenter.X, (int)absCenter.Y, (int)absCenter.X + 1, (int)absCenter.Y + 1);
		}
		#endregion

		#region implementation of virtual methods

		/// <summary>
		/// Leaves construction to the base class; NewTypeOfThis uses it to make a blank copy
		/// target.
		/// </summary>
		protected MarkerPoint() {}

        public string EmissivityDisplayString
        {
            get
            {
                String strSpotEmissivity = "";
                // This test reads the marker's own TemperatureUnit, not a parameter; when it is
                // None, or no emissivity is set, the string stays empty.
                if (TemperatureUnit.None != TemperatureUnit)
                {
                    if (null != this.Emissivity)
                        strSpotEmissivity = this.Emissivity.ToString();
                }
                return strSpotEmissivity;
            }
        }

        /// <summary>
        /// Formats the background temperature in the given unit using the marker's accurate and
        /// approximate ranges; returns an empty string when the unit is None or no background
        /// temperature is set.
        /// </summary>
        public string GetBackgroundTempDisplayString(TemperatureUnit unit)
        {
            String strSpotBackgroundTemp = "";
            if (TemperatureUnit.None != unit)
            {
                if (null != this.BackgroundTemp)
                    strSpotBackgroundTemp = BackgroundTemp.ToString(unit, this.AccurateRange, this.ApproximateRange);
            }
            return strSpotBackgroundTemp;
        }

        /// <summary>
        /// Same as the overload above, but includeUnit decides whether the unit suffix is written.
        /// </summary>
        public string GetBackgroundTempDisplayString(TemperatureUnit unit, Boolean includeUnit)
        {
            String strSpotBackgroundTemp = "";
            if (TemperatureUnit.None != unit)
            {
                if (null != this.BackgroundTemp)
                    strSpotBackgroundTemp = BackgroundTemp.ToString(unit, this.AccurateRange, this.ApproximateRange, includeUnit);
            }
            return strSpotBackgroundTemp;
        }

        /// <summary>
        /// The spot reading is the AverageTemp kept by the base class and may be null.
        /// </summary>
        public Temperature Temperature
        {
            get
            {
                return this.AverageTemp;
            }
        }


        #region IMarker interface methods

        /// <summary>
        /// Returns a one-element list holding Temperature, which may be null, and reports the
        /// sensor size as the size of RadiometricArea.
        /// </summary>
        public override IEnumerable<Temperature> GetAllTemperatures(int frameIndex, out Size sensorSize)
        {
            List<Temperature> temps = new List<Temperature>();
            sensorSize = this.RadiometricArea.Size;
            temps.Add(this.Temperature);

            return temps;
        }

        /// <summary>
        /// Returns an empty list for a spot; only the sensor size is filled in.
        /// </summary>
        public override IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, out Size sensorSize)
        {
            List<SensorTemperaturePoint> temps = new List<SensorTemperaturePoint>();
            sensorSize = this.RadiometricArea.Size;

            return temps;
        }



        /// <summary>
        /// Get the display string that corresponds to the temperature the user is seeing related to this marker.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public string GetTemperatureDisplayString(TemperatureUnit unit)
        {
            // Empty when the unit is None or there is no temperature; otherwise the temperature is
            // formatted with the marker's accurate and approximate ranges.
            String strSpotTemp = "";
            if (TemperatureUnit.None != unit)
            {
                if (null != this.Temperature)
                    strSpotTemp = Temperature.ToString(unit, this.AccurateRange, this.ApproximateRange);
            }
            return strSpotTemp;
        }

        /// <summary>
        /// Variant of the overload above where includeUnit decides whether the unit suffix is
        /// written.
        /// </summary>
        public string GetTemperatureDisplayString(TemperatureUnit unit, Boolean includeUnit)
        {
            String strSpotTemp = "";
            if (TemperatureUnit.None != unit)
            {
                if (null != this.Temperature)
                    strSpotTemp = Temperature.ToString(unit, this.AccurateRange, this.ApproximateRange, includeUnit);
            }
            return strSpotTemp;
        }


        public Boolean DisplayTemperatureOnLabel
        {
            get
            {
                return this.displayTemperatureOnLabel;
            }
            set
            {
                // The setter always rebuilds the label text and raises the image-changed event,
                // even when the value is unchanged.
                this.displayTemperatureOnLabel = value;
                this.SetLabelText();
                this.RaiseImageChangedEvent();
            }
        }

        protected override void SetDefaultProperties()
        {
            // Base defaults run first; assigning through the property then rebuilds the label with
            // the application setting applied.
            base.SetDefaultProperties();
            // load the application setting for this new point
            DisplayTemperatureOnLabel = Settings.Default.DisplayPointTempOnMarkerLabel;
        }

        public override IsiImage NewTypeOfThis()
        {
            return new MarkerPoint();
        }

        /// <summary>
        /// After the base properties are copied, the flag is set on the copy through its setter,
        /// which rebuilds the copy's label; a target that is not a MarkerPoint receives only the
        /// base properties.
        /// </summary>
        public override void CopyPropertiesTo(IsiImage newImage, Boolean showProgressBar)
        {
            base.CopyPropertiesTo(newImage, showProgressBar);
            MarkerPoint newMarker = newImage as MarkerPoint;

            if (newMarker != null)
            {
                newMarker.DisplayTemperatureOnLabel = this.DisplayTemperatureOnLabel;
            }
        }

        /// <summary>
        /// This is called by the parent menu in SmartView; it causes the edit view to appear for this marker.
        /// </summary>
        /// <param name="unit"></param>
        public override void EditProperties(TemperatureUnit unit)
        {
            Boolean supportEmissivityChanges = false;
            // Emissivity edits are offered only for radiometric or snapshot parent images, and
            // only when a temperature unit is shown.
            if ((ParentImage.ImageType == ImageTypes.RADIOMETRIC_IMAGE) ||
                (ParentImage.ImageType == ImageTypes.SNAPSHOT_IMAGE))
            {
                supportEmissivityChanges = true;
            }

            // emissivity support needs to be disabled when temperature is not being shown...
            if (TemperatureUnit.None == unit)
                supportEmissivityChanges = false;

            // The Marker is assigned in the initializer before ShowDialog opens the dialog
            // modally.
            new MarkerPointProperties(unit, supportEmissivityChanges) { Marker = this }.ShowDialog();
        }


		protected override void AddSelectionBoxes()
		{
			// Adds four selection boxes, one at each corner of the marker's unit square; each gets
			// a different sign pattern of the size 4 and adjust -1 offsets.
			SelectionBoxImage.MarkerPoint drawPoints = SelectionBoxImage.MarkerPoint.All;
			int horzAdjust = -1, vertAdjust = -1;
			int selBoxSize = 4;
			ChildImages.Add(new SelectionBoxImage(new PointF(0, 0), drawPoints, -selBoxSize, -selBoxSize, -horzAdjust, -vertAdjust));
			ChildImages.Add(new SelectionBoxImage(new PointF(0, 1), drawPoints, -selBoxSize, horzAdjust, -horzAdjust, selBoxSize));
			ChildImages.Add(new SelectionBoxImage(new PointF(1, 0), drawPoints, horzAdjust, -selBoxSize, selBoxSize, -horzAdjust));
			ChildImages.Add(new SelectionBoxImage(new PointF(1, 1), drawPoints, horzAdjust, horzAdjust, selBoxSize, selBoxSize));
		}

		protected override void RenderMe(Graphics g,
			Rectangle rectParent,
			Size topLevelDrawingSurfaceSize,
			Boolean forPrinting, IsiImage parentImage)
		{
			int nLineWidth = GetLineWidth(topLevelDrawingSurfaceSize, forPrinting);
			Rectangle drawRect = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);

			// Both brushes are disposed at the end of the method.
			Brush borderBrush = new SolidBrush(BorderColor);
			Brush insideBrush = new SolidBrush(Color);

            // Draws a crosshair: each arm is outerLength long, with a 1-pixel bar in the marker
            // color over a 3-pixel bar in the border color.
            int innerLength = 3;
			int innerWidth = 1;

            int outerLength = 5;
            if (forPrinting)
            {
                // When printing, the arm length grows with the page size; an 800x600 surface gives
                // 600 / 40 = 15, which replaces the default of 5.
                int minLengthPertinentToSize = Math.Min(topLevelDrawingSurfaceSize.Width, topLevelDrawingSurfaceSize.Height)/40;

                outerLength = Math.Max(outerLength, minLengthPertinentToSize);
            }

			// The length is forced odd so the arms center on the spot pixel: 5 and 15 stay as they
			// are, while 16 becomes 17.
			if (outerLength % 2 == 0) outerLength++;

			// Example: drawRect.X 100 and length 5 give outerX 98, so the horizontal bar covers x
			// 98 to 102, centered on 100.
			int outerX = drawRect.X - outerLength / 2;
			int outerX2 = outerX - 1;
			int outerY = drawRect.Y;
			int outerY2 = outerY - 1;
			int innerX = drawRect.X;
			int innerX2 = innerX - 1;
			int innerY = drawRect.Y - outerLength / 2;
			int innerY2 = innerY - 1;

			// The border bars are one pixel larger on every side (start -1, length +2, thickness
			// 3), so the 1-pixel colored bars drawn next sit inside them; with X 100 the
			// horizontal border spans x 97 to 103.
			g.FillRectangle(borderBrush, outerX2, outerY2,
				outerLength+2, innerLength);
			g.FillRectangle(borderBrush, innerX2, innerY2,
				innerLength, outerLength+2);

			g.FillRectangle(insideBrush, outerX, outerY,
				outerLength, innerWidth);
			g.FillRectangle(insideBrush, innerX, innerY,
				innerWidth, outerLength);
			borderBrush.Dispose();
			insideBrush.Dispose();
		}

		protected override Rectangle GetDrawLocation(Rectangle parentRect,
			Size topLevelDrawingSurfaceSize,
			Boolean forPrinting)
		{
			// Same scaling as the shape markers, except the click margin is 0, so the rectangle's
			// corner is the spot pixel; width and height come out 0 for the zero-size relative
			// rectangle.
			IsiImageLocation loc = Location;
			if (topLevelDrawingSurfaceSize.Width > 0)
			{
				loc = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
			}

			// Example: a relative Left of 0.5 in a parent 320 wide at X 0 gives 160.
			float left = loc.LocationRel.Left * parentRect.Size.Width + parentRect.X;
			float right = loc.LocationRel.Right * parentRect.Size.Width + parentRect.X;
			float top = loc.LocationRel.Top * parentRect.Size.Height + parentRect.Y;
			float bottom = loc.LocationRel.Bottom * parentRect.Size.Height + parentRect.Y;

			// set vicintiy of click
            int nsearchClick = 0;
			int xLoc = (int)left - nsearchClick;
			int yLoc = (int)top - nsearchClick;
			int width = (int)(right - left);
			int height = (int)(bottom - top);
			return new Rectangle(xLoc, yLoc, width, height);
		}

        /// <summary>
        /// Set the label text in a way similar to the highlights.
        /// </summary>
        public override void SetLabelText()
        {
            // The base class sets the label text first; a temperature line is added below it only
            // when the unit is not None, the flag is on and a temperature exists.
            base.SetLabelText();

            if (this.Label != null)
            {
                if (TemperatureUnit.None != TemperatureUnit)
                {
                    // now we support setting the main spot array temp in
                    // the Spot Label as an option
                    if (this.DisplayTemperatureOnLabel)
                    {
                        if (this.Temperature != null)
                        {
                            if (!String.IsNullOrEmpty(this.Label.Text))
                            {
                                // The temperature goes on its own line only when the label already
                                // has text.
                                this.Label.Text += Environment.NewLine;
                            }

                            // see if this marker is the reference marker
                            MarkerRadiometric myRadiometricMarker = this;
                            if (myRadiometricMarker != null)
                            {
                                // The reference marker for differences comes from the parent
                                // image, when that parent implements IMarkers.
                                IMarkers myIMarkers = this.ParentImage as IMarkers;
                                if (myIMarkers != null)
                                {
                                    Marker refMarker = myIMarkers.DeltaTRefMarker;
                                    if (refMarker != null)
                                    {
                                        // The reference is matched by Name, not by object
                                        // identity; the reference itself shows its own temperature
                                        // after refPointSymbol.
                                        if (this.Name == refMarker.Name)
                                        {
                                            // it's the ref marker, so just display the temp value prefixed
                                            // by the reconizable symbol
                                            this.Label.Text += refPointSymbol + Temperature.ToString(TemperatureUnit, this.AccurateRange, this.ApproximateRange, false);
                                            // Returning here skips the plain temperature that is
                                            // appended at the end.
                                            return;
                                        }
                                        else
                                        {
                                            MarkerRadiometric refMarker2 = refMarker as MarkerRadiometric;
                                            // Other markers show their difference from the
                                            // reference only when the reference is radiometric and
                                            // has an average temperature; otherwise the method
                                            // falls through to the plain temperature.
                                            if (refMarker2 != null && refMarker2.AverageTemp != null)
                                            {
                                                double convCelsiusTemp = 0;

                                                // The difference is taken in Celsius (a Kelvin
                                                // difference is the same) and ConvertToDisplayUnits
                                                // scales it to the display unit.
                                                switch (this.TemperatureUnit)
                                                {
                                                    case TemperatureUnit.Celsius:
                                                        {
                                                            // A difference has the same size in Celsius and
                                                            // Kelvin; for example, 35.0 °C minus 30.0 °C gives
                                                            // 5.0.
                                                            convCelsiusTemp = this.AverageTemp.Celsius - refMarker2.AverageTemp.Celsius;
                                                        }
                                                        break;
                                                    case TemperatureUnit.Fahrenheit:
                                                        {
                                                            convCelsiusTemp = this.AverageTemp.Celsius - refMarker2.AverageTemp.Celsius;
                                                        }
                                                        break;
                                                    case TemperatureUnit.Kelvin:
                                                        {
                                                            convCelsiusTemp = this.AverageTemp.Kelvin - refMarker2.AverageTemp.Kelvin;
                                                        }
                                                        break;
                                                }

                                                // ConvertToDisplayUnits scales the difference to the
                                                // display unit; a 5.0 difference shown in Fahrenheit
                                                // becomes 9.0 and is written as "9.00" in the
                                                // current culture after deltaSymbol.
                                                double deltaTemp = ConvertToDisplayUnits(convCelsiusTemp, TemperatureUnit);
                                                this.Label.Text += deltaSymbol + deltaTemp.ToString("F2", CultureInfo.CurrentCulture);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }

                            // This line is reached when there is no IMarkers parent, no reference
                            // marker, or a reference without a temperature.
                            this.Label.Text += Temperature.ToString(TemperatureUnit, this.AccurateRange, this.ApproximateRange, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert the Celsius double value to the equivalent in the unit provided in destUnit
        /// One potential source of error here -- is it OK use 9/5 to convert, or does the scale
        /// and offset need to come from the original temperature range data?
        /// </summary>
        /// <param name="celsiusValue"></param>
        /// <param name="destUnit"></param>
        /// <returns></returns>
        private double ConvertToDisplayUnits(double celsiusValue, TemperatureUnit destUnit)
        {
            // Converts only a temperature difference: Fahrenheit is scaled by 9/5 with no +32
            // offset, and Celsius and Kelvin values pass through unchanged, so 5 becomes 9 in
            // Fahrenheit.
            double convertedValue = celsiusValue;
            switch (destUnit)
            {
                case TemperatureUnit.Fahrenheit:
                    convertedValue = (9.0 * celsiusValue) / 5.0;
                    break;
                case TemperatureUnit.Kelvin:
                    convertedValue = celsiusValue; // the scale is the same, except for zero offset, which we don't deal with in the retrieved temps
                    break;
            }
            return convertedValue;
        }

        #endregion

        #endregion

        #region Routine to Communicate with user

		internal override String GetMarkerTemperaturesDelimited(int frameIndex, char tempSeparator, TemperatureUnit tu, int columnIdx)
		{
			// Builds one export cell: columnIdx separators followed by the formatted temperature;
			// columnIdx 2 with ';' gives the prefix ";;".
			String temp = String.Empty;
			// With columnIdx 0 or less, no padding is added.
			if (columnIdx > 0)
				temp = temp.PadRight(columnIdx , tempSeparator);

            // guard against the current situation where any observatory-level frame after the first
            // one is left null.  This is because not all methods implemented in FTV are implemented
            // for multi-framesets
            if (this.Temperature == null)
                return "";

            // The last argument is true when the separator is incompatible with a comma decimal,
            // so the formatter can swap the decimal separator.
            return temp + MarkerRadiometric.FormatTemperatureForExport(this.Temperature, tu, !MarkerRadiometric.IsCommaAllowedAsDecimalSeparator(tempSeparator));
		}

        #endregion

        #region IPointMarker Members

        public Boolean UpdateLocationFromSensorCoordinate(PointF absCenter, PointF relativeCenter)
        {
            // Uses the same location rule as the constructor: a zero-size relative rectangle plus
            // a one-pixel absolute box from the truncated center.
            Location = new IsiImageLocation(new RectangleF(relativeCenter.X, relativeCenter.Y, 0, 0),
				(int)absCenter.X, (int)absCenter.Y, (int)absCenter.X + 1, (int)absCenter.Y + 1);
            // Always reports success.
            return true;
        }

        #endregion
    }
}
