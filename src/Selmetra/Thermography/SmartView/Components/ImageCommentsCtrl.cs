/*
 * Shows the comments of one IImageInfo in a multiline text box and writes every edit straight back
 * to its Comments property. Assigning ImageInfo disables the control and clears the box, then
 * re-enables it only when the image has comment text. With no image, or null comments, the control
 * stays empty and disabled. The control's Enabled state also guards writes: the text box handler
 * writes only while it is enabled, and the EnabledChanged handler copies that state to the label
 * and text box.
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
	/// Summary description for ImageCommentsCtrl.
	/// </summary>
	public class ImageCommentsCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		private IImageInfo imageInfo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label promptLabel;
		private System.Windows.Forms.TextBox commentsTextBox;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IImageInfo ImageInfo
		{
			get { return imageInfo; }
			set
			{
				imageInfo = value;
				// Disabling before the text is cleared or replaced stops the TextChanged handler
				// from writing the empty string or the loaded text into the newly assigned image.
				Enabled = false;
				commentsTextBox.Text = string.Empty;
				if (imageInfo != null)
				{
					string info = imageInfo.Comments;
					if (info != null)
					{
						commentsTextBox.Text = info;
						// Enabled only after the text is in place, so that loading the comments is
						// not written back as an edit.
						Enabled = true;
					}
				}
			}
		}
		#region Constructors
		public ImageCommentsCtrl()
		{
			InitializeComponent();
			// Replaces the designer's English prompt with the looked-up text once the label
			// exists.
			UpdateTranslations(false);
		}
		#endregion
		#region IUpdateableTranslation
		public void UpdateTranslations(bool updateDynamicData)
		{
			promptLabel.Text = LanguageLookup.GetString("MESSAGE_ENTER_IMAGE_COMMENTS_HERE") + LanguageLookup.GetString("COLON");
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
			this.commentsTextBox = new System.Windows.Forms.TextBox();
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
			this.promptLabel.Text = "Enter image comments here:";
			// 
			// commentsTextBox
			// 
			this.commentsTextBox.AcceptsReturn = true;
			this.commentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.commentsTextBox.Enabled = false;
			this.commentsTextBox.Location = new System.Drawing.Point(0, 24);
			this.commentsTextBox.Multiline = true;
			this.commentsTextBox.Name = "commentsTextBox";
			this.commentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.commentsTextBox.Size = new System.Drawing.Size(256, 312);
			this.commentsTextBox.TabIndex = 1;
			this.commentsTextBox.TextChanged += new System.EventHandler(this.commentsTextBox_TextChanged);
			// 
			// ImageCommentsCtrl
			// 
			this.Controls.Add(this.commentsTextBox);
			this.Controls.Add(this.promptLabel);
			this.Name = "ImageCommentsCtrl";
			this.Size = new System.Drawing.Size(256, 336);
			this.EnabledChanged += new System.EventHandler(this.ImageCommentsCtrl_EnabledChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Events
		private void commentsTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// While the control is enabled, each change in the box is written to the image as it
			// happens.
			if (Enabled)
			{
				if (ImageInfo != null)
					ImageInfo.Comments = commentsTextBox.Text;
			}
		}
		private void ImageCommentsCtrl_EnabledChanged(object sender, System.EventArgs e)
		{
			// The designer starts both child controls disabled; this keeps them matching the
			// control's own state.
			foreach(Control ctrl in this.Controls)
			{
				ctrl.Enabled = Enabled;
			}
		}
		#endregion
	}
}
