/*
 * Keeps four linked values consistent: Min, Max, Level as their midpoint and Span as their
 * distance, each an owned Temperature or TemperatureSpan whose change event is handled here. A
 * change to Min or Max recomputes Span and Level, and a change to Level or Span recomputes Min and
 * Max as Level ∓ Span/2. The handling flags and settingMinAndMax stop these recomputations from
 * feeding back into each other. HoldAndCombineEvents is a nesting counter that defers
 * TemperatureRangeChanged until the outermost hold ends, so one edit raises one event however many
 * inner writes it causes.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using Selmetra.Thermography.IRAccess.Language;
    using System;

    public class TemperatureRange
    {
        private const TemperatureUnit defaultTemperatureUnit = TemperatureUnit.Celsius;
        private Temperature max;
        private Temperature min;
        /// <summary>
        /// Set when a change happened during a hold; the event is raised once the hold count
        /// returns to zero.
        /// </summary>
        private bool eventBeingHeld;
        /// <summary>
        /// Depth of nested holds; it never goes below 0.
        /// </summary>
        private int holdAndCombineEventsFlagCount;
        private Temperature level;
        private TemperatureSpan span;
        /// <summary>
        /// True while SetMinMaxValues writes Min and Max one after the other, so the handlers skip
        /// their crossing check on the half-written pair.
        /// </summary>
        private bool settingMinAndMax;
        /// <summary>
        /// Reentrancy guards: each is set while its handler runs, so a write made by that handler
        /// does not run it again, and the other handlers can tell where a change started.
        /// </summary>
        private bool handlingMinChanged;
        private bool handlingMaxChanged;
        private bool handlingLevelChanged;
        private bool handlingSpanChanged;
        public event EventHandler TemperatureRangeChanged;

        public TemperatureRange()
        {
            this.min = new Temperature();
            this.max = new Temperature();
            this.level = new Temperature();
            this.span = new TemperatureSpan();
            this.min.TemperatureChanged += new EventHandler(this.min_TemperatureChanged);
            this.max.TemperatureChanged += new EventHandler(this.max_TemperatureChanged);
            this.level.TemperatureChanged += new EventHandler(this.level_TemperatureChanged);
            this.span.TemperatureSpanChanged += new EventHandler(this.span_TemperatureSpanChanged);
        }

        public TemperatureRange(TemperatureUnit unit, double initialMinTemperature, double initialMaxTemperature) : this()
        {
            this.SetMinMaxValues(unit, initialMinTemperature, initialMaxTemperature);
        }

        public TemperatureRange(Temperature initialMinTemperature, Temperature initialMaxTemperature) : this()
        {
            this.SetMinMaxValues(initialMinTemperature, initialMaxTemperature);
        }

        public TemperatureRange(TemperatureRange tr) : this()
        {
            this.CopyFrom(tr);
        }

        /// <summary>
        /// The hold merges the two clamps into one TemperatureRangeChanged. Example: 10..200
        /// constrained to 0..100 becomes 10..100.
        /// </summary>
        public void Constrain(TemperatureRange constraint)
        {
            this.HoldAndCombineEvents = true;
            this.Min.Constrain(constraint);
            this.Max.Constrain(constraint);
            this.HoldAndCombineEvents = false;
        }

        /// <summary>
        /// Copies values into this range's own objects, which keep their subscriptions.
        /// </summary>
        public void CopyFrom(TemperatureRange tr)
        {
            this.SetMinMaxValues(tr);
        }

        /// <summary>
        /// With no subscribers nothing is recorded. During a hold the event is only marked as
        /// pending.
        /// </summary>
        private void FireThisChangedEvent()
        {
            if (this.TemperatureRangeChanged != null)
            {
                if (!this.HoldAndCombineEvents)
                {
                    this.eventBeingHeld = false;
                    this.TemperatureRangeChanged(this, new EventArgs());
                }
                else
                {
                    this.eventBeingHeld = true;
                }
            }
        }

        private void level_TemperatureChanged(object sender, EventArgs e)
        {
            if (!this.handlingLevelChanged)
            {
                this.handlingLevelChanged = true;
                this.OnLevelOrSpanChanged();
                this.handlingLevelChanged = false;
            }
        }

        /// <summary>
        /// If Max drops below Min outside SetMinMaxValues, Min is pulled down to Max: 10..50 with
        /// Max set to 5 becomes 5..5, with Span 0 and Level 5. The hold merges the events of both
        /// writes.
        /// </summary>
        private void max_TemperatureChanged(object sender, EventArgs e)
        {
            if (!this.handlingMaxChanged)
            {
                this.handlingMaxChanged = true;
                this.HoldAndCombineEvents = true;
                if (!this.settingMinAndMax && (this.Max < this.Min))
                {
                    this.Min.CopyFrom(this.Max);
                }
                this.OnMinOrMaxChanged();
                this.HoldAndCombineEvents = false;
                this.handlingMaxChanged = false;
            }
        }

        /// <summary>
        /// Fills the localized template's %1 and %2 with the two strings; a null or empty template
        /// falls back to "min .. max".
        /// </summary>
        private static string MakeRangeString(string min, string max)
        {
            string str = LanguageLookup.GetString("TEMPERATURE_RANGE_FORMAT");
            if (string.IsNullOrEmpty(str))
            {
                return (min + " .. " + max);
            }
            return str.Replace("%1", min).Replace("%2", max);
        }

        /// <summary>
        /// Mirrors max_TemperatureChanged: raising Min above Max pushes Max up to it, so 10..50
        /// with Min set to 70 becomes 70..70.
        /// </summary>
        private void min_TemperatureChanged(object sender, EventArgs e)
        {
            if (!this.handlingMinChanged)
            {
                this.handlingMinChanged = true;
                this.HoldAndCombineEvents = true;
                if (!this.settingMinAndMax && (this.Min > this.Max))
                {
                    this.Max.CopyFrom(this.Min);
                }
                this.OnMinOrMaxChanged();
                this.HoldAndCombineEvents = false;
                this.handlingMinChanged = false;
            }
        }

        private void OnLevelOrSpanChanged()
        {
            this.HoldAndCombineEvents = true;
            // A negative span is set to 0 before use, so Min never ends above Max.
            if (this.Span.Celsius < 0.0)
            {
                this.Span.Celsius = 0.0;
            }
            // Skipped when the change came from a Min or Max handler, whose values must not be
            // overwritten. Example: Level 30 and Span 20 give 20..40.
            if (!this.handlingMinChanged && !this.handlingMaxChanged)
            {
                this.SetMinMaxValues(this.Level - (this.Span / 2.0), this.Level + (this.Span / 2.0));
            }
            this.FireThisChangedEvent();
            this.HoldAndCombineEvents = false;
        }

        private void OnMinOrMaxChanged()
        {
            this.HoldAndCombineEvents = true;
            // Skipped when a Level or Span handler started the change. Span is updated before
            // Level because Level is computed from the new Span: Min 20 and Max 40 give Span 20,
            // then Level 20 + 10 = 30.
            if (!this.handlingLevelChanged && !this.handlingSpanChanged)
            {
                this.span.CopyFrom(this.Max - this.Min);
                this.level.CopyFrom(this.Min + (this.Span / 2.0));
            }
            this.FireThisChangedEvent();
            this.HoldAndCombineEvents = false;
        }

        private void span_TemperatureSpanChanged(object sender, EventArgs e)
        {
            if (!this.handlingSpanChanged)
            {
                this.handlingSpanChanged = true;
                this.OnLevelOrSpanChanged();
                this.handlingSpanChanged = false;
            }
        }

        public override string ToString()
        {
            return this.ToString(TemperatureUnit.Celsius);
        }

        public string ToString(TemperatureUnit unit)
        {
            return MakeRangeString(this.Min.ToString(unit), this.Max.ToString(unit));
        }

        public string ToString(TemperatureUnit unit, bool includeUnits)
        {
            return MakeRangeString(this.Min.ToString(unit, includeUnits), this.Max.ToString(unit, includeUnits));
        }

        public string ToString(TemperatureUnit unit, bool includeUnits, string format)
        {
            return MakeRangeString(this.Min.ToString(unit, includeUnits, format), this.Max.ToString(unit, includeUnits, format));
        }

        public string ToString(TemperatureUnit unit, TemperatureRange accurateRange, TemperatureRange approximateRange)
        {
            return MakeRangeString(this.Min.ToString(unit, accurateRange, approximateRange), this.Max.ToString(unit, accurateRange, approximateRange));
        }

        public string ToString(TemperatureUnit unit, TemperatureRange accurateRange, TemperatureRange approximateRange, bool includeUnits)
        {
            return MakeRangeString(this.Min.ToString(unit, accurateRange, approximateRange, includeUnits), this.Max.ToString(unit, accurateRange, approximateRange, includeUnits));
        }

        public string ToString(TemperatureUnit unit, TemperatureRange accurateRange, TemperatureRange approximateRange, bool includeUnits, string format)
        {
            return MakeRangeString(this.Min.ToString(unit, accurateRange, approximateRange, includeUnits, format), this.Max.ToString(unit, accurateRange, approximateRange, includeUnits, format));
        }

        /// <summary>
        /// Inclusive at both ends: 0..100 contains 0 and 100.
        /// </summary>
        public bool Contains(Temperature t)
        {
            return ((this.Min <= t) && (this.Max >= t));
        }

        /// <summary>
        /// True only when both ends of tr lie inside this range.
        /// </summary>
        public bool Contains(TemperatureRange tr)
        {
            return (this.Contains(tr.Min) && this.Contains(tr.Max));
        }

        /// <summary>
        /// The arguments are sorted, so (50, 20) gives 20..50. Because of the outer hold, writing
        /// Min and Max, with Span and Level recomputed after each, produces a single
        /// TemperatureRangeChanged.
        /// </summary>
        public void SetMinMaxValues(TemperatureUnit unit, double newMinTemperature, double newMaxTemperature)
        {
            this.HoldAndCombineEvents = true;
            this.settingMinAndMax = true;
            this.Min.SetAs(unit, Math.Min(newMinTemperature, newMaxTemperature));
            this.Max.SetAs(unit, Math.Max(newMinTemperature, newMaxTemperature));
            this.settingMinAndMax = false;
            this.HoldAndCombineEvents = false;
        }

        public void SetMinMaxValues(Temperature newMinTemperature, Temperature newMaxTemperature)
        {
            this.SetMinMaxValues(TemperatureUnit.Celsius, newMinTemperature.Celsius, newMaxTemperature.Celsius);
        }

        public void SetMinMaxValues(TemperatureRange tr)
        {
            this.SetMinMaxValues(TemperatureUnit.Celsius, tr.Min.Celsius, tr.Max.Celsius);
        }

        public TemperatureRange Clone
        {
            get
            {
                return new TemperatureRange(this);
            }
        }

        /// <summary>
        /// Setting true adds a level and setting false removes one, never going below 0. When the
        /// count reaches zero with an event pending, that event is raised once. Calls must pair up,
        /// because an unmatched true keeps every later event held.
        /// </summary>
        public bool HoldAndCombineEvents
        {
            get
            {
                return (this.holdAndCombineEventsFlagCount > 0);
            }
            set
            {
                if (value)
                {
                    this.holdAndCombineEventsFlagCount++;
                }
                else
                {
                    this.holdAndCombineEventsFlagCount = Math.Max(0, this.holdAndCombineEventsFlagCount - 1);
                }
                if (!this.HoldAndCombineEvents && this.eventBeingHeld)
                {
                    this.FireThisChangedEvent();
                }
            }
        }

        /// <summary>
        /// Writing Level's value moves Min and Max together and keeps Span: moving Level from 30 to
        /// 40 with Span 20 turns 20..40 into 30..50.
        /// </summary>
        public Temperature Level
        {
            get
            {
                return this.level;
            }
        }

        public Temperature Max
        {
            get
            {
                return this.max;
            }
        }

        public Temperature Min
        {
            get
            {
                return this.min;
            }
        }

        /// <summary>
        /// Writing Span's value widens or narrows the range around Level; a negative value is
        /// stored as 0.
        /// </summary>
        public TemperatureSpan Span
        {
            get
            {
                return this.span;
            }
        }
    }
}
