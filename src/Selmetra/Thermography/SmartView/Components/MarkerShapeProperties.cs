/*
 * Properties dialog for shape markers that adds three checkboxes to the inherited label group,
 * choosing whether max, average and min temperatures appear on the marker label. OnMarkerChanged
 * loads the checkboxes from the edited marker, and each CheckedChanged handler writes straight
 * back to it, so label changes apply while the dialog is open. On OK, any flag that differs from
 * CloneMarker is saved as an application default, which MarkerShape.SetDefaultProperties reads.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Selmetra.Thermography.SmartView.Components;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	public class MarkerShapeProperties : MarkerRadiometricProperties, IUpdateableTranslation
    {
        #region Designer Variables
        private CheckBox displayMinTempCheckBox;
        private CheckBox displayMaxTempCheckBox;
        private CheckBox displayAvgTempCheckBox;
        private System.ComponentModel.IContainer components;
        #endregion

        public MarkerShapeProperties()
        {

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Runs after InitializeComponent, so the localized strings replace the texts applied
            // from designer resources.
            UpdateTranslations(false);
        }

        #region IUpdateableTranslation Members

        /// <summary>
        /// Runs the base translations first, then sets the annotations tab title and the three
        /// checkbox captions.
        /// </summary>
        public override void UpdateTranslations(bool updateDynamicData)
        {
            base.UpdateTranslations(updateDynamicData);

            annotationsTab.Text = LanguageLookup.GetString(LanguageResourceIds.ANNOTATIONS);
            displayAvgTempCheckBox.Text = LanguageLookup.GetString(LanguageResourceIds.AVERAGE_TEMPERATURE);
            displayMaxTempCheckBox.Text = LanguageLookup.GetString(LanguageResourceIds.MAX_TEMPERATURE);
            displayMinTempCheckBox.Text = LanguageLookup.GetString(LanguageResourceIds.MIN_TEMPERATURE);
        }
        #endregion

        /// <summary>
        /// Chains to the parameterless constructor, so the controls exist and are translated before
        /// the unit and the emissivity option are set.
        /// </summary>
        public MarkerShapeProperties(TemperatureUnit unit, bool supportEmissivityChanges)
            : this()
        {
            TemperatureUnit = unit;
            MarkerSupportsEmissivityChanges = supportEmissivityChanges;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is released only on managed disposal; the base Dispose runs
            // in both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerShapeProperties));
            this.displayMinTempCheckBox = new System.Windows.Forms.CheckBox();
            this.displayMaxTempCheckBox = new System.Windows.Forms.CheckBox();
            this.displayAvgTempCheckBox = new System.Windows.Forms.CheckBox();
            this.emissivityPage.SuspendLayout();
            this.annotationsTab.SuspendLayout();
            this.labelGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // emissivityPage
            // 
            resources.ApplyResources(this.emissivityPage, "emissivityPage");
            // 
            // emissivityCtrl
            // 
            resources.ApplyResources(this.emissivityCtrl, "emissivityCtrl");
            // 
            // annotationsTab
            // 
            resources.ApplyResources(this.annotationsTab, "tabCtrl");
            // 
            // labelPlacementGroupBox
            // 
            resources.ApplyResources(this.labelPlacementGroupBox, "labelPlacementGroupBox");
            // 
            // labelGroup
            // 
            this.labelGroup.Controls.Add(this.displayMinTempCheckBox);
            this.labelGroup.Controls.Add(this.displayAvgTempCheckBox);
            this.labelGroup.Controls.Add(this.displayMaxTempCheckBox);
            resources.ApplyResources(this.labelGroup, "labelGroup");
            this.labelGroup.Controls.SetChildIndex(this.displayMaxTempCheckBox, 0);
            this.labelGroup.Controls.SetChildIndex(this.displayAvgTempCheckBox, 0);
            this.labelGroup.Controls.SetChildIndex(this.displayMinTempCheckBox, 0);
            // 
            // colorGroupBox
            // 
            resources.ApplyResources(this.colorGroupBox, "ColorGroupBox");
            // 
            // displayMinTempCheckBox
            // 
            resources.ApplyResources(this.displayMinTempCheckBox, "displayMinTempCheckBox");
            this.displayMinTempCheckBox.Name = "displayMinTempCheckBox";
            this.displayMinTempCheckBox.CheckedChanged += new System.EventHandler(this.displayMinTempCheckBox_CheckedChanged);
            // 
            // displayMaxTempCheckBox
            // 
            resources.ApplyResources(this.displayMaxTempCheckBox, "displayMaxTempCheckBox");
            this.displayMaxTempCheckBox.Name = "displayMaxTempCheckBox";
            this.displayMaxTempCheckBox.CheckedChanged += new System.EventHandler(this.displayMaxTempCheckBox_CheckedChanged);
            // 
            // displayAvgTempCheckBox
            // 
            resources.ApplyResources(this.displayAvgTempCheckBox, "displayAvgTempCheckBox");
            this.displayAvgTempCheckBox.Name = "displayAvgTempCheckBox";
            this.displayAvgTempCheckBox.CheckedChanged += new System.EventHandler(this.displayAvgTempCheckBox_CheckedChanged);
            // 
            // MarkerShapeProperties
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MarkerShapeProperties";
            this.ShowIcon = true;
            this.emissivityPage.ResumeLayout(false);
            this.annotationsTab.ResumeLayout(false);
            this.labelGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
   
		protected override void OnMarkerChanged()
		{
			base.OnMarkerChanged ();
            // Treats the edited marker as a MarkerShape. Setting Checked fires the handlers below,
            // which write the same value back, so the marker's setters see no change.
            MarkerShape MarkerShape = MarkerBeingEdited as MarkerShape;
            // Set the state of UI
            this.displayMinTempCheckBox.Checked = MarkerShape.DisplayMinOnLabel;
            this.displayMaxTempCheckBox.Checked = MarkerShape.DisplayMaxOnLabel;
            this.displayAvgTempCheckBox.Checked = MarkerShape.DisplayAverageOnLabel;
            // With no temperature unit there are no values to show. Enabled is set false first,
            // since the assignment runs right to left, and then Checked is set false. Through the
            // handlers, this also clears the flags on the marker.
            if (TemperatureUnit.None == this.TemperatureUnit)
            {
                this.displayMinTempCheckBox.Checked = this.displayMinTempCheckBox.Enabled = false;
                this.displayMaxTempCheckBox.Checked = this.displayMaxTempCheckBox.Enabled = false;
                this.displayAvgTempCheckBox.Checked = this.displayAvgTempCheckBox.Enabled = false;
            }        
		}
		

        /// <summary>
        /// Pushes the box state to the marker, whose setter rebuilds the label only if the value
        /// changed.
        /// </summary>
        private void displayMinTempCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            (MarkerBeingEdited as MarkerShape).DisplayMinOnLabel = this.displayMinTempCheckBox.Checked;
        }

        private void displayMaxTempCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            (MarkerBeingEdited as MarkerShape).DisplayMaxOnLabel = this.displayMaxTempCheckBox.Checked;
        }

        private void displayAvgTempCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            (MarkerBeingEdited as MarkerShape).DisplayAverageOnLabel = this.displayAvgTempCheckBox.Checked;
        }

        /// <summary>
        /// Compares the edited marker with CloneMarker and saves only the flags that changed into
        /// the application settings. It skips all of them when the unit is None, because the boxes
        /// were forced off. This runs before base.OnOK.
        /// </summary>
        protected override void OnOK()
        {
            MarkerShape newMarkerShape = MarkerBeingEdited as MarkerShape;
            MarkerShape oldMarkerShape = CloneMarker as MarkerShape;

            if (TemperatureUnit.None != this.TemperatureUnit && newMarkerShape.DisplayAverageOnLabel != oldMarkerShape.DisplayAverageOnLabel)
            {
                Properties.Settings.Default.DisplayAverageOnMarkerLabel = newMarkerShape.DisplayAverageOnLabel;
            }
            if (TemperatureUnit.None != this.TemperatureUnit && newMarkerShape.DisplayMaxOnLabel != oldMarkerShape.DisplayMaxOnLabel)
            {
                Properties.Settings.Default.DisplayMaxOnMarkerLabel = newMarkerShape.DisplayMaxOnLabel;
            }
            if (TemperatureUnit.None != this.TemperatureUnit && newMarkerShape.DisplayMinOnLabel != oldMarkerShape.DisplayMinOnLabel)
            {
                Properties.Settings.Default.DisplayMinOnMarkerLabel = newMarkerShape.DisplayMinOnLabel;
            }
            base.OnOK();

        }
    }
}
