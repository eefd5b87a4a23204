using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;


namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
    /// This class is for a special kind of point marker - HOT, COLD, and CENTER
    /// When Show Properties is choosen for one of these markers, this is the dialog
    /// that appears.  It is a variation of the standard Marker Point Properties dialog,
    /// but it explains that the emissivity for this marker comes from the main image,
    /// and it does not allow editing emissivity at all for this type of point.
	/// </summary>
	public class MarkerHotColdCenterPointProperties : MarkerPointProperties, IUpdateableTranslation
    {
        private System.ComponentModel.IContainer components;
        private Label disclaimerLabel;
        #region Constructors

		public MarkerHotColdCenterPointProperties()
            :this(TemperatureUnit.Celsius, false) { }

        public MarkerHotColdCenterPointProperties(TemperatureUnit unit, Boolean supportEmissivityChanges)
          : base(unit, supportEmissivityChanges)
        {

            // initialize changeable strings in GUI for localization
            InitializeComponent();
        }
        #endregion Constructors

        public override void UpdateTranslations(bool updateDynamicData)
        {
            base.UpdateTranslations(updateDynamicData);

            this.disclaimerLabel.Text = LanguageLookup.GetString("MESSAGE_THE_EMISSIVITY_FOR_THIS_MARKER_COMES_FROM_THE_MAIN_IMAGE_IN_ORDER_TO_VIEW_THE_EFFECT_OF_CHANGING_EMISSIVITY_AT_THIS_POINT_PLACE_A_CUSTOM_POINT_MARKER_IN_THE_SAME_LOCATION_AND_CHANGE_THE_EMISSIVITY_ON_THAT_MARKER");
        }

        protected override void OnMarkerChanged()
        {
            base.OnMarkerChanged();
            // The emissivity control has to be disabled again after every marker change, because
            // base.OnMarkerChanged may enable it again.
            this.emissivityCtrl.Enabled = false;
        }


        private void MarkerHotColdCenterPointProperties_Load(object sender, EventArgs e)
        {
            // Strings are translated on Load, after InitializeComponent has applied the resource
            // layout, so the disclaimer text is not overwritten.
            this.UpdateTranslations(false);
        }

        #region Dispose min
		protected override void Dispose(bool disposing)
		{
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
           base.Dispose(disposing);
		}

        #endregion

        #region Designer Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerHotColdCenterPointProperties));
            this.disclaimerLabel = new System.Windows.Forms.Label();
            this.emissivityPage.SuspendLayout();
            this.annotationsTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // emissivityPage
            // 
            this.emissivityPage.Controls.Add(this.disclaimerLabel);
            resources.ApplyResources(this.emissivityPage, "emissivityPage");
            this.emissivityPage.Controls.SetChildIndex(this.disclaimerLabel, 0);
            this.emissivityPage.Controls.SetChildIndex(this.emissivityCtrl, 0);
            // 
            // emissivityCtrl
            // 
            resources.ApplyResources(this.emissivityCtrl, "emissivityCtrl");
            // 
            // tabCtrl
            // 
            resources.ApplyResources(this.annotationsTab, "tabCtrl");
            // 
            // disclaimerLabel
            // 
            resources.ApplyResources(this.disclaimerLabel, "disclaimerLabel");
            this.disclaimerLabel.Name = "disclaimerLabel";
            // 
            // MarkerHotColdCenterPointProperties
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MarkerHotColdCenterPointProperties";
            this.Load += new System.EventHandler(this.MarkerHotColdCenterPointProperties_Load);
            this.emissivityPage.ResumeLayout(false);
            this.annotationsTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
