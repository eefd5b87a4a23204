/*
 * Represents a temperature difference stored in Celsius, with unit conversions that scale but add
 * no offset, since a difference has none. As in Temperature, every write goes through the Celsius
 * setter, which ignores changes of 0.005 or less and otherwise raises TemperatureSpanChanged;
 * TemperatureRange listens to that event on its Span. The arithmetic operators return new spans,
 * and dividing one span by another gives a plain ratio.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using System;

    public class TemperatureSpan
    {
        private const TemperatureUnit defaultTemperatureUnit = TemperatureUnit.Celsius;
        private const string defaultToStringFormat = "F1";
        private double temperatureSpanC;
        public event EventHandler TemperatureSpanChanged;

        public TemperatureSpan()
        {
        }

        public TemperatureSpan(TemperatureUnit unit, double temperatureSpan) : this()
        {
            this.SetAs(unit, temperatureSpan);
        }

        public TemperatureSpan(TemperatureSpan ts) : this()
        {
            this.CopyFrom(ts);
        }

        /// <summary>
        /// A difference has no +32 offset: a 10 °C span is 18 °F.
        /// </summary>
        private static double CToF(double celsiusTemp)
        {
            return ((celsiusTemp * 9.0) / 5.0);
        }

        /// <summary>
        /// A Kelvin difference equals the Celsius difference, so both Kelvin conversions return
        /// their input.
        /// </summary>
        private static double CToK(double celsiusTemp)
        {
            return celsiusTemp;
        }

        /// <summary>
        /// Subject to the setter's 0.005 tolerance, so a nearly equal source is not copied.
        /// </summary>
        public void CopyFrom(TemperatureSpan ts)
        {
            this.Celsius = ts.Celsius;
        }

        private static double FToC(double fahrenheitTemp)
        {
            return ((fahrenheitTemp * 5.0) / 9.0);
        }

        /// <summary>
        /// Uses the base, reference-based hash, not the stored value as Temperature does.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns 0.0 for units without a case.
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

        private static double KToC(double kelvinTemp)
        {
            return kelvinTemp;
        }

        public static TemperatureSpan operator +(TemperatureSpan ts1, TemperatureSpan ts2)
        {
            TemperatureSpan result = new TemperatureSpan();
            result.Celsius = ts1.Celsius + ts2.Celsius;
            return result;
        }

        /// <summary>
        /// Ratio of the Celsius values: 20 / 5 → 4. A zero divisor gives Infinity or NaN under
        /// double rules rather than an exception.
        /// </summary>
        public static double operator /(TemperatureSpan ts1, TemperatureSpan ts2)
        {
            return (double) (ts1.Celsius / ts2.Celsius);
        }

        /// <summary>
        /// TemperatureRange uses this to halve its span: 20 / 2 → 10.
        /// </summary>
        public static TemperatureSpan operator /(TemperatureSpan ts, double scalar)
        {
            TemperatureSpan result = new TemperatureSpan();
            result.Celsius = ts.Celsius / scalar;
            return result;
        }

        public static bool operator <(TemperatureSpan ts1, TemperatureSpan ts2)
        {
            return (ts1.Celsius < ts2.Celsius);
        }

        public static bool operator <=(TemperatureSpan ts1, TemperatureSpan ts2)
        {
            return (ts1.Celsius <= ts2.Celsius);
        }

        /// <summary>
        /// Scales by the number: 10 × 1.5 → 15, and a negative scalar gives a negative span.
        /// </summary>
        public static TemperatureSpan operator *(TemperatureSpan ts, double scalar)
        {
            TemperatureSpan result = new TemperatureSpan();
            result.Celsius = ts.Celsius * scalar;
            return result;
        }

        public static TemperatureSpan operator *(double scalar, TemperatureSpan ts)
        {
            return (ts * scalar);
        }

        public static bool operator >(TemperatureSpan ts1, TemperatureSpan ts2)
        {
            return (ts1.Celsius > ts2.Celsius);
        }

        public static bool operator >=(TemperatureSpan ts1, TemperatureSpan ts2)
        {
            return (ts1.Celsius >= ts2.Celsius);
        }

        /// <summary>
        /// Units without a case are ignored.
        /// </summary>
        public void SetAs(TemperatureUnit unit, double temperatureSpan)
        {
            switch (unit)
            {
                case TemperatureUnit.Celsius:
                    this.Celsius = temperatureSpan;
                    break;

                case TemperatureUnit.Fahrenheit:
                    this.Fahrenheit = temperatureSpan;
                    break;

                case TemperatureUnit.Kelvin:
                    this.Kelvin = temperatureSpan;
                    break;
            }
        }

        public override string ToString()
        {
            return this.ToString(TemperatureUnit.Celsius);
        }

        public string ToString(TemperatureUnit unit)
        {
            return this.ToString(unit, true);
        }

        /// <summary>
        /// Always one decimal, because Temperature.DisplayPrecision does not apply to spans.
        /// </summary>
        public string ToString(TemperatureUnit unit, bool includeUnits)
        {
            return this.ToString("F1", unit, includeUnits);
        }

        /// <summary>
        /// Here the format string comes first, unlike in Temperature.ToString. A unit without a
        /// case gives only the separator and the symbol.
        /// </summary>
        public string ToString(string format, TemperatureUnit unit, bool includeUnits)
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
                outputString = outputString + " " + Temperature.GetUnitAbbreviation(unit);
            }
            return outputString;
        }

        public TemperatureSpan Clone
        {
            get
            {
                return new TemperatureSpan(this);
            }
        }

        public double Celsius
        {
            get
            {
                return this.temperatureSpanC;
            }
            set
            {
                // Same 0.005 rule as Temperature.Celsius: values that close are neither stored nor
                // reported.
                bool fEventFired = Math.Abs((double) (this.temperatureSpanC - value)) > 0.005;
                if (fEventFired)
                {
                    this.temperatureSpanC = value;
                    if (this.TemperatureSpanChanged != null)
                    {
                        this.TemperatureSpanChanged(this, new EventArgs());
                    }
                }
            }
        }

        public double Fahrenheit
        {
            get
            {
                return CToF(this.temperatureSpanC);
            }
            // Example: an 18 °F span is stored as 10 °C.
            set
            {
                this.Celsius = FToC(value);
            }
        }

        public double Kelvin
        {
            get
            {
                return CToK(this.temperatureSpanC);
            }
            set
            {
                this.Celsius = KToC(value);
            }
        }
    }
}
