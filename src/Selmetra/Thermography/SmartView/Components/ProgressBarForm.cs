/*
 * Shows a progress window for long operations. The caller sets NumberOfObjects as the maximum,
 * then pushes CurrentValue and the two status texts as work advances, and polls Canceled between
 * steps, because the Cancel button only raises a flag and stops nothing itself. Each status label
 * hides itself when given empty text. The constructor also builds a FormConfigurationHelper for
 * the form with fresh FormSettings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// This form is a user interface for a progress monitor, 
	/// for informing the user about long running functions being performed.
	/// The dialog has a progress bar, and two text fields for additional progress and status information.
	/// </summary>
	public class ProgressBarForm : Form, IUpdateableTranslation
	{
		private FormConfigurationHelper formConfig;

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label secondaryLabel;
        private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.Button cancelOperation;
		private System.ComponentModel.IContainer components = null;

        public ProgressBarForm()
		{
			InitializeComponent();
			UpdateTranslations(false);
			// Minimum is fixed at 0, so NumberOfObjects is the step count: with 40 objects,
			// CurrentValue 10 fills a quarter of the bar.
			progressBar.Minimum = 0;
			formConfig = new FormConfigurationHelper(this, new FormSettings());
		}

        public void UpdateTranslations(bool updateDynamicData)
		{
			cancelOperation.Text = LanguageLookup.GetString("CANCEL");
		}

        #region API

        public int CurrentValue
		{
			set
			{
				// ProgressBar throws ArgumentOutOfRangeException for values outside Minimum to
				// Maximum, so set NumberOfObjects first.
				progressBar.Value = value;
			}
		}

		public string ProgressStatusDescription
		{
			set
			{
                progressLabel.Text = value;
				// Empty text hides the label, and Refresh repaints it at once so it shows even
				// while the calling thread is busy with the work.
				if( progressLabel.Text.Length >0 )
				{
                    progressLabel.Visible = true;
                    progressLabel.Refresh();
				}
				else
				{
                    progressLabel.Visible = false;
				}
			}			
		}
		
		public string AdditionalStatusDescription
		{
			set
			{
				secondaryLabel.Text = value;
				// Unlike the main label, no Refresh is forced, so this text appears on the next
				// normal repaint.
				if( secondaryLabel.Text.Length>0 )
				{
					secondaryLabel.Visible = true;
				}
				else
				{
					secondaryLabel.Visible = false;
				}
			}
		}

		public int NumberOfObjects
		{
			set
			{
				progressBar.Maximum = value;
			}
		}

        /// <summary>
        /// Set only by the Cancel button and never reset, so one form serves one operation.
        /// </summary>
        bool canceled = false;
		public bool Canceled
		{
			get
			{
				return canceled;
			}
		}

		#endregion

        private void OnCancelClicked( System.Object sender, EventArgs e )
        {
            canceled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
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
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.secondaryLabel = new System.Windows.Forms.Label();
            this.progressLabel = new System.Windows.Forms.Label();
            this.cancelOperation = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(16, 41);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(532, 34);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 0;
            // 
            // secondaryLabel
            // 
            this.secondaryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.secondaryLabel.Location = new System.Drawing.Point(16, 89);
            this.secondaryLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.secondaryLabel.Name = "secondaryLabel";
            this.secondaryLabel.Size = new System.Drawing.Size(456, 20);
            this.secondaryLabel.TabIndex = 2;
            this.secondaryLabel.Visible = false;
            // 
            // progressLabel
            // 
            this.progressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressLabel.Location = new System.Drawing.Point(16, 11);
            this.progressLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(466, 20);
            this.progressLabel.TabIndex = 3;
            // 
            // cancelOperation
            // 
            this.cancelOperation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelOperation.Location = new System.Drawing.Point(485, 87);
            this.cancelOperation.Name = "cancelOperation";
            this.cancelOperation.Size = new System.Drawing.Size(63, 22);
            this.cancelOperation.TabIndex = 4;
            this.cancelOperation.Text = "Cancel";
            this.cancelOperation.UseVisualStyleBackColor = false;
            this.cancelOperation.Click += new System.EventHandler(this.OnCancelClicked);
            // 
            // ProgressBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 119);
            this.ControlBox = false;
            this.Controls.Add(this.cancelOperation);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.secondaryLabel);
            this.Controls.Add(this.progressBar);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ProgressBarForm";
            this.Text = "Progress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
