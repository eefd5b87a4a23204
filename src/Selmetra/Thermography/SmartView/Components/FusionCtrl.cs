/*
 * Shows and edits the settings of one IFusion: its color alarm and alarm limits through a
 * TemperatureAlarmCtrl, image alignment through a ParallaxAdjustmentCtrl, and full-screen versus
 * picture-in-picture display through a check box. Assigning Fusion copies the fusion's current
 * values into the child controls while the initializing flag is set, so loading them does not
 * write back into the fusion. After that, toggling the check box sets the fusion's DisplayMode
 * directly. Group box and check box captions come from LanguageLookup and can be refreshed through
 * UpdateTranslations.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Selmetra.Thermography.IRAccess;
	using Selmetra.Thermography.IRAccess.Language;
	
	/// <summary>
	/// Summary description for FusionCtrl.
	/// </summary>
	public class FusionCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		private IFusion fusion;
		/// <summary>
		/// True only while OnNewFusion copies values into the child controls; the check box handler
		/// ignores any change made while it is set.
		/// </summary>
		private bool initializing;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox colorAlarmGroupBox;
		private TemperatureAlarmCtrl temperatureAlarmCtrl;
		private System.Windows.Forms.GroupBox parallaxAdjustmentGroupBox;
		private ParallaxAdjustmentCtrl parallaxAdjustmentCtrl;
		private System.Windows.Forms.GroupBox displayGroupBox;
		private System.Windows.Forms.CheckBox pictureInPictureCheckBox;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFusion Fusion
		{
			get { return fusion; }
			// Every assignment reloads the child controls, including assigning the same fusion
			// again or null.
			set
			{
				fusion = value;
				OnNewFusion();
			}
		}
		/// <summary>
		/// Reads and writes the unit of the embedded alarm control; this control keeps no copy of
		/// its own.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit
		{
			get { return temperatureAlarmCtrl.TemperatureUnit; }
			set { temperatureAlarmCtrl.TemperatureUnit = value; }
		}
		private void OnNewFusion()
		{
			initializing = true;
			if (fusion != null)
			{
				temperatureAlarmCtrl.TemperatureAlarm = fusion.ColorAlarm;
				temperatureAlarmCtrl.Limits = fusion.AlarmLimits;
				pictureInPictureCheckBox.Checked = (Fusion.DisplayMode == FusionDisplayMode.PictureInPicture);
			}
			// Image alignment is wired to the fusion only when it also implements IFusion2 and
			// reports that it supports parallax adjustment; otherwise this step is skipped.
			if (fusion != null && fusion is IFusion2 && ((IFusion2)fusion).SupportsParallaxAdjustment)
			{
				parallaxAdjustmentCtrl.TargetImage = fusion;
			}
			// With no fusion there is nothing to apply a display mode to, so the check box is
			// disabled.
			pictureInPictureCheckBox.Enabled = (fusion != null);
			initializing = false;
		}
		#region Constructors
		public FusionCtrl()
		{
			InitializeComponent();
			// Captions are set after InitializeComponent because the group boxes and check box
			// must exist first.
			UpdateTranslations(false);
		}
		#endregion
		#region IUpdateableTranslation
		public void UpdateTranslations(bool updateDynamicData)
		{
			colorAlarmGroupBox.Text = LanguageLookup.GetString("COLOR_ALARM");
			displayGroupBox.Text = LanguageLookup.GetString("DISPLAY");
			parallaxAdjustmentGroupBox.Text = LanguageLookup.GetString("IMAGE_ALIGNMENT");
			pictureInPictureCheckBox.Text = LanguageLookup.GetString("PICTURE_IN_PICTURE");
		}
		#endregion
		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FusionCtrl));
			this.colorAlarmGroupBox = new System.Windows.Forms.GroupBox();
			this.temperatureAlarmCtrl = new Selmetra.Thermography.SmartView.Components.TemperatureAlarmCtrl();
			this.parallaxAdjustmentGroupBox = new System.Windows.Forms.GroupBox();
			this.parallaxAdjustmentCtrl = new Selmetra.Thermography.SmartView.Components.ParallaxAdjustmentCtrl();
			this.pictureInPictureCheckBox = new System.Windows.Forms.CheckBox();
			this.displayGroupBox = new System.Windows.Forms.GroupBox();
			this.colorAlarmGroupBox.SuspendLayout();
			this.parallaxAdjustmentGroupBox.SuspendLayout();
			this.displayGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// colorAlarmGroupBox
			// 
			resources.ApplyResources(this.colorAlarmGroupBox, "colorAlarmGroupBox");
			this.colorAlarmGroupBox.Controls.Add(this.temperatureAlarmCtrl);
			this.colorAlarmGroupBox.Name = "colorAlarmGroupBox";
			this.colorAlarmGroupBox.TabStop = false;
			// 
			// temperatureAlarmCtrl
			// 
			resources.ApplyResources(this.temperatureAlarmCtrl, "temperatureAlarmCtrl");
			this.temperatureAlarmCtrl.Name = "temperatureAlarmCtrl";
			// 
			// parallaxAdjustmentGroupBox
			// 
			resources.ApplyResources(this.parallaxAdjustmentGroupBox, "parallaxAdjustmentGroupBox");
			this.parallaxAdjustmentGroupBox.Controls.Add(this.parallaxAdjustmentCtrl);
			this.parallaxAdjustmentGroupBox.Name = "parallaxAdjustmentGroupBox";
			this.parallaxAdjustmentGroupBox.TabStop = false;
			// 
			// parallaxAdjustmentCtrl
			// 
			resources.ApplyResources(this.parallaxAdjustmentCtrl, "parallaxAdjustmentCtrl");
			this.parallaxAdjustmentCtrl.Name = "parallaxAdjustmentCtrl";
			// 
			// pictureInPictureCheckBox
			// 
			resources.ApplyResources(this.pictureInPictureCheckBox, "pictureInPictureCheckBox");
			this.pictureInPictureCheckBox.Name = "pictureInPictureCheckBox";
			this.pictureInPictureCheckBox.UseVisualStyleBackColor = true;
			this.pictureInPictureCheckBox.CheckedChanged += new System.EventHandler(this.pictureInPictureCheckBox_CheckedChanged);
			// 
			// displayGroupBox
			// 
			resources.ApplyResources(this.displayGroupBox, "displayGroupBox");
			this.displayGroupBox.Controls.Add(this.pictureInPictureCheckBox);
			this.displayGroupBox.Name = "displayGroupBox";
			this.displayGroupBox.TabStop = false;
			// 
			// FusionCtrl
			// 
			this.Controls.Add(this.displayGroupBox);
			this.Controls.Add(this.colorAlarmGroupBox);
			this.Controls.Add(this.parallaxAdjustmentGroupBox);
			this.Name = "FusionCtrl";
			resources.ApplyResources(this, "$this");
			this.colorAlarmGroupBox.ResumeLayout(false);
			this.parallaxAdjustmentGroupBox.ResumeLayout(false);
			this.displayGroupBox.ResumeLayout(false);
			this.displayGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region Events
		private void pictureInPictureCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Does nothing during OnNewFusion or when there is no fusion. Checked maps to
			// PictureInPicture and unchecked maps to FullScreen.
			if (!initializing && Fusion != null)
			{
				if (pictureInPictureCheckBox.Checked)
					Fusion.DisplayMode = FusionDisplayMode.PictureInPicture;
				else
				Fusion.DisplayMode = FusionDisplayMode.FullScreen;
			}
		}
		#endregion
	}
}
