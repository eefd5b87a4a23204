using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Host of the image analysis controls. Its rescale button keeps level and span rescaled
    /// automatically all the time while it is pressed; a child control that sets the level by
    /// hand releases it.
    /// </summary>
    public class ImageAnalysisCtrl : UserControl, IUpdateableTranslation
    {
        private CheckBox rescaleLevelSpanButton;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RescaleLevelSpanButton_FullTimeAutoEnabled
        {
            get { return rescaleLevelSpanButton.Checked; }
            set { rescaleLevelSpanButton.Checked = value; }
        }

        public ImageAnalysisCtrl()
        {
            InitializeComponent();
            UpdateTranslations(false);
        }

        public void UpdateTranslations(bool updateDynamicData)
        {
            rescaleLevelSpanButton.Text = LanguageLookup.GetString("AUTO");
        }

        private void InitializeComponent()
        {
            this.rescaleLevelSpanButton = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // rescaleLevelSpanButton
            // 
            this.rescaleLevelSpanButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.rescaleLevelSpanButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.rescaleLevelSpanButton.Name = "rescaleLevelSpanButton";
            this.rescaleLevelSpanButton.Size = new System.Drawing.Size(150, 24);
            this.rescaleLevelSpanButton.TabIndex = 0;
            // 
            // ImageAnalysisCtrl
            // 
            this.Controls.Add(this.rescaleLevelSpanButton);
            this.Name = "ImageAnalysisCtrl";
            this.Size = new System.Drawing.Size(150, 150);
            this.ResumeLayout(false);
        }
    }
}
