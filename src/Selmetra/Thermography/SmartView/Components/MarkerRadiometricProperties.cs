/*
 * Provides the properties dialog for radiometric markers by adding an emissivity tab, which hosts
 * an EmissivityCtrl, to the tab control inherited from MarkerProperties. The dialog keeps no
 * temperature unit of its own and passes it straight to the control. Each time the edited marker
 * changes, the control is rebound to that marker through IEmissivity.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Defines a dialog to display and edit the MarkerRadiometric properties
    /// </summary>
    public class MarkerRadiometricProperties : MarkerProperties
    {
        private System.ComponentModel.IContainer components;

        protected System.Windows.Forms.TabPage emissivityPage;

        /// <summary>
        /// Component used to edit the Emissivity, allowing for selection of Background temperature
        /// </summary>
        protected EmissivityCtrl emissivityCtrl;

        /// <summary>
        /// Gets/Sets the unit for displaying temperature
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemperatureUnit TemperatureUnit
        {
            // The unit lives in emissivityCtrl, so this property only works after
            // InitializeComponent has created that control.
            get  { return emissivityCtrl.TemperatureUnit; }
            set  { emissivityCtrl.TemperatureUnit = value; } 
        }


        public bool MarkerSupportsEmissivityChanges
        {
            get
            {
                return markerSupportsEmissivityChanges;
            }
            set
            {
                markerSupportsEmissivityChanges = value;
                // Disabling the whole control blocks every emissivity and background-temperature
                // edit at once.
                emissivityCtrl.Enabled = markerSupportsEmissivityChanges;
            }
        }

        private bool markerSupportsEmissivityChanges = true;
    

        /// <summary>
        /// Constructor
        /// </summary>
        public MarkerRadiometricProperties()
        {
            InitializeComponent();
        }

        public override void UpdateTranslations(bool updateDynamicData)
        {
            base.UpdateTranslations(updateDynamicData);

            // The base translations run first, and then the tab caption is looked up by its
            // language key.
            emissivityPage.Text = IRAccess.Language.LanguageLookup.GetString("EMISSIVITY");
        }

        public MarkerRadiometricProperties(TemperatureUnit unit)
            : this()
        {
            // This is safe only because the this() call has already run InitializeComponent.
            TemperatureUnit = unit;

            UpdateTranslations(false);
        }

        /// <summary>
        /// Dispose of the resources held by this class
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Designer generated code

        /// <summary>
        /// Initialise the component
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerRadiometricProperties));
            this.emissivityPage = new System.Windows.Forms.TabPage();
            this.emissivityCtrl = new Selmetra.Thermography.SmartView.Components.EmissivityCtrl();
            this.annotationsTab.SuspendLayout();
            this.emissivityPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // annotationsTab
            // 
            this.annotationsTab.Controls.Add(this.emissivityPage);
            resources.ApplyResources(this.annotationsTab, "annotationsTab");
            this.annotationsTab.Controls.SetChildIndex(this.emissivityPage, 0);
            // 
            // emissivityPage
            // 
            this.emissivityPage.Controls.Add(this.emissivityCtrl);
            resources.ApplyResources(this.emissivityPage, "emissivityPage");
            this.emissivityPage.Name = "emissivityPage";
            this.emissivityPage.UseVisualStyleBackColor = true;
            // 
            // emissivityCtrl
            // 
            resources.ApplyResources(this.emissivityCtrl, "emissivityCtrl");
            this.emissivityCtrl.Name = "emissivityCtrl";
            // 
            // MarkerRadiometricProperties
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MarkerRadiometricProperties";
            this.Load += new System.EventHandler(this.MarkerRadiometricProperties_Load);
            this.annotationsTab.ResumeLayout(false);
            this.emissivityPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Windows Designer generated code

        /// <summary>
        /// Gets ready to work with the underlying markers
        /// </summary>
        protected override void OnMarkerChanged()
        {
            base.OnMarkerChanged();

            // The cast yields null for a marker that does not implement IEmissivity.
            emissivityCtrl.EmissivityInterface = MarkerBeingEdited as IEmissivity;
            
        }

        private void MarkerRadiometricProperties_Load(object sender, EventArgs e)
        {
            // The parameterless constructor skips translations, so the Load handler makes sure
            // every dialog gets its captions.
            UpdateTranslations(false);
        }
    }
}
