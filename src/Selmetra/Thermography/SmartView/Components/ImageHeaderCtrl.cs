/*
 * Shows the header text of one IImageInfo in a multiline text box and writes each edit back to its
 * ImageHeader property. Assigning ImageInfo first disables the control and empties the box. It
 * fills the box and enables the control only if the image has a non-null header; otherwise the box
 * stays empty and disabled. Because the text box handler writes only while the control is enabled,
 * that state also decides whether text changes count as edits. EnabledChanged passes the state on
 * to the prompt label and the text box.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Selmetra.Thermography.IRAccess;
	using Selmetra.Thermography.IRAccess.Language;
	
	/// <summary>
	/// Summary description for ImageHeaderCtrl.
	/// </summary>
	public class ImageHeaderCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		private IImageInfo imageInfo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label promptLabel;
		private System.Windows.Forms.TextBox headerTextBox;
		#region Class Accessors
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IImageInfo ImageInfo
		{
			get { return imageInfo; }
			set
			{
				imageInfo = value;
				// Must come before the text is changed, or TextChanged would write the cleared or
				// loaded text into the new image as if the user had typed it.
				Enabled = false;
			headerTextBox.Text = string.Empty;
				if (imageInfo != null)
				{
					string info = imageInfo.ImageHeader;
					if (info != null)
					{
						headerTextBox.Text = info;
						// Turned on only after the loaded header is shown, so later changes are
						// the user's edits.
						Enabled = true;
					}
				}
			}
		}
		#endregion
		#region Constructors
		public ImageHeaderCtrl()
		{
			InitializeComponent();
			// The prompt from the designer is replaced by the translated text once the label has
			// been created.
			UpdateTranslations(false);
		}
		#endregion
		#region IUpdateableTranslation
		public void UpdateTranslations(bool updateDynamicData)
		{
			promptLabel.Text = LanguageLookup.GetString("MESSAGE_ENTER_IMAGE_HEADER_HERE") + LanguageLookup.GetString("COLON");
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
			this.promptLabel = new System.Windows.Forms.Label();
			this.headerTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// promptLabel
			// 
			this.promptLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.promptLabel.Enabled = false;
			this.promptLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.promptLabel.Location = new System.Drawing.Point(0, 8);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.Size = new System.Drawing.Size(256, 16);
			this.promptLabel.TabIndex = 0;
			this.promptLabel.Text = "Enter image header here:";
			// 
			// headerTextBox
			// 
			this.headerTextBox.AcceptsReturn = true;
			this.headerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.headerTextBox.Enabled = false;
			this.headerTextBox.Location = new System.Drawing.Point(0, 24);
			this.headerTextBox.Multiline = true;
			this.headerTextBox.Name = "headerTextBox";
			this.headerTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.headerTextBox.Size = new System.Drawing.Size(256, 312);
			this.headerTextBox.TabIndex = 1;
			this.headerTextBox.TextChanged += new System.EventHandler(this.headerTextBox_TextChanged);
			// 
			// ImageHeaderCtrl
			// 
			this.Controls.Add(this.headerTextBox);
			this.Controls.Add(this.promptLabel);
			this.Name = "ImageHeaderCtrl";
			this.Size = new System.Drawing.Size(256, 336);
			this.EnabledChanged += new System.EventHandler(this.ImageHeaderCtrl_EnabledChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Events
		private void headerTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Copies the whole box to ImageHeader on each change, but only while enabled and with
			// an image assigned.
			if (Enabled)
			{
				if (ImageInfo != null)
					ImageInfo.ImageHeader = headerTextBox.Text;
			}
		}
		private void ImageHeaderCtrl_EnabledChanged(object sender, System.EventArgs e)
		{
			// Both child controls start disabled in the designer and follow the control's own
			// Enabled state from here on.
			foreach(Control ctrl in this.Controls)
			{
				ctrl.Enabled = Enabled;
			}
		}
		#endregion
	}
}
