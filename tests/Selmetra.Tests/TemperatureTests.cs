/*
 * Checks Temperature: conversion between units, and text that marks values lying outside the
 * accurate and approximate ranges. It checks a change threshold below which a set is ignored, and
 * a TemperatureRange that keeps Min, Max, Level and Span consistent with one another. Constrain is
 * checked to raise a single event. TemperatureAlarm is checked to turn new threshold values into
 * thresholds according to its alarm range and to copy itself. ColorAlarmModeStateManager is
 * checked to map limit flags to ColorAlarmRangeSelection values and back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;
using Xunit;

namespace Selmetra.Tests
{
    public class TemperatureTests
    {
        public TemperatureTests()
        {
            // The invariant culture makes the expected strings use a dot, as in "0.0 °C".
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void Temperature_converts_between_units()
        {
            // 212 °F is (212 - 32) * 5 / 9 = 100 °C.
            Temperature t = new Temperature(TemperatureUnit.Fahrenheit, 212);
            Assert.Equal(100.0, t.Celsius, 6);
            // Setting 273.15 K gives 0 °C, which reads back as 32 °F.
            t.Kelvin = 273.15;
            Assert.Equal(0.0, t.Celsius, 4);
            Assert.Equal(32.0, t.GetAs(TemperatureUnit.Fahrenheit), 3);
            // Plain ToString gives Celsius with one decimal.
            Assert.Equal("0.0 °C", t.ToString());
        }

        [Fact]
        public void Temperature_marks_values_outside_accurate_and_approximate_ranges()
        {
            TemperatureRange accurate = new TemperatureRange(TemperatureUnit.Celsius, 0, 20);
            TemperatureRange approximate = new TemperatureRange(TemperatureUnit.Celsius, -10, 30);
            // 15 lies within the accurate range 0 to 20 and is shown as it is; 25 lies outside it
            // but within the approximate range -10 to 30, so it gets a "~" prefix.
            Assert.Equal("15.0 °C", new Temperature(TemperatureUnit.Celsius, 15).ToString(TemperatureUnit.Celsius, accurate, approximate));
            Assert.Equal("~25.0 °C", new Temperature(TemperatureUnit.Celsius, 25).ToString(TemperatureUnit.Celsius, accurate, approximate));
            // 40 lies above the approximate range, so the text shows ">" and that range's bound
            // (30.0), not the value; the final false leaves out the unit.
            Assert.Equal(">30.0", new Temperature(TemperatureUnit.Celsius, 40).ToString(TemperatureUnit.Celsius, accurate, approximate, false));
            Assert.Equal("<-10.0 °C", new Temperature(TemperatureUnit.Celsius, -20).ToString(TemperatureUnit.Celsius, accurate, approximate));
        }

        [Fact]
        public void Temperature_ignores_changes_within_threshold()
        {
            Temperature t = new Temperature(TemperatureUnit.Celsius, 20);
            int events = 0;
            t.TemperatureChanged += (s, e) => events++;
            // A change of 0.004 is ignored entirely: the value stays at 20 and no event is raised.
            // A change of 0.01 is accepted, so the threshold lies between the two.
            t.Celsius = 20.004;
            Assert.Equal(20.0, t.Celsius);
            Assert.Equal(0, events);
            t.Celsius = 20.01;
            Assert.Equal(20.01, t.Celsius);
            Assert.Equal(1, events);
        }

        [Fact]
        public void TemperatureRange_keeps_min_max_and_level_span_in_step()
        {
            // Bounds given in reverse order (30, 20) are put in order: Min 20 and Max 30, Level
            // the midpoint 25 and Span 10.
            TemperatureRange r = new TemperatureRange(TemperatureUnit.Celsius, 30, 20);
            Assert.Equal(20.0, r.Min.Celsius, 6);
            Assert.Equal(25.0, r.Level.Celsius, 6);
            Assert.Equal(10.0, r.Span.Celsius, 6);
            // Moving Level to 35 keeps Span at 10, so the window becomes 30 to 40.
            r.Level.Celsius = 35;
            Assert.Equal(30.0, r.Min.Celsius, 6);
            Assert.Equal(40.0, r.Max.Celsius, 6);
            // A Span of 4 around Level 35 gives 33 to 37.
            r.Span.Celsius = 4;
            Assert.Equal(33.0, r.Min.Celsius, 6);
            Assert.Equal(37.0, r.Max.Celsius, 6);
            // A Min of 50 above the Max of 37 pulls Max up to 50, leaving a zero span.
            r.Min.Celsius = 50;
            Assert.Equal(50.0, r.Max.Celsius, 6);
            Assert.Equal("50.0 °C to 50.0 °C", r.ToString());
        }

        [Fact]
        public void TemperatureRange_constrain_raises_one_combined_event()
        {
            TemperatureRange r = new TemperatureRange(TemperatureUnit.Celsius, 0, 100);
            int events = 0;
            r.TemperatureRangeChanged += (s, e) => events++;
            // Both bounds move, yet listeners see a single TemperatureRangeChanged rather than one
            // per bound.
            r.Constrain(new TemperatureRange(TemperatureUnit.Celsius, 10, 50));
            Assert.Equal(10.0, r.Min.Celsius, 6);
            Assert.Equal(50.0, r.Max.Celsius, 6);
            Assert.Equal(1, events);
            // Contains holds when the other range lies wholly inside: 10 to 50 lies within 0 to
            // 60.
            Assert.True(new TemperatureRange(TemperatureUnit.Celsius, 0, 60).Contains(r));
        }

        [Fact]
        public void TemperatureAlarm_thresholds_follow_the_alarm_range()
        {
            TemperatureAlarm alarm = new TemperatureAlarm();
            alarm.ThresholdValues.SetMinMaxValues(TemperatureUnit.Celsius, 10, 20);
            // With AlarmAboveThreshold, new threshold values of 15 to 40 change only the minimum
            // to 15; the maximum keeps its 20.
            alarm.AlarmRange = ColorAlarmRangeSelection.AlarmAboveThreshold;
            alarm.ThresholdValues = new TemperatureRange(TemperatureUnit.Celsius, 15, 40);
            Assert.Equal(15.0, alarm.MinThreshold.Celsius, 6);
            Assert.Equal(20.0, alarm.MaxThreshold.Celsius, 6);
            // With AlarmInsideRange, both new bounds (1 and 2) are taken.
            alarm.AlarmRange = ColorAlarmRangeSelection.AlarmInsideRange;
            alarm.ThresholdValues = new TemperatureRange(TemperatureUnit.Celsius, 1, 2);
            Assert.Equal(1.0, alarm.MinThreshold.Celsius, 6);
            Assert.Equal(2.0, alarm.MaxThreshold.Celsius, 6);

            TemperatureAlarm copy = new TemperatureAlarm();
            // The copy keeps this ThresholdValues object through CopyFrom and only its values
            // change.
            TemperatureRange ownRange = copy.ThresholdValues;
            int events = 0;
            copy.TemperatureAlarmChanged += (s, e) => events++;
            alarm.AlarmMode = ColorAlarmMode.Isotherm;
            alarm.IsothermColor = Color.Red;
            // CopyFrom carries the mode, isotherm colour, range selection and thresholds over, and
            // raises at least one change event.
            copy.CopyFrom(alarm);
            Assert.Same(ownRange, copy.ThresholdValues);
            Assert.Equal(ColorAlarmMode.Isotherm, copy.AlarmMode);
            Assert.Equal(Color.Red, copy.IsothermColor);
            Assert.Equal(ColorAlarmRangeSelection.AlarmInsideRange, copy.AlarmRange);
            Assert.Equal(2.0, copy.MaxThreshold.Celsius, 6);
            Assert.True(events > 0);
        }

        [Fact]
        public void ColorAlarmModeStateManager_maps_modes_and_flags()
        {
            // The arguments are the cold-limit, hot-limit and inside-range flags, in the order
            // TemperatureAlarmCtrlTests sets its check boxes; with all three set, the result is
            // ColorUpperFixed.
            Assert.Equal(ColorAlarmRangeSelection.ColorUpperFixed, ColorAlarmModeStateManager.GetAlarmMode(true, true, true));
            // ColorAboveFixed and ColorBelowFixed share flags: the first listed wins.
            Assert.Equal(ColorAlarmRangeSelection.ColorAboveFixed, ColorAlarmModeStateManager.GetAlarmMode(true, false, false));
            // With no limit set, the inside-range flag alone gives NoColor.
            Assert.Equal(ColorAlarmRangeSelection.NoColor, ColorAlarmModeStateManager.GetAlarmMode(false, false, true));
            // The reverse mappings: NoColor reports the hot limit enabled but the cold limit not,
            // ColorUpperFixed reports inside-range, and Hot reports the cold limit disabled.
            Assert.True(ColorAlarmModeStateManager.GetHotLimitEnabled(ColorAlarmRangeSelection.NoColor));
            Assert.False(ColorAlarmModeStateManager.GetColdLimitEnabled(ColorAlarmRangeSelection.NoColor));
            Assert.True(ColorAlarmModeStateManager.GetInsideRange(ColorAlarmRangeSelection.ColorUpperFixed));
            Assert.False(ColorAlarmModeStateManager.GetColdLimitEnabled(ColorAlarmRangeSelection.Hot));
        }
    }
}
