/*
 * Keeps four check boxes and two temperature boxes in step with one TemperatureAlarm. Assigning
 * the alarm moves the change subscription to it, loads its thresholds into the temperature boxes
 * and shows its state in the check boxes. The user's clicks write Enabled or AlarmRange back into
 * the alarm, with updatingAlarm set so the alarm's change event does not redraw the boxes
 * mid-edit. The setters and handlers finish in UpdateEnabledStates, which decides what can be
 * edited.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Edits a TemperatureAlarm: whether it is on, its cold and hot thresholds within Limits, shown
	/// in TemperatureUnit, and which of the two limits apply. The limit boxes are mapped to the
	/// alarm's range selection through ColorAlarmModeStateManager.
	/// </summary>
	public class TemperatureAlarmCtrl : UserControl, IUpdateableTranslation
	{
		#region Members
		private TemperatureAlarm temperatureAlarm;
		private TemperatureRange limits;
		/// <summary>
		/// Set while this control writes into the alarm, so its own change does not reset the
		/// check boxes the user is working with.
		/// </summary>
		private bool updatingAlarm;

		private CheckBox enabledCheckBox;
		private CheckBox coldLimitCheckBox;
		private TemperatureUpDown coldLimitUpDown;
		private CheckBox hotLimitCheckBox;
		private TemperatureUpDown hotLimitUpDown;
		private CheckBox insideRangeCheckBox;
		#endregion Members

		#region Accessors
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureAlarm TemperatureAlarm
		{
			get
			{
				return temperatureAlarm;
			}
			set
			{
				// Detaches from the old alarm first, so changes to an alarm no longer shown stop
				// refreshing this control.
				if (null != temperatureAlarm)
				{
					temperatureAlarm.TemperatureAlarmChanged -= new EventHandler(Alarm_Changed);
				}

				temperatureAlarm = value;
				// A null alarm empties both temperature boxes.
				coldLimitUpDown.Temperature = (null != value) ? value.MinThreshold : null;
				hotLimitUpDown.Temperature = (null != value) ? value.MaxThreshold : null;
				UpdateControls();

				if (null != temperatureAlarm)
				{
					temperatureAlarm.TemperatureAlarmChanged += new EventHandler(Alarm_Changed);
				}
			}
		}

		/// <summary>
		/// The range both thresholds may be set within.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureRange Limits
		{
			get
			{
				return limits;
			}
			set
			{
				limits = value;
				coldLimitUpDown.Limits = value;
				hotLimitUpDown.Limits = value;
				// A null Limits keeps every limit check box and temperature box disabled, as
				// UpdateEnabledStates shows.
				UpdateControls();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit
		{
			get
			{
				// Only the cold box is read; the setter keeps both boxes in the same unit.
				return coldLimitUpDown.TemperatureUnit;
			}
			set
			{
				coldLimitUpDown.TemperatureUnit = value;
				hotLimitUpDown.TemperatureUnit = value;
				UpdateControls();
			}
		}
		#endregion Accessors

		#region Constructor
		public TemperatureAlarmCtrl()
		{
			// Must run first, since the two calls after it use the controls it creates; with no
			// alarm yet, UpdateControls disables all six controls.
			InitializeComponent();
			UpdateTranslations(false);
			UpdateControls();
		}
		#endregion Constructor

		#region IUpdateableTranslation
		public void UpdateTranslations(bool updateDynamicData)
		{
			enabledCheckBox.Text = LanguageLookup.GetString("ENABLED");
			coldLimitCheckBox.Text = LanguageLookup.GetString("COLD");
			hotLimitCheckBox.Text = LanguageLookup.GetString("HOT");
			insideRangeCheckBox.Text = LanguageLookup.GetString("INSIDE_RANGE");
		}
		#endregion IUpdateableTranslation

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.enabledCheckBox = new System.Windows.Forms.CheckBox();
			this.coldLimitCheckBox = new System.Windows.Forms.CheckBox();
			this.coldLimitUpDown = new Selmetra.Thermography.SmartView.Components.TemperatureUpDown();
			this.hotLimitCheckBox = new System.Windows.Forms.CheckBox();
			this.hotLimitUpDown = new Selmetra.Thermography.SmartView.Components.TemperatureUpDown();
			this.insideRangeCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// enabledCheckBox
			// 
			this.enabledCheckBox.Location = new System.Drawing.Point(3, 3);
			this.enabledCheckBox.Name = "enabledCheckBox";
			this.enabledCheckBox.Size = new System.Drawing.Size(200, 20);
			this.enabledCheckBox.TabIndex = 0;
			this.enabledCheckBox.CheckedChanged += new System.EventHandler(this.enabledCheckBox_CheckedChanged);
			// 
			// coldLimitCheckBox
			// 
			this.coldLimitCheckBox.Location = new System.Drawing.Point(3, 28);
			this.coldLimitCheckBox.Name = "coldLimitCheckBox";
			this.coldLimitCheckBox.Size = new System.Drawing.Size(110, 20);
			this.coldLimitCheckBox.TabIndex = 1;
			this.coldLimitCheckBox.CheckedChanged += new System.EventHandler(this.limitCheckBox_CheckedChanged);
			// 
			// coldLimitUpDown
			// 
			this.coldLimitUpDown.Location = new System.Drawing.Point(118, 28);
			this.coldLimitUpDown.Name = "coldLimitUpDown";
			this.coldLimitUpDown.Size = new System.Drawing.Size(85, 20);
			this.coldLimitUpDown.TabIndex = 2;
			// 
			// hotLimitCheckBox
			// 
			this.hotLimitCheckBox.Location = new System.Drawing.Point(3, 53);
			this.hotLimitCheckBox.Name = "hotLimitCheckBox";
			this.hotLimitCheckBox.Size = new System.Drawing.Size(110, 20);
			this.hotLimitCheckBox.TabIndex = 3;
			this.hotLimitCheckBox.CheckedChanged += new System.EventHandler(this.limitCheckBox_CheckedChanged);
			// 
			// hotLimitUpDown
			// 
			this.hotLimitUpDown.Location = new System.Drawing.Point(118, 53);
			this.hotLimitUpDown.Name = "hotLimitUpDown";
			this.hotLimitUpDown.Size = new System.Drawing.Size(85, 20);
			this.hotLimitUpDown.TabIndex = 4;
			// 
			// insideRangeCheckBox
			// 
			this.insideRangeCheckBox.Location = new System.Drawing.Point(3, 78);
			this.insideRangeCheckBox.Name = "insideRangeCheckBox";
			this.insideRangeCheckBox.Size = new System.Drawing.Size(200, 20);
			this.insideRangeCheckBox.TabIndex = 5;
			this.insideRangeCheckBox.CheckedChanged += new System.EventHandler(this.limitCheckBox_CheckedChanged);
			// 
			// TemperatureAlarmCtrl
			// 
			this.Controls.Add(this.enabledCheckBox);
			this.Controls.Add(this.coldLimitCheckBox);
			this.Controls.Add(this.coldLimitUpDown);
			this.Controls.Add(this.hotLimitCheckBox);
			this.Controls.Add(this.hotLimitUpDown);
			this.Controls.Add(this.insideRangeCheckBox);
			this.Name = "TemperatureAlarmCtrl";
			this.Size = new System.Drawing.Size(208, 102);
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code

		#region Event Handlers
		private void Alarm_Changed(object sender, EventArgs e)
		{
			// Changes this control made itself are skipped, so the boxes are not reset from the
			// alarm while the user is editing them.
			if (!updatingAlarm)
			{
				UpdateControls();
			}
		}

		private void enabledCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!updatingAlarm && null != TemperatureAlarm)
			{
				// The flag spans the write, so a TemperatureAlarmChanged raised during it is
				// ignored by Alarm_Changed.
				updatingAlarm = true;
				TemperatureAlarm.Enabled = enabledCheckBox.Checked;
				updatingAlarm = false;
				// Called directly, because the guarded refresh did not run.
				UpdateEnabledStates();
			}
		}

		/// <summary>
		/// The three boxes together pick the alarm's range selection.
		/// </summary>
		private void limitCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!updatingAlarm && null != TemperatureAlarm)
			{
				updatingAlarm = true;
				// All three boxes share this handler, so each click re-reads them together into
				// one range selection.
				TemperatureAlarm.AlarmRange = ColorAlarmModeStateManager.GetAlarmMode(coldLimitCheckBox.Checked, hotLimitCheckBox.Checked, insideRangeCheckBox.Checked);
				updatingAlarm = false;
				UpdateEnabledStates();
			}
		}
		#endregion Event Handlers

		#region Helper Methods
		/// <summary>
		/// Shows the alarm's state in the check boxes; the guard keeps those settings from being
		/// written back.
		/// </summary>
		private void UpdateControls()
		{
			// The old value is restored rather than cleared, so a call made while a handler holds
			// the flag leaves it held.
			bool oldUpdating = updatingAlarm;
			updatingAlarm = true;
			if (null != TemperatureAlarm)
			{
				ColorAlarmRangeSelection range = TemperatureAlarm.AlarmRange;
				enabledCheckBox.Checked = TemperatureAlarm.Enabled;
				coldLimitCheckBox.Checked = ColorAlarmModeStateManager.GetColdLimitEnabled(range);
				hotLimitCheckBox.Checked = ColorAlarmModeStateManager.GetHotLimitEnabled(range);
				insideRangeCheckBox.Checked = ColorAlarmModeStateManager.GetInsideRange(range);
			}
			updatingAlarm = oldUpdating;
			UpdateEnabledStates();
		}

		/// <summary>
		/// A threshold can be edited only while the alarm is on and its limit box is checked.
		/// </summary>
		private void UpdateEnabledStates()
		{
			// For example, an alarm with Limits still null gives an enabled Enabled box but
			// disabled limit boxes and temperature boxes.
			bool editable = (null != TemperatureAlarm) && (null != Limits);
			enabledCheckBox.Enabled = (null != TemperatureAlarm);
			// Reads the check box, not the alarm, so it has to run after that box has been
			// updated.
			bool alarmOn = editable && enabledCheckBox.Checked;
			coldLimitCheckBox.Enabled = alarmOn;
			hotLimitCheckBox.Enabled = alarmOn;
			insideRangeCheckBox.Enabled = alarmOn;
			// For example, with the alarm on and only the hot box checked, the hot temperature box
			// is enabled and the cold one disabled.
			coldLimitUpDown.Enabled = alarmOn && coldLimitCheckBox.Checked;
			hotLimitUpDown.Enabled = alarmOn && hotLimitCheckBox.Checked;
		}
		#endregion Helper Methods
	}
}
