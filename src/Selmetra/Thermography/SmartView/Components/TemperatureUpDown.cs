using System;
using System.ComponentModel;
using System.Windows.Forms;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// A Control to modify a Temperature.
	/// </summary>
	public class TemperatureUpDown : NumericUpDownWantsReturn, IUpdateableTranslation
	{
		#region Members
		private Temperature temperature = null;
		private TemperatureRange limits = null;
		private TemperatureUnit unit = TemperatureUnit.Celsius;
		private bool settingBounds = false;
		#endregion  Members

		#region Accessors
		/// <summary>
		/// Gets or sets a reference to the Target Temperature.
		/// </summary>
		/// <value>The reference to the Target Temperature.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Temperature Temperature
		{
			get
			{
				return temperature;
			}
			set
			{
				// Unhook from the old temperature before replacing it, so a discarded target can
				// no longer push values into this control.
				if (null != Temperature)
				{
					Temperature.TemperatureChanged -= new EventHandler(Target_Changed);
				}

				temperature = value;

				// The new target is refreshed before subscribing, so the refresh itself cannot
				// re-enter through Target_Changed.
				OnNewTarget();

				if (null != Temperature)
				{
					Temperature.TemperatureChanged += new EventHandler(Target_Changed);
				}
			}
		}

		/// <summary>
		/// Gets or sets the temperature limits imposed on this control. 
		/// This value is normally taken from the instrument.
		/// </summary>
		/// <value>The Temperature Limits.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureRange Limits
		{
			get
			{
				return limits;
			}
			set
			{
				// Same unhook-replace-refresh-hook order as Temperature, so only the current range
				// drives Minimum and Maximum.
				if (null != Limits)
				{
					Limits.TemperatureRangeChanged -= new EventHandler(Limits_Changed);
				}

				limits = value;

				OnNewLimits();

				if (null != Limits)
				{
					Limits.TemperatureRangeChanged += new EventHandler(Limits_Changed);
				}
			}
		}

		/// <summary>
		/// Gets or sets the unit (C or F) in which the temperature is to be displayed and edited.
		/// </summary>
		/// <value>The Temperature Display/Edit Unit.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit
		{
			get
			{
				return unit;
			}
			set 
			{
				unit = value;

				OnNewTemperatureUnit();
			}
		}

		/// <summary>
		/// Gets a flag indicating if editable data has been bound to this control.
		/// </summary>
		private bool IsReadyForEditing
		{
			get
			{
				// Both a target and limits are needed; without either the control is disabled and
				// value changes are not written back.
				return (null != Temperature && null != Limits);
			}
		}
		#endregion  Accessors
		
		#region Constructor
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public TemperatureUpDown()
		{
			UpdateTranslations(false);
			
			DecimalPlaces = 1;
			Increment = 0.1m;
			this.ValueChanged += new System.EventHandler(this.TemperatureUpDown_ValueChanged);
		}
		#endregion  Constructor

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// TemperatureUpDown
			// 
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region Public Methods
		/// <summary>
		/// Allow child classes to update any static translated titles and other visuals.
		/// </summary>
		/// <param name="updateDynamicData">
		/// If true, any data that is likely to change should be refreshed.
		/// For example, if the device is switched between metric & English unit systems,
		/// then the base units will need to be updated.
		/// </param>
		public override void UpdateTranslations(bool updateDynamicData)
		{
			base.UpdateTranslations(updateDynamicData);
		}

		#region Event Handlers
		private void TemperatureUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			if (IsReadyForEditing && !settingBounds)
			{
				// Writes the edited value back in the display unit; the target then raises
				// TemperatureChanged, which calls UpdateValue again.
				Temperature.SetAs(TemperatureUnit, (double)this.Value);
			}
		}

		private void Target_Changed(object sender, EventArgs e)
		{
			UpdateValue();
		}

		private void Limits_Changed(object sender, EventArgs e)
		{
			UpdateMinMax();
			UpdateValue();
		}
		#endregion  Event Handlers

		#region Accessory methods
		private void OnNewTarget()
		{
			UpdateControls();
		}

		private void OnNewLimits()
		{
			UpdateControls();
		}

		private void OnNewTemperatureUnit()
		{
			UpdateControls();
		}
		#endregion  Accessory methods

		#endregion  Public Methods

		#region Helper Methods
		private void UpdateControls()
		{
			this.Enabled = IsReadyForEditing;

			UpdateMinMax();
			UpdateValue();
		}

		private void UpdateMinMax()
		{
			if (IsReadyForEditing)
			{
				// Limits are converted into the display unit, so changing TemperatureUnit rebuilds
				// the bounds as well as the value.
				// New bounds can clamp Value; that clamp is no edit, so it is not written to the target.
				settingBounds = true;
				Minimum = (decimal)Limits.Min.GetAs(unit);
				Maximum = (decimal)Limits.Max.GetAs(unit);
				settingBounds = false;
			}
		}

		private void UpdateValue()
		{
			if (IsReadyForEditing)
			{
				decimal newValue = (decimal)Temperature.GetAs(unit);

				// A target outside the limits widens the range instead of being clamped, because
				// assigning a Value outside Minimum..Maximum throws. For example, with limits
				// 0..100 and a target of 120, Maximum becomes 120.
				if (Minimum > newValue)
				{
					Minimum = newValue;
				}

				if (Maximum < newValue)
				{
					Maximum = newValue;
				}

				Value = newValue;
			}
		}
		#endregion Helper Methods
	}
}
