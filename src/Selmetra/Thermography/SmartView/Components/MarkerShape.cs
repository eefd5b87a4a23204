/*
 * Base for shape markers that report min, max and average temperatures over a region, turning
 * those values into display strings and appending them to the marker's label. Three flags choose
 * which values appear on the label. Each flag setter rebuilds the label through SetLabelText and
 * raises an image-changed event. The flags are seeded from application settings in
 * SetDefaultProperties and carried to another marker in CopyPropertiesTo. The display getters
 * return an empty string when the marker's own TemperatureUnit is None or the value they need is
 * null.
 */
using System;
using System.Text;
using Selmetra.Thermography.SmartView.Components;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    public abstract class MarkerShape : MarkerRadiometric, IShapeMarker
    {
        /// <summary>
        /// Backing fields for the label flags; they are changed through the properties below so the
        /// label and image-changed listeners stay in step.
        /// </summary>
        private bool displayMinOnLabel;
        private bool displayMaxOnLabel;
        private bool displayAvgOnLabel;

        #region IShapeMarker Members
        /// <summary>
        /// Empty when the marker has no temperature unit or no emissivity; otherwise it is the
        /// emissivity's own ToString.
        /// </summary>
        public string EmissivityDisplayString
        {
            get
            {
                string stemp = string.Empty;
                if (TemperatureUnit.None != TemperatureUnit && null != Emissivity)
                {
                    stemp = Emissivity.ToString();
                }
                return stemp;
            }
       
        }

        /// <summary>
        /// The guard tests the marker's TemperatureUnit, not the unit argument, so a marker whose
        /// unit is None returns empty even when the caller asks for Celsius. The argument only
        /// picks the output unit, and the value is formatted with AccurateRange and
        /// ApproximateRange.
        /// </summary>
        public string GetBackgroundTempDisplayString(TemperatureUnit unit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != BackgroundTemp)
            {
                stemp = BackgroundTemp.ToString(unit, AccurateRange, ApproximateRange);
            }
            return stemp;
            
        }

        /// <summary>
        /// Same guards as the one-argument overload; includeUnit is passed through to the formatter
        /// to say whether the unit is included in the text.
        /// </summary>
        public string GetBackgroundTempDisplayString(TemperatureUnit unit, bool includeUnit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != BackgroundTemp)
            {
                stemp = BackgroundTemp.ToString(unit, AccurateRange, ApproximateRange, includeUnit);
            }
            return stemp;

        }

        /// <summary>
        /// Reads TempRange.Min, and is empty when TempRange is null or the marker unit is None.
        /// </summary>
        public string GetMinTempDisplayString(TemperatureUnit unit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != TempRange)
            {
                stemp = TempRange.Min.ToString(unit, AccurateRange, ApproximateRange);
            }
            return stemp;

        }

        public string GetMinTempDisplayString(TemperatureUnit unit, bool includeUnit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != TempRange)
            {
                stemp = TempRange.Min.ToString(unit, AccurateRange, ApproximateRange, includeUnit);
            }
            return stemp;

        }

        /// <summary>
        /// Max counterpart of GetMinTempDisplayString, with the same guards on TempRange and the
        /// marker unit.
        /// </summary>
        public string GetMaxTempDisplayString(TemperatureUnit unit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != TempRange)
            {
                stemp = TempRange.Max.ToString(unit, AccurateRange, ApproximateRange);
            }
            return stemp;
            
        }

        public string GetMaxTempDisplayString(TemperatureUnit unit, bool includeUnit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != TempRange)
            {
                stemp = TempRange.Max.ToString(unit, AccurateRange, ApproximateRange, includeUnit);
            }
            return stemp;

        }

        /// <summary>
        /// Uses AverageTemp rather than TempRange, so it can be empty while the min and max strings
        /// are not.
        /// </summary>
        public string GetAvgTempDisplayString(TemperatureUnit unit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != AverageTemp)
            {
                stemp = AverageTemp.ToString(unit, AccurateRange, ApproximateRange);
            }
            return stemp;

        }

        public string GetAvgTempDisplayString(TemperatureUnit unit, bool includeUnit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit && null != AverageTemp)
            {
                stemp = AverageTemp.ToString(unit, AccurateRange, ApproximateRange, includeUnit);
            }
            return stemp;

        }

        /// <summary>
        /// Only the unit guard applies here. Stdev goes through ConvertToDisplayUnits and is fixed
        /// to two decimals, so 1.234 shown in Fahrenheit becomes 1.234 × 9 / 5 = 2.2212, printed as
        /// "2.22".
        /// </summary>
        public string StdevDisplayString(TemperatureUnit unit)
        {
            string stemp = string.Empty;
            if (TemperatureUnit.None != TemperatureUnit)
            {
                stemp = this.ConvertToDisplayUnits(Stdev,unit).ToString("F2");
            }
            return stemp;
        }

        /// <summary>
        /// Scales by 9/5 without the +32 offset, which is what a spread such as a standard
        /// deviation needs: a 5 °C spread becomes 9 °F. Celsius and any other unit return the input
        /// unchanged.
        /// </summary>
        private double ConvertToDisplayUnits(double celsiusValue, TemperatureUnit destUnit)
        {
            double destValue = celsiusValue;
            switch (destUnit)
            {
                case TemperatureUnit.Fahrenheit:
                    destValue = (9.0d * celsiusValue) / 5.0d;
                    break;
                case TemperatureUnit.Celsius:
                    destValue = celsiusValue;
                    break;
            }
            return destValue;
        }

        /// <summary>
        /// The setter acts only on a real change. It rebuilds the label text before raising the
        /// image-changed event, so listeners already see the new label.
        /// </summary>
        public bool DisplayMinOnLabel
        {
            get
            {
                return this.displayMinOnLabel;
            }
            set
            {
                if (this.displayMinOnLabel != value)
                {
                    this.displayMinOnLabel = value;
                    SetLabelText();
                    RaiseImageChangedEvent();
                }
            }
        }

        public bool DisplayMaxOnLabel
        {
            get
            {
                return this.displayMaxOnLabel;
            }
            set
            {
                if (this.displayMaxOnLabel != value)
                {
                    this.displayMaxOnLabel = value;
                    SetLabelText();
                    RaiseImageChangedEvent();
                }
            }
        }

        public bool DisplayAverageOnLabel
        {
            get
            {
                return this.displayAvgOnLabel;
            }
            set
            {
                if (this.displayAvgOnLabel != value)
                {
                    this.displayAvgOnLabel = value;
                    SetLabelText();
                    RaiseImageChangedEvent();
                }
            }
        }

        #endregion

        /// <summary>
        /// Passes the ranges and unit straight to MarkerRadiometric; the three label flags start
        /// out false here.
        /// </summary>
        protected MarkerShape(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit unit)
            : base(cal, display, calTable, unit)
        {
        }   
        
        /// <summary>
        /// Bring up the "advanced" marker editing dialog.
        /// </summary>
        /// <param name="unit">Temperature unit used for display.</param>
        public override void EditProperties(TemperatureUnit unit)
        {
            // Emissivity can be edited only when the parent is not a multiple-image type and the
            // unit is not None; either condition on its own turns the option off.
            bool isTimeSeries = this.ParentImage.ImageType == ImageTypes.MultipleImage;
            bool displayRadiometricData = TemperatureUnit.None != unit;          
            bool supportEmissivityChanges = !isTimeSeries && displayRadiometricData;
            MarkerShapeProperties rp = new MarkerShapeProperties(unit,supportEmissivityChanges);
            rp.Marker = this;
            // ShowDialog is modal and returns once the dialog closes.
            rp.ShowDialog();
        }

        /// <summary>
        /// Assigns through the property setters, so any flag that differs from its current value
        /// also rebuilds the label and raises the image-changed event. These settings are the same
        /// ones that MarkerShapeProperties.OnOK writes.
        /// </summary>
        protected override void SetDefaultProperties()
        {
            base.SetDefaultProperties();
            this.DisplayAverageOnLabel = Properties.Settings.Default.DisplayAverageOnMarkerLabel;
            this.DisplayMaxOnLabel = Properties.Settings.Default.DisplayMaxOnMarkerLabel;
            this.DisplayMinOnLabel = Properties.Settings.Default.DisplayMinOnMarkerLabel;
        }

        /// <summary>
        /// Sets a marker's label;
        /// </summary>
        public override void SetLabelText()
        {
            // The base builds the first part of the label, and the blocks below append to it in a
            // fixed order: max, then average, then min. Each line gets a leading newline only if
            // the label already has text. For example, if the base leaves the text empty and only
            // average is on, the label is just the average line. The %1 placeholder in each
            // localized template is replaced by the value formatted without its unit.
            base.SetLabelText();
            // Nothing is appended when there is no label or the marker has no temperature unit.
            if (Label != null && TemperatureUnit != TemperatureUnit.None)
            {
                if (DisplayMaxOnLabel && TempRange != null)
                {
                    if (!string.IsNullOrEmpty(Label.Text))
                    {
                        Label.Text += System.Environment.NewLine;
                    }
                    string max = LanguageLookup.GetString(LanguageResourceIds.MAX_PERCENT_1).Replace("%1", TempRange.Max.ToString(TemperatureUnit, AccurateRange, ApproximateRange,false));
                    Label.Text += max;
                }
                if (DisplayAverageOnLabel && AverageTemp != null)
                {
                    if (!string.IsNullOrEmpty(Label.Text))
                    {
                        Label.Text += System.Environment.NewLine;
                    }
                    string avg = LanguageLookup.GetString(LanguageResourceIds.AVG_PERCENT_1).Replace("%1", AverageTemp.ToString(TemperatureUnit, AccurateRange, ApproximateRange,false));
                    Label.Text += avg;
                }
                if (DisplayMinOnLabel && TempRange != null)
                {
                    if (!string.IsNullOrEmpty(Label.Text))
                    {
                        Label.Text += System.Environment.NewLine;
                    }
                    string min = LanguageLookup.GetString(LanguageResourceIds.MIN_PERCENT_1).Replace("%1", TempRange.Min.ToString(TemperatureUnit, AccurateRange, ApproximateRange,false));
                    Label.Text += min;
                }
            }
        }

        public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
        {
            // Base properties are copied first. The flags are copied only when the target is also
            // a MarkerShape, and they go through its setters so its label is rebuilt.
            base.CopyPropertiesTo(newImage, showProgressBar);

            MarkerShape MarkerShape = newImage as MarkerShape;
            if (MarkerShape != null)
            {
                MarkerShape.DisplayMinOnLabel = this.DisplayMinOnLabel;
                MarkerShape.DisplayMaxOnLabel = this.DisplayMaxOnLabel;
                MarkerShape.DisplayAverageOnLabel = this.DisplayAverageOnLabel;
            }       
        }
    }    
}
