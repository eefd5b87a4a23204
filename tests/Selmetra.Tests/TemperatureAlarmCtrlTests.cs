using System.Linq;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;
using Xunit;

namespace Selmetra.Tests
{
    /// <summary>
    /// TemperatureAlarmCtrl editing an alarm through its check boxes and threshold boxes.
    /// </summary>
    public class TemperatureAlarmCtrlTests
    {
        private static T Child<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void EditsTheAlarmWithinTheLimits()
        {
            TemperatureAlarm alarm = new TemperatureAlarm();
            alarm.ThresholdValues.SetMinMaxValues(TemperatureUnit.Celsius, 20, 30);
            using (TemperatureAlarmCtrl ctrl = new TemperatureAlarmCtrl())
            {
                ctrl.TemperatureUnit = TemperatureUnit.Fahrenheit;
                // In FusionCtrl's order: the alarm first, then limits that leave out the boxes' initial 0.
                ctrl.TemperatureAlarm = alarm;
                ctrl.Limits = new TemperatureRange(TemperatureUnit.Celsius, 10, 120);
                TemperatureUpDown cold = Child<TemperatureUpDown>(ctrl, "coldLimitUpDown");
                Assert.False(cold.Enabled);              // alarm off

                Child<CheckBox>(ctrl, "enabledCheckBox").Checked = true;
                Child<CheckBox>(ctrl, "coldLimitCheckBox").Checked = true;
                Child<CheckBox>(ctrl, "hotLimitCheckBox").Checked = false;
                Child<CheckBox>(ctrl, "insideRangeCheckBox").Checked = false;
                Assert.True(alarm.Enabled);
                Assert.Equal(ColorAlarmModeStateManager.GetAlarmMode(true, false, false), alarm.AlarmRange);
                Assert.True(cold.Enabled);
                Assert.False(Child<TemperatureUpDown>(ctrl, "hotLimitUpDown").Enabled);

                // Shown and edited in Fahrenheit: 68 F is 20 C, 77 F is 25 C; the limits bound it.
                Assert.Equal(68m, cold.Value);
                Assert.Equal(20.0, alarm.MinThreshold.Celsius, 6);
                Assert.Equal(248m, cold.Maximum);
                cold.Value = 77m;
                Assert.Equal(25.0, alarm.MinThreshold.Celsius, 6);

                // A change made elsewhere is shown.
                alarm.Enabled = false;
                Assert.False(Child<CheckBox>(ctrl, "enabledCheckBox").Checked);
                Assert.False(cold.Enabled);
            }
        }
    }
}
