/*
 * Describes one isotherm as an on/off flag, a color and a temperature band, and reports any change
 * through one IsothermChanged event. The band is a TemperatureRange owned for the object's whole
 * life. Its own change event is forwarded, so edits made through Range.Min, Range.Max, Level or
 * Span reach the same listeners as changes to Color and Enabled.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using System;
    using System.Drawing;

    public class Isotherm
    {
        private bool enabled;
        private Color color;
        private TemperatureRange range;
        public event EventHandler IsothermChanged;


        /// <summary>
        /// This subscription is the only link from the range to IsothermChanged.
        /// </summary>
        public Isotherm()
        {
            this.range = new TemperatureRange();
            this.range.TemperatureRangeChanged += new EventHandler(this.Range_Changed);
        }

        /// <summary>
        /// this() runs first so the range and its subscription exist before CopyFrom writes into
        /// them.
        /// </summary>
        public Isotherm(Isotherm i) : this()
        {
            this.CopyFrom(i);
        }

        private void Range_Changed(object sender, EventArgs e)
        {
            if (this.IsothermChanged != null)
            {
                this.IsothermChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Copies values into the existing range instead of sharing the other object, so
        /// subscriptions stay intact; the three steps can raise IsothermChanged up to three times.
        /// </summary>
        public void CopyFrom(Isotherm i)
        {
            this.Color = i.Color;
            this.Enabled = i.Enabled;
            this.Range.CopyFrom(i.Range);
        }

        public override string ToString()
        {
            return (this.Range.ToString() + " " + this.Color.ToString());
        }

        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // Assigning the current color raises nothing.
                if (this.color != value)
                {
                    this.color = value;
                    if (this.IsothermChanged != null)
                    {
                        this.IsothermChanged(this, new EventArgs());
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
                    if (this.IsothermChanged != null)
                    {
                        this.IsothermChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Read-only: callers change the band through the returned object, never by replacing it.
        /// </summary>
        public TemperatureRange Range
        {
            get
            {
                return this.range;
            }
        }
    }
}
