/*
 * Stores one temperature as a Celsius double and converts to and from Fahrenheit and Kelvin on
 * every read and write, so all unit paths end in the Celsius setter. That setter ignores changes
 * of 0.005 or less and otherwise raises TemperatureChanged, which TemperatureRange uses to keep
 * its bounds, level and span in step. The operators mix temperatures with TemperatureSpan: the
 * difference of two temperatures is a span, and a temperature plus or minus a span is a new
 * temperature. Text output uses a process-wide display precision and can mark values outside an
 * accurate or approximate range.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using Selmetra.Thermography.IRAccess.Language;
    using System;

    public class Temperature
    {
        private const TemperatureRange defaultAccurateRange = null;
        private const TemperatureRange defaultApproximateRange = null;
        private const TemperatureUnit defaultTemperatureUnit = TemperatureUnit.Celsius;
        private const bool defaultShowUnits = true;
        private double temperatureC;
        private const string clipLowIndicator = "<";
        private const string clipHighIndicator = ">";
        private const string approximateIndicator = "~";
        private static string displayPrecisionFormatString = "F1";
        /// <summary>
        /// Shared by every Temperature in the process; it picks the number format for all ToString
        /// overloads that take no format.
        /// </summary>
        private static int displayPrecision = 1;
        public event EventHandler TemperatureChanged;

        public Temperature()
        {
        }

        /// <summary>
        /// Units other than Celsius, Fahrenheit and Kelvin match no case in SetAs, so the value
        /// stays 0 °C.
        /// </summary>
        public Temperature(TemperatureUnit unit, double temperature) : this()
        {
            this.SetAs(unit, temperature);
        }

        /// <summary>
        /// The copy gets the value only; handlers attached to t are not carried over.
        /// </summary>
        public Temperature(Temperature t) : this()
        {
            this.CopyFrom(t);
        }

        /// <summary>
        /// Example: 100 → 100 × 9 / 5 + 32 = 212.
        /// </summary>
        private static double CToF(double celsiusTemp)
        {
            return ((celsiusTemp * 9.0) / 5.0) + 32.0;
        }

        /// <summary>
        /// KToC subtracts the same offset, so 0 °C reads as about 273.15 and converts back to 0
        /// apart from rounding.
        /// </summary>
        private static double CToK(double celsiusTemp)
        {
            return (celsiusTemp + 273.14999389648437);
        }

        /// <summary>
        /// Goes through the Celsius setter, so spans of 0.005 or less change nothing and raise no
        /// event.
        /// </summary>
        public void AddTemperatureSpan(TemperatureSpan ts)
        {
            this.Celsius += ts.Celsius;
        }

        /// <summary>
        /// Clamps to the bound that was crossed by copying its value; a null constraint leaves the
        /// value as is. Only one bound is tested per call, so it expects constraint.Min ≤
        /// constraint.Max. Example: 150 with a 0..100 constraint becomes 100 and raises
        /// TemperatureChanged.
        /// </summary>
        public void Constrain(TemperatureRange constraint)
        {
            if (constraint != null)
            {
                if (this < constraint.Min)
                {
                    this.CopyFrom(constraint.Min);
                }
                else if (this > constraint.Max)
                {
                    this.CopyFrom(constraint.Max);
                }
            }
        }

        /// <summary>
        /// Routed through the Celsius setter, so a source within 0.005 of the current value is not
        /// copied: copying 20.004 onto 20.0 leaves 20.0.
        /// </summary>
        public void CopyFrom(Temperature t)
        {
            this.SetAs(TemperatureUnit.Celsius, t.Celsius);
        }

        private static double FToC(double fahrenheitTemp)
        {
            return (((fahrenheitTemp - 32.0) * 5.0) / 9.0);
        }

        /// <summary>
        /// Hashes the Celsius value. The == and != operators are not overloaded, so they still
        /// compare references, while &lt;, &lt;=, &gt; and &gt;= compare values.
        /// </summary>
        public override int GetHashCode()
        {
            return this.temperatureC.GetHashCode();
        }

        /// <summary>
        /// Returns 0.0 for None, Unknown and LEVEL_SPAN.
        /// </summary>
        public double GetAs(TemperatureUnit unit)
        {
            double retValue = 0.0;
            switch (unit)
            {
                case TemperatureUnit.Celsius:
                    retValue = this.Celsius;
                    break;

                case TemperatureUnit.Fahrenheit:
                    retValue = this.Fahrenheit;
                    break;

                case TemperatureUnit.Kelvin:
                    retValue = this.Kelvin;
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Reads the same lookup keys as GetUnitAbbreviation; units without a case give an empty
        /// string.
        /// </summary>
        public static string GetUnitName(TemperatureUnit unit)
        {
            string retValue = string.Empty;
            switch (unit)
            {
                case TemperatureUnit.Celsius:
                    retValue = LanguageLookup.GetString("UNIT_SYMBOL_C");
                    break;

                case TemperatureUnit.Fahrenheit:
                    retValue = LanguageLookup.GetString("UNIT_SYMBOL_F");
                    break;

                case TemperatureUnit.Kelvin:
                    retValue = LanguageLookup.GetString("UNIT_SYMBOL_K");
                    break;
            }
            return retValue;
        }

        public static string GetUnitAbbreviation(TemperatureUnit unit)
        {
            string retValue = string.Empty;
            switch (unit)
            {
                case TemperatureUnit.Celsius:
                    retValue = LanguageLookup.GetString("UNIT_SYMBOL_C");
                    break;

                case TemperatureUnit.Fahrenheit:
                    retValue = LanguageLookup.GetString("UNIT_SYMBOL_F");
                    break;

                case TemperatureUnit.Kelvin:
                    retValue = LanguageLookup.GetString("UNIT_SYMBOL_K");
                    break;
            }
            return retValue;
        }

        private static double KToC(double kelvinTemp)
        {
            return (kelvinTemp - 273.14999389648437);
        }

        /// <summary>
        /// The remainder is taken on the Celsius numbers: 25 °C % 10 gives a span of 5. The same
        /// values taken in Fahrenheit would give a different result.
        /// </summary>
        public static TemperatureSpan operator %(Temperature t, TemperatureSpan ts)
        {
            TemperatureSpan result = new TemperatureSpan();
            result.Celsius = t.Celsius % ts.Celsius;
            return result;
        }

        /// <summary>
        /// The difference of two temperatures is a span: 30 °C − 20 °C → 10.
        /// </summary>
        public static TemperatureSpan operator -(Temperature t1, Temperature t2)
        {
            TemperatureSpan result = new TemperatureSpan();
            result.Celsius = t1.Celsius - t2.Celsius;
            return result;
        }

        /// <summary>
        /// Returns a new object and leaves both operands unchanged; the result has no event
        /// subscribers.
        /// </summary>
        public static Temperature operator -(Temperature t, TemperatureSpan ts)
        {
            Temperature result = new Temperature();
            result.Celsius = t.Celsius - ts.Celsius;
            return result;
        }

        public static Temperature operator +(Temperature t, TemperatureSpan ts)
        {
            Temperature result = new Temperature();
            result.Celsius = t.Celsius + ts.Celsius;
            return result;
        }

        public static Temperature operator +(TemperatureSpan ts, Temperature t)
        {
            return (t + ts);
        }

        /// <summary>
        /// These compare raw Celsius values without the setter's 0.005 tolerance; null operands
        /// throw.
        /// </summary>
        public static bool operator <(Temperature t1, Temperature t2)
        {
            return (t1.Celsius < t2.Celsius);
        }

        public static bool operator <=(Temperature t1, Temperature t2)
        {
            return (t1.Celsius <= t2.Celsius);
        }

        public static bool operator >(Temperature t1, Temperature t2)
        {
            return (t1.Celsius > t2.Celsius);
        }

        public static bool operator >=(Temperature t1, Temperature t2)
        {
            return (t1.Celsius >= t2.Celsius);
        }

        /// <summary>
        /// Units without a case are ignored, so the value and the event stay untouched.
        /// </summary>
        public void SetAs(TemperatureUnit unit, double temperature)
        {
            switch (unit)
            {
                case TemperatureUnit.Celsius:
                    this.Celsius = temperature;
                    break;

                case TemperatureUnit.Fahrenheit:
                    this.Fahrenheit = temperature;
                    break;

                case TemperatureUnit.Kelvin:
                    this.Kelvin = temperature;
                    break;
            }
        }

        public void SubtractTemperatureSpan(TemperatureSpan ts)
        {
            this.Celsius -= ts.Celsius;
        }

        public override string ToString()
        {
            return this.ToString(TemperatureUnit.Celsius);
        }

        public string ToString(TemperatureUnit unit)
        {
            return this.ToString(unit, true, DisplayPrecisionFormatString);
        }

        public string ToString(TemperatureUnit unit, bool includeUnits)
        {
            return this.ToString(unit, includeUnits, DisplayPrecisionFormatString);
        }

        /// <summary>
        /// Formats with the current culture's numeric rules: 21.46 °C with "F1" gives "21.5", then
        /// a space and the localized unit symbol when includeUnits is true. A unit without a case
        /// yields a single space with units, or an empty string without them.
        /// </summary>
        public string ToString(TemperatureUnit unit, bool includeUnits, string format)
        {
            string outputString = string.Empty;
            switch (unit)
            {
                case TemperatureUnit.Celsius:
                    outputString = this.Celsius.ToString(format);
                    break;

                case TemperatureUnit.Fahrenheit:
                    outputString = this.Fahrenheit.ToString(format);
                    break;

                case TemperatureUnit.Kelvin:
                    outputString = this.Kelvin.ToString(format);
                    break;
            }
            if (includeUnits)
            {
                outputString = outputString + " " + GetUnitAbbreviation(unit);
            }
            return outputString;
        }

        public string ToString(TemperatureUnit unit, TemperatureRange tmprAccurate, TemperatureRange tmprApproximate)
        {
            return this.ToString(unit, tmprAccurate, tmprApproximate, true, DisplayPrecisionFormatString);
        }

        public string ToString(TemperatureUnit unit, TemperatureRange tmprAccurate, TemperatureRange tmprApproximate, bool includeUnits)
        {
            return this.ToString(unit, tmprAccurate, tmprApproximate, includeUnits, DisplayPrecisionFormatString);
        }

        /// <summary>
        /// The accurate range only prefixes "~" when the value lies outside it. The approximate
        /// range is checked afterwards and replaces the whole text, dropping any "~": below its Min
        /// the result is "&lt;" plus that Min formatted, and above its Max it is "&gt;" plus that
        /// Max. Example: an approximate range of −20..500 and a value of −30 give "&lt;" followed
        /// by −20 formatted.
        /// </summary>
        public string ToString(TemperatureUnit unit, TemperatureRange tmprAccurate, TemperatureRange tmprApproximate, bool includeUnits, string format)
        {
            string outputString = this.ToString(unit, includeUnits, format);
            if (tmprAccurate != null)
            {
                if ((this < tmprAccurate.Min) || (this > tmprAccurate.Max))
                {
                    outputString = "~" + outputString;
                }
            }
            if ((tmprApproximate != null) && (this < tmprApproximate.Min))
            {
                outputString = "<" + tmprApproximate.Min.ToString(unit, includeUnits, format);
            }
            else if ((tmprApproximate != null) && (this > tmprApproximate.Max))
            {
                outputString = ">" + tmprApproximate.Max.ToString(unit, includeUnits, format);
            }
            return outputString;
        }

        /// <summary>
        /// Each read allocates a new Temperature with the same value and no handlers.
        /// </summary>
        public Temperature Clone
        {
            get
            {
                return new Temperature(this);
            }
        }

        public double Celsius
        {
            get
            {
                return this.temperatureC;
            }
            set
            {
                // Differences of 0.005 °C or less are dropped, not just left unreported. Setting
                // 20.0 to 20.004 keeps 20.0, while 20.006 stores the value and raises
                // TemperatureChanged, so repeated small steps never accumulate.
                bool fEventFired = Math.Abs((double) (this.temperatureC - value)) > 0.005;
                if (fEventFired)
                {
                    this.temperatureC = value;
                    if (this.TemperatureChanged != null)
                    {
                        this.TemperatureChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Only a precision of 2 yields "F2"; every other value, including 0 or 3, yields "F1".
        /// </summary>
        public static string DisplayPrecisionFormatString
        {
            get
            {
                switch (Temperature.displayPrecision)
                {
                    case 2:
                        return "F2";
                }
                return "F1";
            }
        }

        /// <summary>
        /// Any int is stored; only 2 changes the formatting.
        /// </summary>
        public static int DisplayPrecision
        {
            get
            {
                return Temperature.displayPrecision;
            }
            set
            {
                Temperature.displayPrecision = value;
            }
        }

        /// <summary>
        /// The setter converts to Celsius first, so the 0.005 tolerance applies in Celsius, about
        /// 0.009 °F.
        /// </summary>
        public double Fahrenheit
        {
            get
            {
                return CToF(this.temperatureC);
            }
            set
            {
                this.Celsius = FToC(value);
            }
        }

        public double Kelvin
        {
            get
            {
                return CToK(this.temperatureC);
            }
            set
            {
                this.Celsius = KToC(value);
            }
        }
    }
}
