/*
 * Holds the settings of one color alarm: whether it is on, which side of the thresholds triggers
 * it, its mode, its display color and a min/max threshold pair kept in an owned TemperatureRange.
 * Every setter raises TemperatureAlarmChanged only when the value actually changes. Changes inside
 * the range reach the same event through threshold_Changed. The ThresholdValues setter takes only
 * the bounds that matter for the current AlarmRange, so AlarmRange must be set first for the right
 * bounds to be taken.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using System;
    using System.Drawing;

    using Selmetra.Thermography.IRAccess;

    public class TemperatureAlarm
    {
        private bool enabled;
        private ColorAlarmRangeSelection alarmRange;
        private ColorAlarmMode alarmMode;
        private Color isothermColor;
        private TemperatureRange temperatureRange;
        public event EventHandler TemperatureAlarmChanged;

        /// <summary>
        /// The range is created once and kept. Wiring its event here lets direct edits of
        /// MinThreshold or MaxThreshold raise TemperatureAlarmChanged.
        /// </summary>
        public TemperatureAlarm()
        {
            this.temperatureRange = new TemperatureRange();
            this.temperatureRange.TemperatureRangeChanged += new EventHandler(this.threshold_Changed);
        }

        private void threshold_Changed(object sender, EventArgs e)
        {
            if (this.TemperatureAlarmChanged != null)
            {
                this.TemperatureAlarmChanged(this, new EventArgs());
            }
        }

        public ColorAlarmRangeSelection AlarmRange
        {
            get
            {
                return this.alarmRange;
            }
            set
            {
                if (this.alarmRange != value)
                {
                    this.alarmRange = value;
                    if (this.TemperatureAlarmChanged != null)
                    {
                        this.TemperatureAlarmChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh alarm whose own range holds copied values. The setters run on the new
        /// object before anyone can subscribe, so no events reach listeners.
        /// </summary>
        public TemperatureAlarm Clone
        {
            get
            {
                TemperatureAlarm c = new TemperatureAlarm();
                c.Enabled = this.Enabled;
                c.temperatureRange.CopyFrom(this.temperatureRange);
                c.AlarmRange = this.AlarmRange;
                c.AlarmMode = this.AlarmMode;
                c.IsothermColor = this.IsothermColor;
                return c;
            }
        }

        /// <summary>
        /// Copies the values into this alarm, keeping its own range object and event wiring.
        /// </summary>
        public void CopyFrom(TemperatureAlarm a)
        {
            // Each step can raise TemperatureAlarmChanged on its own, so one copy may raise it up
            // to five times. The range copy raises at most one of those because SetMinMaxValues
            // holds its events.
            this.Enabled = a.Enabled;
            this.AlarmMode = a.AlarmMode;
            this.IsothermColor = a.IsothermColor;
            this.AlarmRange = a.AlarmRange;
            this.temperatureRange.CopyFrom(a.temperatureRange);
        }

        public ColorAlarmMode AlarmMode
        {
            get
            {
                return this.alarmMode;
            }
            set
            {
                if (this.alarmMode != value)
                {
                    this.alarmMode = value;
                    if (this.TemperatureAlarmChanged != null)
                    {
                        this.TemperatureAlarmChanged(this, new EventArgs());
                    }
                }
            }
        }

        public Color IsothermColor
        {
            get
            {
                return this.isothermColor;
            }
            set
            {
                if (this.isothermColor != value)
                {
                    this.isothermColor = value;
                    if (this.TemperatureAlarmChanged != null)
                    {
                        this.TemperatureAlarmChanged(this, new EventArgs());
                    }
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    if (this.TemperatureAlarmChanged != null)
                    {
                        this.TemperatureAlarmChanged(this, new EventArgs());
                    }
                }
            }
        }

        public Temperature MaxThreshold
        {
            get
            {
                return this.temperatureRange.Max;
            }
            // Writes into the existing Max object rather than replacing it, so the range handlers
            // run: a value below MinThreshold drags MinThreshold down to match. The getter returns
            // that live object, so changing it changes the alarm.
            set
            {
                this.temperatureRange.Max.Celsius = value.Celsius;
            }
        }

        public Temperature MinThreshold
        {
            get
            {
                return this.temperatureRange.Min;
            }
            // Works like MaxThreshold: a value above MaxThreshold pushes MaxThreshold up to match.
            set
            {
                this.temperatureRange.Min.Celsius = value.Celsius;
            }
        }

        public TemperatureRange ThresholdValues
        {
            get
            {
                return this.temperatureRange;
            }
            set
            {
                // Only the bounds the current AlarmRange uses are taken: above-threshold takes
                // value.Min, below-threshold takes value.Max, and inside or outside take both; any
                // other AlarmRange takes nothing. The != tests compare object references, since
                // neither Temperature nor TemperatureRange overloads them, so only this alarm's
                // own objects skip the update. When the stored values really change,
                // threshold_Changed has already raised the event before the final step raises it
                // again.
                bool fEventFired = false;
                Temperature oldMin = this.temperatureRange.Min;
                Temperature oldMax = this.temperatureRange.Max;
                switch (this.AlarmRange)
                {
                    case ColorAlarmRangeSelection.AlarmAboveThreshold:
                        if (oldMin != value.Min)
                        {
                            oldMin = value.Min;
                            // SetMinMaxValues sorts its two arguments, so a new min above the
                            // current max swaps roles: with 20..50 and a value.Min of 60 the range
                            // becomes 50..60.
                            this.temperatureRange.SetMinMaxValues(oldMin, this.temperatureRange.Max);
                            fEventFired = true;
                        }
                        break;

                    case ColorAlarmRangeSelection.AlarmBelowThreshold:
                        if (oldMax != value.Max)
                        {
                            oldMax = value.Max;
                            this.temperatureRange.SetMinMaxValues(this.temperatureRange.Min, oldMax);
                            fEventFired = true;
                        }
                        break;

                    case ColorAlarmRangeSelection.AlarmInsideRange:
                    case ColorAlarmRangeSelection.AlarmOutsideRange:
                        if (this.temperatureRange != value)
                        {
                            this.temperatureRange.CopyFrom(value);
                            fEventFired = true;
                        }
                        break;
                }
                if ((this.TemperatureAlarmChanged != null) && fEventFired)
                {
                    this.TemperatureAlarmChanged(this, new EventArgs());
                }
            }
        }
    }
}
