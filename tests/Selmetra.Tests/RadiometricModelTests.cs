/*
 * Checks the radiometric value objects. Emissivity and Transmission raise their change events only
 * when a value really changes. MultipleEmissivitiesProxy joins several emissivity objects into one
 * proxy whose edits reach each of them. Palette.CopyFrom copies values into the target's own
 * objects and reports each kind of change as a PaletteChangedHint.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;
using Xunit;

namespace Selmetra.Tests
{
    public class RadiometricModelTests
    {
        public RadiometricModelTests()
        {
            // Numbers are formatted under the invariant culture, so the expected strings such as
            // "0.50" use a dot.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void Emissivity_and_transmission_raise_change_only_on_new_value()
        {
            Emissivity e = new Emissivity(0.95M);
            int events = 0;
            e.EmissivityChanged += (s, a) => events++;
            // Setting the value it already holds (0.95) raises nothing; only the change to 0.5
            // counts, so the count ends at 1.
            e.Value = 0.95M;
            e.Value = 0.5M;
            Assert.Equal(1, events);
            Assert.Equal("0.50", e.ToString());
            Assert.Equal("Aluminum polished (0.05)", Emissivity.Materials[0].ToString());

            Transmission t = new Transmission(true, 0.8M, 0.3M);
            int tEvents = 0;
            t.TransmissionChanged += (s, a) => tEvents++;
            t.MinimumValue = 0.4M;
            // Of the two sets, only MinimumValue changes (0.3 to 0.4); Value stays at 0.8, so one
            // event in all is expected.
            t.Value = 0.8M;
            Assert.Equal(1, tEvents);
            Assert.Equal(0.8M, t.Clone.Value);
            Assert.Equal(0.4M, t.Clone.MinimumValue);
            // Transmissions compare by value: 0.9 is above the 0.8 held by t.
            Assert.True(new Transmission(0.9M, 0.3M) > t);
        }

        /// <summary>
        /// Builds one emissivity object with the given emissivity, Celsius background temperature
        /// limits and editable flag.
        /// </summary>
        private static MultipleEmissivitiesProxy.EmissivityObject Emissive(decimal e, double min, double max, bool editable)
        {
            MultipleEmissivitiesProxy.EmissivityObject o = new MultipleEmissivitiesProxy.EmissivityObject();
            o.Emissivity.Value = e;
            o.BackgroundTempLimits = new TemperatureRange(TemperatureUnit.Celsius, min, max);
            o.EBTEditable = editable;
            return o;
        }

        [Fact]
        public void MultipleEmissivitiesProxy_joins_limits_and_hands_on_edits()
        {
            MultipleEmissivitiesProxy proxy = new MultipleEmissivitiesProxy();
            // A proxy with nothing added has no Proxy object yet.
            Assert.Null(proxy.Proxy);
            var a = Emissive(0.9M, -20, 50, true);
            var b = Emissive(0.7M, 0, 120, false);
            proxy.Add(a);
            proxy.Add(b);
            // The joined limits are the widest span: the lowest minimum (-20, from a) and the
            // highest maximum (120, from b).
            Assert.Equal(-20.0, proxy.Proxy.BackgroundTempLimits.Min.Celsius, 6);
            Assert.Equal(120.0, proxy.Proxy.BackgroundTempLimits.Max.Celsius, 6);
            // b is not editable, so the proxy is not editable, even though a is.
            Assert.False(proxy.Editable);
            // The last object added sets the shown values; an edit goes to every object.
            Assert.Equal(0.7M, proxy.Proxy.Emissivity.Value);
            proxy.Proxy.Emissivity.Value = 0.5M;
            proxy.Proxy.BackgroundTemp.Celsius = 30;
            Assert.Equal(0.5M, a.Emissivity.Value);
            Assert.Equal(0.5M, b.Emissivity.Value);
            Assert.Equal(30.0, a.BackgroundTemp.Celsius, 6);
        }

        [Fact]
        public void Palette_copies_into_its_own_objects_and_reports_hints()
        {
            Palette source = new Palette();
            source.ColorScheme = new PaletteColorScheme { title = "Iron", key = 3 };
            source.Range.SetMinMaxValues(TemperatureUnit.Celsius, 20, 30);
            source.ColorAlarm.AlarmMode = ColorAlarmMode.Isotherm;

            Palette target = new Palette();
            TemperatureRange ownRange = target.Range;
            List<PaletteChangedHint> hints = new List<PaletteChangedHint>();
            target.PaletteChanged += (s, h) => hints.Add(h);
            // CopyFrom keeps the target's own Range object and copies values into it, which is why
            // the reference taken earlier is still the same object.
            target.CopyFrom(source);
            Assert.Same(ownRange, target.Range);
            Assert.Equal(ColorAlarmMode.Isotherm, target.ColorAlarm.AlarmMode);
            // ToString joins the scheme title with the range text.
            Assert.Equal("Iron: 20.0 °C to 30.0 °C", target.ToString());
            Assert.Contains(PaletteChangedHint.ColorSchemeChanged, hints);
            Assert.Contains(PaletteChangedHint.ColorAlarmChanged, hints);
            Assert.Contains(PaletteChangedHint.RangeChanged, hints);
            hints.Clear();
            // Setting a scheme with the same title and key again counts as no change and raises no
            // hint.
            target.ColorScheme = new PaletteColorScheme { title = "Iron", key = 3 };
            Assert.Empty(hints);
        }
    }
}
